/*
 * Manages a popup that shows one of a set of preloaded backgrounds and one cached content object
 * under a lazily created "main" child, and animates that child in and out. Awake runs Initialize,
 * which instantiates every background from UI/Backgrounds, any preloaded content and a vignette,
 * then registers the popup in the shared object registry under its UIWidget depth and deactivates
 * it. Callers pick a background and content with DisplayContent, then drive DoTransition. Its IN
 * and OUT states ease the main child and re-enter DoTransition with SHOW or HIDE when the easing
 * finishes. Each SHOW or HIDE fires finishTransition with the reached state, so a callback set
 * before a transition learns when it settles.
 */
using UnityEngine;
using System.Collections.Generic;
public class BonUI_WidgetPopup : MonoBehaviour
{
    /// <summary>
    /// Layer index given to the generated main object.
    /// </summary>
    private const int NGUILayerIndex = 20;
    private Transform mTrans_;

    /// <summary>
    /// Currently active background, one of mCacheBackgroundList, or null while hidden.
    /// </summary>
    protected Transform mBackground;

    /// <summary>
    /// Currently active content transform, taken from mCacheContentDictionary, or null while
    /// hidden.
    /// </summary>
    protected Transform mContent;
    /// <summary>
    /// Backing store for contentDNAs; being static, the prefab list loaded from Resources is shared
    /// by every popup instance.
    /// </summary>
    protected static Object[] mContentDNAs;

    /// <summary>
    /// Caches the component's transform on first access.
    /// </summary>
    protected Transform mTrans
    {
        get
        {
            if (mTrans_ == null)
            {
                mTrans_ = transform;
            }

            return mTrans_;
        }
    }

    /// <summary>
    /// Returns the popup registered under the given key, which RegisterToGlobalDictionary sets to
    /// the popup's UIWidget depth, or null when no popup has registered that key.
    /// </summary>
    public static BonUI_WidgetPopup standWidgetPopupDict(int index)
    {
        var popupDict = BonMonoSinglaton<ObjectRegisteringManager>.instance.GetObjectDict<BonUI_WidgetPopup>();
        if (popupDict.ContainsKey(index) == false)
        {
            return null;
        }

        return popupDict[index] as
            BonUI_WidgetPopup;
    }

    #region variables

    /// <summary>
    /// Lazily created child that carries all backgrounds and content; tweens act on it, so
    /// everything shown on it moves and scales together.
    /// </summary>
    private Transform main_;
    /// <summary>
    /// Tween components on main, found or added on first use by the properties below.
    /// </summary>
    private PositionEasing moveAction_;
    private RotationEasingAdvance rotateAction_;
    private ScaleEasing scaleAction_;

    /// <summary>
    /// Instantiated backgrounds in the order Resources.LoadAll returned them; the backgroundIndex
    /// passed to DisplayContent indexes this list.
    /// </summary>
    protected List<Transform> mCacheBackgroundList = new List<Transform>();
    /// <summary>
    /// Instantiated content objects keyed by prefab name, so each content is built once per popup
    /// and then reused.
    /// </summary>
    protected Dictionary<string, Transform> mCacheContentDictionary = new Dictionary<string, Transform>();
    /// <summary>
    /// Content keys instantiated up front by PreloadContent; empty by default, so nothing is
    /// preloaded unless the array is replaced before Initialize runs.
    /// </summary>
    protected string[] preloadContentStringPaths = new string[0];

    /// <summary>
    /// Creates the main child on first access, on layer NGUILayerIndex and parented under this
    /// transform; later calls return the same object.
    /// </summary>
    protected Transform main
    {
        get
        {
            if (main_ == null)
            {
                var mainObject = new GameObject("main");
                mainObject.layer = NGUILayerIndex;
                main_ = mainObject.transform;
                main_.parent = mTrans;
                main_.ResetTransformation();
            }

            return main_;
        }
    }

    /// <summary>
    /// Finds or adds a PositionEasing on main and sets isIgnoreTimeScale on it once, when it is
    /// first cached.
    /// </summary>
    protected PositionEasing moveAction
    {
        get
        {
            if (moveAction_ == null)
            {
                if (main != null)
                {
                    moveAction_ = main.GetComponent<PositionEasing>();
                    if (moveAction_ == null)
                    {
                        moveAction_ = main.gameObject.AddComponent<PositionEasing>();
                    }
                }

                moveAction_.isIgnoreTimeScale = true;
            }

            return moveAction_;
        }
    }

    /// <summary>
    /// Same find-or-add pattern as moveAction, for the rotation tween.
    /// </summary>
    protected RotationEasingAdvance rotateAction
    {
        get
        {
            if (rotateAction_ == null)
            {
                if (main != null)
                {
                    rotateAction_ = main.GetComponent<RotationEasingAdvance>();
                    if (rotateAction_ == null)
                    {
                        rotateAction_ = main.gameObject.AddComponent<RotationEasingAdvance>();
                    }
                }

                rotateAction_.isIgnoreTimeScale = true;
            }

            return rotateAction_;
        }
    }

    /// <summary>
    /// Same find-or-add pattern, for the scale tween used by ScaleUp transitions.
    /// </summary>
    protected ScaleEasing scaleAction
    {
        get
        {
            if (scaleAction_ == null)
            {
                if (main != null)
                {
                    scaleAction_ = main.GetComponent<ScaleEasing>();
                    if (scaleAction_ == null)
                    {
                        scaleAction_ = main.gameObject.AddComponent<ScaleEasing>();
                    }
                }

                scaleAction_.isIgnoreTimeScale = true;
            }

            return scaleAction_;
        }
    }

    /// <summary>
    /// Type of the latest DoTransition call; the easing finish callbacks read it when they move on
    /// to SHOW or HIDE.
    /// </summary>
    protected TransitionType mTransitionType;
    /// <summary>
    /// Called with the reached state each time DoTransition settles in SHOW or HIDE; callers
    /// replace it per transition.
    /// </summary>
    public CallBackDelegate finishTransition;

    #endregion

    #region Init

    /// <summary>
    /// Instantiates every prefab under Resources/UI/Backgrounds as a hidden child of main.
    /// </summary>
    protected void InitCacheBackgoundList()
    {
        // Clearing first keeps index i pointing at the object just added in the loop below.
        mCacheBackgroundList.Clear();
        var preloadBackground = Resources.LoadAll("UI/Backgrounds");
        for (int i = 0; i < preloadBackground.Length; i++)
        {
            var tmpObj = Instantiate(preloadBackground[i], transform.position, transform.rotation) as GameObject;
            mCacheBackgroundList.Add(tmpObj.transform);

            mCacheBackgroundList[i].parent = main;
            mCacheBackgroundList[i].ResetTransformation();
            // Backgrounds stay inactive until DisplayContent selects one.
            tmpObj.SetActive(false);
        }
    }

    /// <summary>
    /// Loads every prefab under Resources/UI/WidgetPopupContent on first access;
    /// GetContentTransform searches this array by name.
    /// </summary>
    protected static Object[] contentDNAs
    {
        get
        {
            if (mContentDNAs == null)
            {
                print("gajsad");
                mContentDNAs = Resources.LoadAll("UI/WidgetPopupContent");
            }

            return mContentDNAs;
        }
    }

    /// <summary>
    /// Returns the BonUI_WidgetPopupContent on the current content, adding one if the prefab lacks
    /// it, or null when no content is displayed.
    /// </summary>
    protected BonUI_WidgetPopupContent contentPopupComponent
    {
        get
        {
            if (mContent == null)
            {
                return null;
            }

            return mContent.transform.GetOrAddComponent<BonUI_WidgetPopupContent>();
        }
    }

    /// <summary>
    /// Returns the content object for a prefab name and builds it on the first request. Example:
    /// the first call with "Clock" scans contentDNAs for an asset named Clock, instantiates it
    /// under main and caches it; later calls return that cached transform.
    /// </summary>
    protected Transform GetContentTransform(string key)
    {
        if (mCacheContentDictionary.ContainsKey(key))
        {
            return mCacheContentDictionary[key];
        }
        GameObject content = null;
        for (int i = 0; i < contentDNAs.Length; i++)
        {
            if (contentDNAs[i].name == key)
            {
                content = Instantiate(contentDNAs[i] as GameObject, transform.position, transform.rotation) as
                    GameObject;
                break;
            }
        }

        // When no prefab matches, the error is logged and nothing is cached, so each later call
        // with that key searches again and also returns null.
        if (content == null)
        {
            Debug.LogError(string.Format("No path ## UI/WidgetPopupContent/{0} ## found.", key));
            return null;
        }

        mCacheContentDictionary.Add(key, content.transform);
        content.transform.parent = main;
        content.transform.ResetTransformation();
        return content.transform;
    }

    /// <summary>
    /// Builds the content for each preload key ahead of display and hides it, so the first display
    /// of that content skips instantiation.
    /// </summary>
    protected void PreloadContent()
    {
        var tmpLength = preloadContentStringPaths.Length;
        for (int i = 0; i < tmpLength; i++)
        {
            GetContentTransform(preloadContentStringPaths[i]).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Moves the popup toward the requested state. SHOW and HIDE apply at once and fire
    /// finishTransition. IN and OUT start a tween on main for VerticalMove or ScaleUp and re-enter
    /// this method with SHOW or HIDE when it finishes; any other type goes straight to SHOW or
    /// HIDE.
    /// </summary>
    public void DoTransition(TransitionState transitionState, TransitionType transitionType)
    {
        // The previous state decides whether an IN tween starts from the hidden pose or from
        // wherever main currently is.
        TransitionState lastState = mTransitionState;
        // An IN request on an already shown popup becomes SHOW, so it is not animated again and
        // finishTransition fires immediately.
        if (lastState == TransitionState.SHOW && transitionState == TransitionState.IN)
        {
            transitionState = TransitionState.SHOW;
        }

        mTransitionState = transitionState;
        mTransitionType = transitionType;
        // Content is frozen in every state but SHOW, so it stays frozen during IN and OUT tweens
        // and is unfrozen only once the popup is fully shown.
        BonUI_WidgetPopupContent contentPopup = contentPopupComponent;

        if (contentPopup != null)
        {
            if (transitionState == TransitionState.SHOW)
            {
                contentPopup.UnFreezeContent();
            }
            else
            {
                contentPopup.FreezeContent();
            }
        }

        // The settled states stop all three tweens and reset main's transform before firing
        // finishTransition.
        if (transitionState == TransitionState.SHOW)
        {
            ResetTweenAction();
            main.ResetTransformation();
            main.gameObject.SetActive(true);
            FinishTransitionDelegate();
        }
        else if (transitionState == TransitionState.HIDE)
        {
            ResetTweenAction();
            // In HIDE, main's transform is reset after deactivation, so the next IN from HIDE
            // begins from a reset transform.
            main.gameObject.SetActive(false);
            main.ResetTransformation();
            FinishTransitionDelegate();
        }
        else if (transitionState == TransitionState.IN)
        {
            if (transitionType == TransitionType.VerticalMove)
            {
                main.gameObject.SetActive(true);
                ResetTweenAction();
                // From HIDE the slide starts at hidePos, locally (0, 1000, 0), and ends at
                // showPos, the origin, over tweenDuration of 0.5 s. From any other state, such as
                // mid-OUT, the overload without a start value is used, so main does not first snap
                // to hidePos.
                if (lastState == TransitionState.HIDE)
                {
                    moveAction.Easing(hidePos, showPos, tweenDuration, EasingType.EaseOutQuad);
                }
                else
                {
                    moveAction.Easing(showPos, tweenDuration, EasingType.EaseOutQuad);
                }

                // Reads mTransitionType rather than the parameter, so the SHOW reached after the
                // tween uses the latest requested type.
                moveAction.finishEasingDelegate = delegate
                {
                    DoTransition(TransitionState.SHOW, mTransitionType);
                };
            }
            else if (transitionType == TransitionType.ScaleUp)
            {
                main.gameObject.SetActive(true);
                ResetTweenAction();
                if (lastState == TransitionState.HIDE)
                {
                    // ScaleUp grows main from zero to unit scale, or from its current scale when
                    // the popup was not hidden.
                    scaleAction.Easing(Vector3.zero, Vector3.one, tweenDuration, EasingType.EaseOutQuad);
                }
                else
                {
                    scaleAction.Easing(Vector3.one, tweenDuration, EasingType.EaseOutQuad);
                }

                scaleAction.finishEasingDelegate = delegate { DoTransition(TransitionState.SHOW, mTransitionType); };
            }
            else
            {
                // Types without a tween, such as None, settle immediately; this recursive call
                // fires finishTransition before DoTransition returns.
                DoTransition(TransitionState.SHOW, transitionType);
            }
        }
        else if (transitionState == TransitionState.OUT)
        {
            if (transitionType == TransitionType.VerticalMove)
            {
                ResetTweenAction();
                // OUT always eases from main's current pose toward the hidden one, then settles in
                // HIDE.
                moveAction.Easing(hidePos, tweenDuration, EasingType.EaseInQuad);
                moveAction.finishEasingDelegate = delegate { DoTransition(TransitionState.HIDE, mTransitionType); };
            }
            else if (transitionType == TransitionType.ScaleUp)
            {
                ResetTweenAction();
                scaleAction.Easing(Vector3.zero, tweenDuration, EasingType.EaseInQuad);
                scaleAction.finishEasingDelegate = delegate { DoTransition(TransitionState.HIDE, mTransitionType); };
            }
            else
            {
                DoTransition(TransitionState.HIDE, transitionType);
            }
        }
    }

    #endregion

    /// <summary>
    /// Stops all three tweens; the getters create the easing components on main if they do not
    /// exist yet.
    /// </summary>
    protected void ResetTweenAction()
    {
        moveAction.StopEasing();
        scaleAction.StopEasing();
        rotateAction.StopEasing();
    }

    /// <summary>
    /// Invokes finishTransition, if set, with the state just stored in mTransitionState.
    /// </summary>
    protected void FinishTransitionDelegate()
    {
        if (finishTransition != null)
        {
            finishTransition(mTransitionState);
        }
    }

    #region VigneteBackgound

    protected UITexture mVignette;

    /// <summary>
    /// Instantiates the Resources/UI/Misc/Vignette prefab under this transform rather than under
    /// main, so tweens on main do not move it.
    /// </summary>
    protected void InitVignette()
    {
        GameObject vignette = Instantiate(Resources.Load("UI/Misc/Vignette"), transform.position, transform.rotation) as
            GameObject;
        vignette.transform.parent = mTrans;
        vignette.transform.ResetTransformation();
        mVignette = vignette.GetComponent<UITexture>();
        // Depth -3, zero alpha and a disabled collider keep it invisible and without a collider
        // until DisplayVignette.
        mVignette.depth = -3;
        mVignette.alpha = 0;
        mVignette.collider.enabled = false;
    }

    /// <summary>
    /// Shows the vignette at half opacity and enables its collider; HideVignette reverses both.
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

    #region Display/Hide

    /// <summary>
    /// Index of the background currently shown, or -1 after HideContent, so the next DisplayContent
    /// always reselects a background.
    /// </summary>
    int cacheBackgroundIndex = -1;

    /// <summary>
    /// Activates the popup, swaps in the requested background and content, and returns the content
    /// transform. backgroundIndex must be a valid index into mCacheBackgroundList, and contentKey
    /// must name a prefab under UI/WidgetPopupContent.
    /// </summary>
    public Transform DisplayContent(int backgroundIndex, string contentKey)
    {
        gameObject.SetActive(true);
        // Passing the same index as last time leaves the current background untouched.
        if (cacheBackgroundIndex == backgroundIndex)
        {
	}
	else
	{
        cacheBackgroundIndex = backgroundIndex;
        if (mBackground != null)
        {
            // Only a different background is hidden and replaced; reselecting the same object
            // leaves it active.
            if (mBackground != mCacheBackgroundList[backgroundIndex])
            {
                mBackground.gameObject.SetActive(false);
                mBackground = mCacheBackgroundList[backgroundIndex];
            }
        }
        else
        {
            mBackground = mCacheBackgroundList[backgroundIndex];
        }

        mBackground.gameObject.SetActive(true);
	}
        if (mContent != null)
        {
            // GetContentTransform returns the cached transform for a known key, so calling it
            // twice yields the same object.
            if (mContent != GetContentTransform(contentKey))
            {
                mContent.gameObject.SetActive(false);
                mContent = GetContentTransform(contentKey);
            }
        }
        else
        {
            mContent = GetContentTransform(contentKey);
        }

        // The content component gets a back-reference to this popup, and its Reset hook runs after
        // the object is active.
        contentPopupComponent.widgetPopup = this;
        mContent.gameObject.SetActive(true);
        contentPopupComponent.Reset();
	return mContent;
    }

    /// <summary>
    /// Deactivates the popup and its current background and content, and clears both references;
    /// OnHide runs before the content is deactivated.
    /// </summary>
    public void HideContent()
    {
        gameObject.SetActive(false);
        if (mBackground != null)
        {
            mBackground.gameObject.SetActive(false);
            mBackground = null;
	    cacheBackgroundIndex = -1;
        }

        if (mContent != null)
        {
		contentPopupComponent.OnHide();
            mContent.gameObject.SetActive(false);
            mContent = null;
        }
    }

    /// <summary>
    /// Slides the popup out and, once the tween ends in HIDE, hides the content and vignette. The
    /// callback can be assigned after DoTransition because VerticalMove reaches HIDE only when its
    /// easing finishes.
    /// </summary>
    public void Hide()
    {
        DoTransition(TransitionState.OUT, TransitionType.VerticalMove);
        finishTransition = delegate(TransitionState transitionState)
        {
            HideContent();
            HideVignette();
        };
    }

    #endregion

    /// <summary>
    /// Signature of finishTransition; receives the state just reached, SHOW or HIDE.
    /// </summary>
    public delegate void CallBackDelegate(TransitionState transitionState);

    #region Animation Transition

    /// <summary>
    /// Starts as HIDE, so the first IN with a sliding or scaling type animates from the hidden
    /// pose.
    /// </summary>
    protected TransitionState mTransitionState = TransitionState.HIDE;
    protected Vector3 showPos = Vector3.zero;
    /// <summary>
    /// Local offset of main while hidden: 1000 units above its shown origin.
    /// </summary>
    protected Vector3 hidePos = Vector3.up * 1000f;
    protected float tweenDuration = 0.5f;

    #endregion

    #region Register_Startup()

    /// <summary>
    /// Registers this popup in the shared object registry under its UIWidget depth, the channel
    /// that BonUI_WidgetPopupContent.Show and Hide look up; without a UIWidget it stays
    /// unregistered.
    /// </summary>
    private void RegisterToGlobalDictionary()
    {
        var tmpUIWidget = gameObject.GetComponent<UIWidget>();
        if (tmpUIWidget == null)
        {
            return;
        }

        //Add to global dictionary
        BonMonoSinglaton<ObjectRegisteringManager>.instance.GetObjectDict<BonUI_WidgetPopup>()
            .Add(tmpUIWidget.depth, this);
    }

    #endregion

    /// <summary>
    /// Builds the backgrounds, preloaded content and vignette, then registers the popup; virtual so
    /// subclasses can extend the setup.
    /// </summary>
    protected virtual void Initialize()
    {
        InitCacheBackgoundList();
        PreloadContent();
        InitVignette();
        RegisterToGlobalDictionary();
    }

    /// <summary>
    /// Runs setup while the object is still active, then hides the popup until DisplayContent
    /// reactivates it.
    /// </summary>
    void Awake()
    {
        Initialize();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Displays content and slides it in. The printing callback is assigned after DoTransition, so
    /// if the popup was already shown, the SHOW fired inside that call still goes to the previous
    /// callback.
    /// </summary>
    public void Show(int backgroundIndex, string contentKey)
    {
        DisplayContent(backgroundIndex, contentKey);
        DoTransition(TransitionState.IN, TransitionType.VerticalMove);
        finishTransition = delegate(TransitionState transitionState) { print(transitionState); };
    }

    /// <summary>
    /// Shortcut that shows background 0 with the Clock content.
    /// </summary>
    public void Show0()
    {
        DisplayContent(0, "Clock");
        DoTransition(TransitionState.IN, TransitionType.VerticalMove);
        finishTransition = delegate(TransitionState transitionState) { print(transitionState); };
    }

    /// <summary>
    /// Shortcut that shows background 2 with the Result popup content, plus the vignette.
    /// </summary>
    public void Show1()
    {
        DisplayContent(2, "Result popup");
        DisplayVignette();
        DoTransition(TransitionState.IN, TransitionType.VerticalMove);
        finishTransition = delegate(TransitionState transitionState) { print(transitionState); };
    }
}
