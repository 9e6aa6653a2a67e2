/*
 * A popup container that caches instantiated content prefabs under a child object named main and
 * animates main in and out with position and scale easings. On Awake it preloads listed content,
 * builds a hidden vignette, registers itself in a global registry keyed by its UIPanel depth,
 * which serves as the channel number, and deactivates itself. Callers pair DisplayContent with
 * DoTransition(IN), and DoTransition(OUT) with HideContent. DoTransition runs a four-state machine
 * of HIDE, IN, SHOW and OUT whose tweened steps call back into it on completion, and the shared
 * finishTransition delegate hears only the settled SHOW and HIDE states.
 */
using UnityEngine;
using System.Collections.Generic;

public class BonUI_StandardPopup : MonoBehaviour 
{
	public delegate void CallBackDelegate(TransitionState transitionState);
	
	private const int NGUILayerIndex = 20;


	#region Private Variable
	private Transform mTrans_;

	private Transform main_;
	private PositionEasing moveAction_;
	private RotationEasingAdvance rotateAction_;
	private ScaleEasing scaleAction_;
	#endregion


	#region Protected Variable
	protected Transform mBackground;
	protected Transform mContent;

	protected TransitionType mTransitionType;
	#endregion

	#region Public Interface
	protected List<Transform> mCacheBackgroundList = new List<Transform>();
	protected Dictionary<string, Transform> mCacheContentDictionary = new Dictionary<string, Transform>();
	
	protected string[] preloadContentStringPaths = new string[0];

	/// <summary>
	/// Starts at HIDE, so the first IN transition eases in from the hidden pose.
	/// </summary>
	protected TransitionState mTransitionState = TransitionState.HIDE;
	
	protected Vector3 showPos = Vector3.zero;
	/// <summary>
	/// Offscreen poses for the slide transitions: 1000 units above or below showPos, which is the
	/// origin.
	/// </summary>
	protected Vector3 hidePos = Vector3.up * 1000f;
	protected Vector3 hidePosDown = Vector3.down * 1000f;

	protected float tweenDuration = 0.5f;
	
	private Vector3 mCachePosition;

	private int cacheBackgroundIndex = -1;
	/// <summary>
	/// Called with the state each time DoTransition settles on SHOW or HIDE; it is not cleared
	/// after firing, so it stays until replaced.
	/// </summary>
	public CallBackDelegate finishTransition;
	#endregion
	
	#region Static Functions
	/// <summary>
	/// Looks up the popup added by RegisterToGlobalDictionary, whose key is the UIPanel depth, so a
	/// channel number is a panel depth.
	/// </summary>
	public static BonUI_StandardPopup standPopupDict(int index)
	{
		return BonMonoSinglaton<ObjectRegisteringManager>.instance.GetObjectDict<BonUI_StandardPopup>()[index] as BonUI_StandardPopup;
	}	
	#endregion
	
	#region Private Interface
	protected Transform mTrans
	{
		get
		{
			if ( mTrans_ == null )
			{
				mTrans_ = transform;
			}
			return mTrans_;
		}
	}
	
	/// <summary>
	/// The first access creates an empty child named main on layer NGUILayerIndex and parents it
	/// under the popup; all content and every tween hang off this child, so moving or scaling it
	/// carries the whole content.
	/// </summary>
	protected Transform main
	{
		get
		{
			if ( main_ == null )
			{
				GameObject mainObject = new GameObject("main");
				mainObject.layer = NGUILayerIndex;
				
				main_ = mainObject.transform;
				
				main_.parent = mTrans;
				main_.ResetTransformation();
			}
			return main_;
		}
	}

	/// <summary>
	/// Finds or adds the easing component on main and sets isIgnoreTimeScale on it; the rotation
	/// and scale getters below follow the same pattern.
	/// </summary>
	protected PositionEasing moveAction
	{
		get
		{
			if ( moveAction_ == null )
			{
				if ( main != null )
				{					
					moveAction_ = main.GetComponent<PositionEasing>();
					if ( moveAction_ == null ) 
					{
						moveAction_ = main.gameObject.AddComponent<PositionEasing>();
					}
				}
				
				moveAction_.isIgnoreTimeScale = true;
			}			
			return moveAction_;
		}
	}

	protected RotationEasingAdvance rotateAction
	{
		get
		{
			if ( rotateAction_ == null )
			{
				if ( main != null )
				{					
					rotateAction_ = main.GetComponent<RotationEasingAdvance>();
					if ( rotateAction_ == null ) 
					{
						rotateAction_ = main.gameObject.AddComponent<RotationEasingAdvance>();
					}
				}
				
				rotateAction_.isIgnoreTimeScale = true;
			}			
			return rotateAction_;
		}
	}
	
	protected ScaleEasing scaleAction
	{
		get
		{
			if ( scaleAction_ == null )
			{
				if ( main != null )
				{					
					scaleAction_ = main.GetComponent<ScaleEasing>();
					if ( scaleAction_ == null ) 
					{
						scaleAction_ = main.gameObject.AddComponent<ScaleEasing>();
					}
				}
				
				scaleAction_.isIgnoreTimeScale = true;
			}			
			return scaleAction_;
		}
	}
	
	#endregion
	
	protected void InitCacheBackgoundList()
	{
		// empty function
	}
	
	public void LoadPrefabs()
	{
		// empty function
	}

	/// <summary>
	/// Null while no content is set; otherwise fetches the content's BonUI_PopupContent through
	/// GetOrAddComponent on each access.
	/// </summary>
	protected BonUI_PopupContent contentPopupComponent
	{
		get
		{
			if ( mContent == null )
			{
				return null;
			}

			return mContent.transform.GetOrAddComponent<BonUI_PopupContent>();
		}
	}
	
	/// <summary>
	/// Returns the cached instance for a key, else scans GUIPrefabHolder.action.guis for a prefab
	/// whose name equals the key, instantiates the first match at the popup's pose, caches it and
	/// parents it under main. A key with no match logs an error and is not cached, so every later
	/// call scans and logs again.
	/// </summary>
	protected Transform GetContentTransform(string key)
	{

		if (mCacheContentDictionary.ContainsKey(key))
		{
			return mCacheContentDictionary[key];
		}
		else
		{
			GameObject contentGameObject = null;
			
			for ( int i = 0; i < GUIPrefabHolder.action.guis.Length; i++ )
			{				
				if (GUIPrefabHolder.action.guis[i].name == key)
				{
					contentGameObject = Instantiate(GUIPrefabHolder.action.guis[i] as GameObject, transform.position, transform.rotation) as GameObject;
					break;
				}
			}
			
			if (contentGameObject == null)
			{
				Debug.LogError(string.Format("No path UI/PopupContent/{0} found.", key));
				return null;
			}

			mCacheContentDictionary.Add(key, contentGameObject.transform);

			contentGameObject.transform.parent = main;
			contentGameObject.transform.ResetTransformation();
			

			return contentGameObject.transform;
		}
	}

	/// <summary>
	/// Instantiates each listed key ahead of time and leaves it inactive; the list is empty unless
	/// a subclass fills it before Initialize runs.
	/// </summary>
	protected void PreloadContent()
	{
		for ( int i = 0; i < preloadContentStringPaths.Length; i++ )
		{
			GetContentTransform(preloadContentStringPaths[i]).gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// An IN request while already SHOW becomes SHOW, so an open popup is not animated again but
	/// finishTransition still fires.
	/// </summary>
	public void DoTransition(TransitionState transitionState, TransitionType transitionType)
	{
		TransitionState previousTransitionState = mTransitionState;

		if ( previousTransitionState == TransitionState.SHOW && transitionState == TransitionState.IN )
		{
			transitionState = TransitionState.SHOW;
		}
		
		mTransitionState = transitionState;
		mTransitionType = transitionType;

		// Content is frozen in every state but SHOW, so it stays frozen during IN, OUT and HIDE.
		BonUI_PopupContent content = contentPopupComponent;
		if ( content != null )
		{
			if ( transitionState == TransitionState.SHOW )
			{
				content.UnFreezeContent();
			}
			else
			{
				content.FreezeContent();
			}
		}

		if ( transitionState == TransitionState.SHOW ) // Make the content visible but transition does not take place
		{
			ResetTweenAction();

			main.ResetTransformation();
			main.gameObject.SetActive(true);

			FinishTransitionDelegate();
		}
		else if ( transitionState == TransitionState.HIDE ) // Make the whole popup hidden
		{
			ResetTweenAction();

			main.gameObject.SetActive(false);
			main.ResetTransformation();

			FinishTransitionDelegate();
		}
		else if ( transitionState == TransitionState.IN )
		{
			// Eases from the hidden pose only if the popup was HIDE, otherwise from wherever main
			// is now, so an interrupted OUT turns back from its current pose. Example:
			// VerticalMove from HIDE slides main from (0,1000,0) to the origin over 0.5 s, then
			// the tween re-enters DoTransition with SHOW.
			if ( transitionType == TransitionType.VerticalMove )
			{				
				main.gameObject.SetActive(true);
				ResetTweenAction();

				if ( previousTransitionState == TransitionState.HIDE )
				{					
					moveAction.Easing(hidePos, showPos, tweenDuration, EasingType.EaseInOutQuad);
				}
				else
				{
					moveAction.Easing(showPos, tweenDuration, EasingType.EaseOutQuad);
				}
				moveAction.finishEasingDelegate = delegate() { 
					DoTransition(TransitionState.SHOW, mTransitionType);
				};
			}
			else if ( transitionType == TransitionType.ScaleUp )
			{
				 
				main.gameObject.SetActive(true);
				ResetTweenAction();
				
				if ( previousTransitionState == TransitionState.HIDE )
				{					
					scaleAction.Easing(Vector3.zero, Vector3.one, tweenDuration, EasingType.EaseOutQuad);
				}
				else
				{
					scaleAction.Easing(Vector3.one, tweenDuration, EasingType.EaseOutQuad);
				}
				scaleAction.finishEasingDelegate = delegate() { 
					DoTransition(TransitionState.SHOW, mTransitionType);
				};
			}
			else if ( transitionType == TransitionType.VerticalMoveFromDown )
			{
				main.gameObject.SetActive(true);
				ResetTweenAction();
				
				if ( previousTransitionState == TransitionState.HIDE )
				{					
					moveAction.Easing(hidePosDown, showPos, tweenDuration, EasingType.EaseOutQuad);
				}
				else
				{
					moveAction.Easing(hidePosDown, tweenDuration, EasingType.EaseOutQuad);
				}
				
				moveAction.finishEasingDelegate = delegate() { 
					DoTransition(TransitionState.SHOW, mTransitionType);
				};
			}
			else
			{
				// Untweened types such as PopIn reach SHOW within this same call.
				DoTransition(TransitionState.SHOW, transitionType);
			}
		}
		else if ( transitionState == TransitionState.OUT ) 
		{
			// Each OUT tween eases main to its hidden pose (ScaleUp shrinks to zero scale) and
			// then re-enters with HIDE; other types hide within this call.
			if ( transitionType == TransitionType.VerticalMove )
			{
				ResetTweenAction();
				moveAction.Easing(hidePos, tweenDuration, EasingType.EaseInQuad);
				moveAction.finishEasingDelegate = delegate() { 
					DoTransition(TransitionState.HIDE, mTransitionType);					
				};
			}
			else if ( transitionType == TransitionType.ScaleUp )
			{
				ResetTweenAction();
				scaleAction.Easing(Vector3.zero, tweenDuration, EasingType.EaseInQuad);
				scaleAction.finishEasingDelegate = delegate() { 
					DoTransition(TransitionState.HIDE, mTransitionType);
				};
			}
			else if ( transitionType == TransitionType.VerticalMoveFromDown )
			{
				ResetTweenAction();
				moveAction.Easing(hidePosDown, tweenDuration, EasingType.EaseInQuad);
				moveAction.finishEasingDelegate = delegate() { 
					DoTransition(TransitionState.HIDE, mTransitionType);					
				};
			}
			else
			{
				DoTransition(TransitionState.HIDE, transitionType);
			}
		}
	}
	
	/// <summary>
	/// Stops all three easings so a new tween does not run alongside an unfinished one; the getters
	/// also create the components on first use.
	/// </summary>
	protected void ResetTweenAction()
	{
		moveAction.StopEasing();
		
		scaleAction.StopEasing();

		rotateAction.StopEasing();
	}
	
	protected void FinishTransitionDelegate()
	{
		if ( finishTransition != null )
		{
			finishTransition(mTransitionState);
		}
	}
	
	
	#region Vignette Control
	protected UI2DSprite mVignette;
	
	/// <summary>
	/// Loads the vignette prefab from Resources under the popup, drawn at depth -3 and starting
	/// invisible with its collider off.
	/// </summary>
	protected void InitVignette()
	{
		GameObject vignetteObject = Instantiate(Resources.Load("UI/Misc/Vignette"), transform.position, transform.rotation) as GameObject;
		vignetteObject.transform.parent = mTrans;
		vignetteObject.transform.ResetTransformation();
		
		mVignette = vignetteObject.GetComponent<UI2DSprite>();
		mVignette.depth = -3;
		mVignette.alpha = 0f;
		mVignette.collider.enabled = false;
	}
	
	public GameObject GetVignette()
	{
		return mVignette.gameObject;
	}
	
	public float SetAlphaVignette()
	{
		return mVignette.alpha = 0.8f;
	}
	
	/// <summary>
	/// Half-opaque with its collider on; HideVignette undoes both.
	/// </summary>
	public void DisplayVignette()
	{		
		mVignette.alpha = 0.5f;
		mVignette.collider.enabled = true;
	}
	
	public void HideVignette()
	{
		mVignette.alpha = 0f;
		mVignette.collider.enabled = false;
	}
	#endregion

	public Transform DisplayContent(int backgroundIndex, string contentKey)
	{
		// A key with no prefab shows nothing and leaves the current content as it is.
		if ( GetContentTransform(contentKey) == null ) return null;
		gameObject.SetActive(true);

		// Switching to another key deactivates the previous content first; the same key keeps its
		// object and just gets Reset again.
		if ( mContent != null )
		{
			if ( mContent != GetContentTransform(contentKey) )
			{
				mContent.gameObject.SetActive(false);
				mContent = GetContentTransform(contentKey);
			}
		}
		else
		{
			mContent = GetContentTransform(contentKey);
		}
		
		// Links the content back to this popup before Reset, so the hook can already reach its
		// popup.
		contentPopupComponent.standardPopup = this;
		
		// show popup
		mContent.gameObject.SetActive(true);
		contentPopupComponent.Reset();

		return mContent;
	}
	
	#region Content Control
	/// <summary>
	/// Deactivates the whole popup, calls the content's OnHide, then clears mContent so the next
	/// DisplayContent has nothing old to deactivate.
	/// </summary>
	public void HideContent()
	{
		gameObject.SetActive(false);
		if ( mContent != null )
		{
			contentPopupComponent.OnHide();
			mContent.gameObject.SetActive(false);
			mContent = null;

		}
	}
	#endregion
	
	public void Hide()
	{
		DoTransition(TransitionState.OUT, TransitionType.VerticalMove);
		// Assigned after the OUT tween starts; VerticalMove reports HIDE only when its easing
		// completes.
		finishTransition = delegate(TransitionState transitionState) { 
			HideContent();
			HideVignette();
		};
	}
	
	#region Unity Interface
	private void RegisterToGlobalDictionary()
	{
		// A popup without a UIPanel is never registered and so cannot be reached through
		// standPopupDict.
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		if ( panel == null ) return;
		BonMonoSinglaton<ObjectRegisteringManager>.instance.GetObjectDict<BonUI_StandardPopup>().Add(panel.depth, this);
	}

	protected virtual void Initialize()
	{
		PreloadContent();
		InitVignette();
		RegisterToGlobalDictionary();
	}
	
	/// <summary>
	/// Sets up while active, then deactivates the popup until DisplayContent turns it on.
	/// </summary>
	private void Awake()
	{
		LoadPrefabs();
		Initialize();
		
		gameObject.SetActive(false);
	}
	
	public void Show( int backgroundIndex, string contentKey )
	{
		DisplayContent(backgroundIndex, contentKey);
		DoTransition(TransitionState.IN, TransitionType.VerticalMove);
		// Replaces any earlier finishTransition with one that prints each settled state.
		finishTransition = delegate(TransitionState transitionState) { 
			print(transitionState.ToString());
		};
	}

	public void Show0()
	{
		DisplayContent(0, "Clock");
		DoTransition(TransitionState.IN, TransitionType.VerticalMove);
		finishTransition = delegate(TransitionState transitionState) { 
			print(transitionState.ToString());
		};
	}

	public void Show1()
	{
		DisplayContent(2, "Result popup");
		DisplayVignette();
		DoTransition(TransitionState.IN, TransitionType.VerticalMove);
		finishTransition = delegate(TransitionState transitionState) { 
			print(transitionState.ToString());
		};
	}
	#endregion
}
