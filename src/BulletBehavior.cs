/*
 * Moves a pooled enemy bullet down the screen each frame and removes it when it is hit or when it
 * enters a "BulletBox" trigger. Removing a bullet spawns its fx object at the bullet's position
 * and despawns the bullet. Init caches the transform and collider, which Hide and Show need.
 */
using UnityEngine;
using System.Collections;
using SequenceSystem;

[RequireComponent (typeof (BoxCollider))]
public class BulletBehavior : PoolObject, IGetHitHandler {

    public PoolObject fx;
    public SpriteRenderer bulletRenderer;
    public BossBulletElement bulletElement;
    public Animator bulletEffectAnimator;

    private BoxCollider _boxCollider;
    
    public Sprite[] bullets;
    public float bulletSpeed = 4.5f;
    public bool isDestructable = true;
    protected Vector3 direction = Vector3.up;
    
    void Disable(){
        RemoveBullet();
    }

    public override void Init() {
        base.Init();
        // _boxCollider is read by Hide and Show, so Init must run before either of them.
        CachedTransform = transform;
        _boxCollider = GetComponent<BoxCollider>();

        // Each call to Init multiplies bulletSpeed by the global multiplier.
        bulletSpeed *= GlobalData.BOOST_BULLETS_SPEED_MULTIPLER;
    }

    /// <summary>
    /// _element indexes bullets. Element 2 keeps full scale and every other element is drawn at
    /// 0.88.
    /// </summary>
    public void InitBulletSprite(int _element){
        bulletRenderer.sprite = bullets[_element];
        bulletEffectAnimator.SetTrigger("rotate");

        if(_element == 2){
            transform.localScale = Vector3.one;
        }else{
            transform.localScale = new Vector3 (0.88f, 0.88f, 0.88f);
        }
    }

    void Update ( ) {
        if(!IsSpawned) {
            return;
        }
        
        if(!GamePlayMapManager.GAME_PAUSED)
            MoveBullet ( );
    }

    protected virtual void MoveBullet()
    {
        // The bullet moves along -direction, which is down by default, at bulletSpeed world units
        // per second. At 4.5 and 60 fps that is 0.075 units per frame.
        CachedTransform.Translate( -direction * bulletSpeed * Time.deltaTime, Space.World);
    }

    IEnumerator DelayedActivateBullet ( float _time ) {
        yield return new WaitForSeconds ( _time );
        // This re-enables the collider 0.15 s after Show. Hide stops the coroutine, so a despawned
        // bullet does not get its collider back.
        _boxCollider.enabled = true;
    }

    protected void RemoveBullet ( ) {
        PoolManager.SpawnObject( fx, transform.position, transform.rotation );
        PoolManager.DespawnObject ( this );
    }

    #region IGetHitHandler implementation
    /// <summary>
    /// Every GetHit overload ends in the four-argument virtual one, with the missing values filled
    /// with None.
    /// </summary>
    public void GetHit (float damage) {
        GetHit ( damage, Element.None, Debuff.None );
    }
    public void GetHit (float damage, Element incomingElement) {
        GetHit ( damage, incomingElement, Debuff.None );
    }
    public void GetHit (float damage, Element incomingElement, Debuff debuff) {

        GetHit(damage, incomingElement, debuff, AttackerType.None);
       
    }

    public virtual void GetHit (float damage, Element incomingElement, Debuff debuff, AttackerType bulletType)
    {
        // A bullet that cannot be destroyed ignores every hit and stays in flight.
        if(!isDestructable)
            return ;

        RemoveBullet();
    }
    
    public void GetHit ( DamageData damageData ) {
        GetHit( damageData.damage, damageData.element, damageData.debuff );
    }

    #endregion

    public override void Hide ( ) {
        _boxCollider.enabled = false;
        bulletRenderer.enabled = false;
        // Turning the component off stops Update, so a hidden bullet does not move.
        this.enabled = false;
        CacheRigidbody.detectCollisions = false;

        StopCoroutine("DelayedActivateBullet");
    }

    public override void Show ( ) {
        _boxCollider.enabled = true;
        bulletRenderer.enabled = true;
        this.enabled = true;
        CacheRigidbody.detectCollisions = true;

        StartCoroutine("DelayedActivateBullet", 0.15f);
    }

    void OnTriggerEnter( Collider other ) {
        if(other.tag.Equals("BulletBox")) {
            PoolManager.DespawnObject( this );
        }
    }
}
