/*
 * Keeps a single instance that loads the Rama model for the current hero's evolution level, places
 * it beside mainCharacter, and caches its main and shadow Animators. InitRama must run before the
 * animation methods, because they use those Animators. InitRama also writes Rama's attack power
 * and shooting speed for the given level into GlobalData before calling the model's Init.
 */
using UnityEngine;
public class RamaSelector : MonoBehaviour {
	public const string PARAM_ANIMATION_STATE = "AnimationState";
	const string PARAM_PATH_RAMA_PREFABS = "Characters/Player/Rama/";
	const string PARAM_RAMA_SKINS = "rama_e";
	public static RamaSelector instance;
	public GameObject mainCharacter;
	private Animator _animator;
	private Animator shadowAnimator;

	Transform cacheHeroModelTransform;

	void Awake()
	{
		if (instance == null) 
			instance = this;
		else
		{
			Destroy(this);
			return;
		}
	}

	public void InitRama(MainCharacterType type, int lvl)
	{
		// Skin IDs start at zero, so adding one gives the resource name suffix: evolution level 1
		// gives skin 0 and loads rama_e1.
		GameObject _ramaGameobject = GameObject.Instantiate(Resources.Load(PARAM_PATH_RAMA_PREFABS + PARAM_RAMA_SKINS + (GetSkinID() + 1))
			, mainCharacter.transform.position, Quaternion.identity) as GameObject; 

		_ramaGameobject.transform.eulerAngles = new Vector3(-30f, 0f,0f);
		_ramaGameobject.transform.parent = mainCharacter.transform.parent;
		PowerUpManager.instance.rama_object = _ramaGameobject;
		_animator = _ramaGameobject.GetComponent<Animator>();
		// Index 1 needs the model to hold at least two Animators; the root's own Animator comes
		// first in the search.
		shadowAnimator = _ramaGameobject.GetComponentsInChildren<Animator>()[1];

		GlobalData.RAMA_DEFAULT_BULLET_ATTACK_POWER = (int)GameStats.GetMainChcracterData(MainCharacterType.Rama, lvl).attack_power;
		GlobalData.RAMA_DEFAULT_BULET_SHOOTING_SPEED = (GameStats.GetMainChcracterData(MainCharacterType.Rama, lvl).attack_speed);
		_ramaGameobject.GetComponent<Rama_Base>().Init();
	}

	public static int GetSkinID()
	{
		return (HeroData.GetEvolutionLevel (HeroData.instance.CurrentHero.level) - 1);
	}

	public void SetAnimatorActive(bool _isActive)
	{
		this._animator.enabled = _isActive;
	}

	public void SetShadowAnimatorActive(bool isPlayAnime)
	{
		if(isPlayAnime)
			shadowAnimator.SetTrigger("PlayShadow");
		else 
			shadowAnimator.SetTrigger("ResetShadow");
	}

	public void ChangeAnimationState(PlayerController.AnimationState _animationState)
	{
		_animator.SetInteger(PARAM_ANIMATION_STATE, (int)_animationState);
	}
	
	public void ChangeAnimatioTrigger(PlayerController.AnimationState _animationState)
	{	
		// The trigger name is the enum member's name, so the Animator needs a trigger spelled the
		// same way.
		_animator.SetTrigger (_animationState.ToString());
	}
}
