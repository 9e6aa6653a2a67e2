/*
 * Drives a boss's visuals. The boss is either a 2D sprite whose animator controller is loaded by
 * boss id, or a 3D prefab loaded from Resources that is placed beside this object. Start must run
 * before Init, because Init uses the cached transform, controller and sprite renderer. After Init,
 * _animator points at whichever animator is in use, so speed, state and trigger calls reach the
 * right model. Animation-driven callbacks are forwarded to the singleton BossController, and Hide
 * stops the floating and shield-tracking coroutines.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;


[RequireComponent(typeof(Animator), typeof(SpriteRenderer))]
public class SpriteHolder : GarnoviaMonoBehaviour {

    private const string PARAM_BOSS_BOUCING_BACK = "SFX-Boss Drop after ground crushing FX";

    /// <summary>
    /// The int values are written to the AnimationState animator parameter. ChangeAnimatioTrigger
    /// uses the member names as trigger names.
    /// </summary>
    public enum AnimationState{
        None        = -1,
        Idle        = 1, 
        JumpUp      = 2, 
        JumpDown    = 3,
        PunchDown   = 4,
        Rush        = 5, 
        Summon      = 6,
        SummonHold  = 7, 
        Teleport    = 8, 
        Shooting    = 9,
        AfterRush   = 10,
        Death       = 11
    }

    /// <summary>
    /// The boss id is appended to this path, so id 3 loads "_Prefabs/Boss/BossID3".
    /// </summary>
    private const string PARAM_DIRECTORY_BOSS_PREFAB = "_Prefabs/Boss/BossID";

    /// <summary>
    /// This is how far, in local units, the 3D mesh rises in FloatingUpCoroutine.
    /// </summary>
    public const float PARAM_FLOAT_HIGHT = 1f;

    public const string PARAM_TRIGGER_JUMP_UP = "JumpUp";
    public const string PARAM_TRIGGER_JUMP_DOWN = "JumpDown";
    public const string PARAM_TRIGGER_SUMMON = "SummonStart";
    public const string PARAM_TRIGGER_SUMMON_STOP = "SummonStop";
    public const string PARAM_TRIGGER_RUSH = "Rush";
    
    public const string PARAM_IS_JUMP_DOWN = "IsPunchDown";
    
    public const string PARAM_SHOOTING = "Shooting";
    public const string PARAM_AFTER_RUSH = "AfterRush";

    public const string PARAM_ANIMATION_STATE = "AnimationState";
    public const string PARAM_ANIMATION_BOSS_ID = "BossID";
    public const string PARAM_ANIMATION_UPPERBODY_RAISEHAND = "UpperBody_RaiseHand";
    public const string PARAM_ANIMATION_UPPERBODY_SHOOT = "UpperBody_Shoot";
    
    public bool isShowPunchParticle = false;
    /// <summary>
    /// Indexed by boss id on the 2D path and loaded from "Characters/Boss/" plus the name. The 11
    /// entries cover ids 0 to 10.
    /// </summary>
    public readonly string[] bossAnimatorControllers = new string[] { "00 - PhopetBossAnimator", "01 - RedNinjaBossAnimator", "02 - BuffaloBossAnimator", "03 - BoarBossAnimator", "04 - CrystalBossAnimator", "05 - TossagunBossAnimator", "06 - TempleBossAnimator", "07 - SnowBossAnimator", "08 - CaveBossAnimator", "09 - LavaBossAnimator", "10 - BigBossAnimator" };
    public bool[] is3DBossList;    

    public delegate void OnShootEvent(BossController.BulletSpawnLocation bulletLocation);
    public SpriteRenderer[] HPBarSpriteRenderers;

    /// <summary>
    /// ShootingTrigger raises this event, and Hide sets it to null, which drops every subscriber.
    /// </summary>
    public event OnShootEvent OnShoot;


    /// <summary>
    /// This is the speed of this object's own Animator, taken in Start and restored by
    /// ResetAnimationSpeed.
    /// </summary>
    private float _cacheAnimationSpeed;
    private Animator _animator;
    private bool _is3Dbos;
    private GameObject _bossMesh;

    private Transform _cacheTransform; 

    private BossController _bossController; 
    private SpriteRenderer _spriteRenderer; 
    private Renderer[] _meshRenderers;
    private SkinnedMeshRenderer[] _skinnedMesh;

    public void Start() {
        _cacheTransform = transform;
        _animator = GetComponent<Animator>();
        _bossController = BossController.GetInstance();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _cacheAnimationSpeed = _animator.speed;
    }

  

    public void Init ( int _bossID ) {

        // If the id is outside is3DBossList, the error is logged and _is3Dbos keeps its previous
        // value.
        try {
            _is3Dbos = is3DBossList[_bossID];
        }
        catch (System.Exception ex) {
            CrittercismAndroid.LogHandledException(ex);
            Debug.LogError("Error: " + ex);
            Debug.LogError("_bossID: " + _bossID);
            Debug.LogError("is3DBossList: " + MiniJSON.Json.Serialize(is3DBossList));
        }

        //clear the boss mesh if exist (repeat spawn)
        if (_bossMesh != null)
        {
            Destroy(_bossMesh);
        }

        // On the 3D path the mesh is parented next to this object, 0.5 toward the camera, and
        // tilted. The sprite is hidden, the controller's shadow sprite is shown, and _animator is
        // switched to the mesh's animator.
        if (_is3Dbos) {
            try {
                _bossMesh = Instantiate(Resources.Load(PARAM_DIRECTORY_BOSS_PREFAB + _bossID, typeof(GameObject))) as GameObject;
            }
            catch (System.Exception ex) {
                CrittercismAndroid.LogHandledException(ex);
                Debug.LogError("Error: " + ex);
                Debug.LogError("Cannot find boss prefab from _Prefabs/Boss/BossID" + _bossID);
            }

            _bossMesh.transform.parent = _cacheTransform.parent;
            _bossMesh.transform.localPosition = new Vector3( 0f, 0f, -0.5f );//Mesh towards camera
            _bossMesh.transform.localEulerAngles = new Vector3( 10f, -180f, 0f);

            _spriteRenderer.enabled = false;

            _bossController.spriteShadow.enabled = true;

            _bossMesh.GetComponent<BossModel>().Init ( this );

            // The coroutine runs up to its first yield right away, so the shield-to-mesh offset is
            // measured now, after the mesh is placed.
            StartCoroutine("StartTrackingBossPosition",_bossController.GetShieldTransform());

            _meshRenderers = _bossMesh.GetComponent<BossModel>().renderers;

            _animator = _bossMesh.GetComponent<Animator>();
            _animator.runtimeAnimatorController =  _bossMesh.GetComponent<BossModel>().runtimeAnimatorController;

            _skinnedMesh = _bossMesh.GetComponentsInChildren<SkinnedMeshRenderer>();

            // The boss id is written into the BossID parameter of the mesh animator.
            ChangeDieAnimationState(_bossID);

        }else{
            _bossMesh = null;

            _animator = GetComponent<Animator>();
            // The controller is cleared and unused assets are unloaded before the next controller
            // loads, so the previous one can be freed.
            _animator.runtimeAnimatorController =  null;
            Resources.UnloadUnusedAssets();
            _animator.runtimeAnimatorController = Resources.Load("Characters/Boss/"+bossAnimatorControllers[_bossID]) as RuntimeAnimatorController;

            // The sprite animator stays off until Show turns it on.
            _animator .enabled = false;
        }
    }

    /// <summary>
    /// Only 3D bosses float. For 2D bosses these calls do nothing.
    /// </summary>
    public void FloatingUp(float flyDuration){
        if(_is3Dbos){
            StartCoroutine("FloatingUpCoroutine",flyDuration);
        }
    }

    public void FloatingDown(float landingDuration){
        if(_is3Dbos){
            StartCoroutine("FloatingDownCoroutine",landingDuration);
        }
    }

  

    public bool is3DBoss(){
        return _is3Dbos;
    }

    public Color GetSpriteColor(){
        if(_is3Dbos){
            // For 3D bosses only the first mesh renderer's material colour is read.
            return _meshRenderers[0].material.color;
        }else{
            return _spriteRenderer.color;
        }
    }

    /// <summary>
    /// Returns the colour of the last material of the last skinned mesh, or a default Color if
    /// there are none.
    /// </summary>
    public Color GetAllMeshColor(){
        Color color = new Color();
        foreach (SkinnedMeshRenderer meshRenderer in _skinnedMesh) {
            foreach (Material material in meshRenderer.materials) {
                color = material.color;
            }    
        }

        return color;
    }

    public void SetShader(Shader shader){
        for (int i = 0; i < _skinnedMesh.Length; i++) {
            // k holds the material count for mesh i, and the shader is set on every material of
            // every skinned mesh.
            for (int j = 0, k=_skinnedMesh[i].materials.Length; j < k; j++) {
                 _skinnedMesh[i].materials[j].shader = shader;
            }
        }
    }
    //-------------------------Interactive with Boss-------------------------
    public void ResetRotation(){
        if(_is3Dbos){
            // These are the same angles Init sets, which undoes any RotateBoss calls.
            _bossMesh.transform.localEulerAngles = new Vector3( 10f, -180f, 0f);
        }
    }

    public void RotateBoss(Vector3 axis, float angle){
        if(_is3Dbos){
            // The rotation is about a world axis and adds to earlier rotations.
            _bossMesh.transform.Rotate(axis, angle, Space.World);
        }
    }

    public void ChangeSpriteColor(Color _color, bool _ignoreAlpha = true){
        if(_is3Dbos){
            for (int i = 0; i < _meshRenderers.Length; i++) {
              _meshRenderers[i].material.color = _color;
            }
        }else{
            // With _ignoreAlpha true the whole colour is set, alpha included. With false the
            // current alpha is kept, so red at 0.2 alpha on an opaque sprite gives (1, 0, 0, 1).
            if(_ignoreAlpha){
                _spriteRenderer.color = _color;
            }else{
                _spriteRenderer.color = new Color ( _color.r, _color.g, _color.b, _spriteRenderer.color.a);
            }
        }
    }

    public Animator GetAnimator(){
        return _animator;
    }

    public GameObject GetBoss3D(){
        return _bossMesh;
    }

    public BossModel GetBossModel(){
        // This only works for 3D bosses, since _bossMesh is null on the 2D path.
        return _bossMesh.GetComponent<BossModel>();
    }

    public void Show ( ) {
        // A 3D boss keeps its sprite hidden, so only 2D bosses get the sprite and animator turned
        // back on.
        if ( !_is3Dbos) {
            _spriteRenderer.enabled = true;
            _animator.enabled = true;
        }

        foreach(var i in HPBarSpriteRenderers)
            i.enabled = true;
        
    }
    public void Hide ( ) {
        

        _spriteRenderer.enabled = false;
        // For a 3D boss _animator is the mesh's animator, so that one is stopped here.
        _animator.enabled = false;


        OnShoot = null;
        StopCoroutine("FloatingUpCoroutine");
        StopCoroutine("FloatingDownCoroutine");
        StopCoroutine("StartTrackingBossPosition");

        foreach(var i in HPBarSpriteRenderers)
            i.enabled = false;
       
    }
    public void SetAnimationSpeed ( float _speed ) {
        _animator.speed = _speed;
    }
    public void SetAnimationSpeedMultiplier ( float _speed ) {
        // This multiplies the current speed. Starting at 1, a factor of 0.5 gives 0.5, and a
        // second call gives 0.25.
        _animator.speed = _animator.speed * _speed;
    }

    public void ChangeLocalPosition ( Vector3 _position ) {
        _cacheTransform.localPosition = _position;
    }

    public void ChangeAnimationState ( AnimationState _animationState ) {
		
        // State changes are dropped while the controller locks animation, but triggers are not.
        if(_bossController.isLockAnimation){
            return ;
        }

        _animator.SetInteger(PARAM_ANIMATION_STATE, (int)_animationState);
    }
    public void ChangeAnimatioTrigger ( AnimationState _animationState ) {
        // The trigger name is the enum member name, so Rush sets the "Rush" trigger.
        _animator.SetTrigger(_animationState.ToString() );
    }
    public void ChangeDieAnimationState ( int _animationState ) {
        _animator.SetInteger(PARAM_ANIMATION_BOSS_ID, _animationState );
    }

    public void ShootingTrigger ( BossController.BulletSpawnLocation bulletLocation ) {
        if(OnShoot != null)
            OnShoot ( bulletLocation );
    }


    

    public void OnGroundSmash(){
        // The punch particle is shown only when the flag is set and a controller was found in
        // Start.
        if(_bossController != null && isShowPunchParticle){
            _bossController.ShowPunchParticle(true, true);
        }
    }

    public void OnDie(){
        BossController.GetInstance().OnDieAnimation();
    }
    public void OnPlayDeadSound(){
        BossController.GetInstance().PlayBossDieSound();
    }

    public void SpawnDieParticle(){
        BossController.GetInstance().SpawnEndParticleBossDie();
    }

    public void SpawnParticle(){
        // This makes the same call as OnDie.
        BossController.GetInstance().OnDieAnimation();
    }

    public void SpawnDeathParticle(){
        BossController.GetInstance().SpawnDeathFx();
    } 

    public void ResetAnimationSpeed(){
        _animator.speed = _cacheAnimationSpeed;
    }

    public void OnLanding(){
        _bossController.ToggleAirCollider(false);
    }

    public void OnFloat(){
        _bossController.inFlyAnimation = false;
    }

    /// <summary>
    /// timer goes from 0 to 1 over duration seconds, and y goes from 0 to 1 whatever the starting
    /// height. For example, a duration of 0.5 at 60 fps takes about 30 frames, and x and z stay at
    /// their starting values.
    /// </summary>
    private IEnumerator FloatingUpCoroutine(float duration){
        float remainFloatingDistance = PARAM_FLOAT_HIGHT;
        Vector3 currentLocalposition = _bossMesh.transform.localPosition;
        float timer = 0f;

        while(timer < PARAM_FLOAT_HIGHT){
            timer += Time.deltaTime / (duration);
            _bossMesh.transform.localPosition = new Vector3 ( currentLocalposition.x, Mathf.Lerp(0, PARAM_FLOAT_HIGHT, timer), currentLocalposition.z);
            

             yield return 0;
        }
    }

    /// <summary>
    /// The mesh drops from its current y to 0 over duration seconds, with x and z held fixed.
    /// </summary>
    private IEnumerator FloatingDownCoroutine(float duration){
        Vector3 currentLocalposition = _bossMesh.transform.localPosition;
        float remainFloatingDistance = currentLocalposition.y;
        float targetFloatDistance = 0;
        float timer = 0;
        while(timer < 1f){
            timer += Time.deltaTime / (duration);
            _bossMesh.transform.localPosition = new Vector3 ( currentLocalposition.x, Mathf.Lerp(remainFloatingDistance, targetFloatDistance, timer), currentLocalposition.z);
            yield return 0;
        }
    }

    private IEnumerator StartTrackingBossPosition(Transform shieldTransform){
        Transform meshTransform = _bossMesh.transform;
        Vector3 positionOffset = shieldTransform.position - meshTransform.position;

        // The shield is held at the starting offset from the mesh every frame until Hide stops
        // this coroutine.
        while(true){
            shieldTransform.position = meshTransform.position + positionOffset;
            yield return 0;
        }
    }

    public void PlayStompSound() {
        // The footstep sound is skipped while the boss is rushing.
        if (!BossController.GetInstance().isRushing)
            MasterAudio.PlaySound("SFX-Giant Footstep FX");
    }

    public void PlayBoucingBackSound(){
        MasterAudio.PlaySound(PARAM_BOSS_BOUCING_BACK);
    }
}
