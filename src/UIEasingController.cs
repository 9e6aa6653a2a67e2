/*
 * Eases a target transform between configured hide and show poses. Setting isShow stops current
 * tweens and starts a position, rotation or scale tween only for each property whose hide and show
 * values differ, tracking each one in currentEasingList. When the last tracked tween finishes,
 * finishEasingDelegate is called with the current isShow. ForceToHideImmediately and
 * ForceShowImmediately snap the same properties without tweening or calling back. Awake snaps to
 * the hide pose, then eases toward isShowAtAwake.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIEasingController : MonoBehaviour
{
    public bool isShowAtAwake;

    /// <summary>
    /// Transform that moves; Awake sets it to this object's transform when it is left empty.
    /// </summary>
    public Transform main;
    private PositionEasing mMoveAction;
    private RotationEasingAdvance mRotateAction;
    private ScaleEasing mScaleAction;
    /// <summary>
    /// Called with isShow once every tween started by the last isShow assignment has finished.
    /// </summary>
    public CallBackDelegate finishEasingDelegate;

    private bool mIsShow;
    private bool mIsAnimating;
    public float easingDuration = 0.5f;
    public EasingType showEasingType = EasingType.EaseOutQuad;
    public EasingType hideEasingType = EasingType.EaseInQuad;
    /// <summary>
    /// Tweens still running; an empty list means nothing is animating.
    /// </summary>
    List<ParentEasing> currentEasingList = new List<ParentEasing>();

    public Vector3 hidePos = Vector3.zero;

    public Vector3 showPos = Vector3.zero;

    public Vector3 hideEuler = Vector3.zero;

    public Vector3 showEuler = Vector3.zero;

    public Vector3 hideScale = Vector3.one;

    public Vector3 showScale = Vector3.one;
    /// <summary>
    /// Finds or adds the tween component on main, or on this transform when main is unset, and sets
    /// isIgnoreTimeScale on every access; the rotation and scale getters below follow the same
    /// pattern.
    /// </summary>
    public PositionEasing moveAction
    {
        get
        {
            if (mMoveAction == null)
            {
                mMoveAction = (main == null ? transform : main).GetOrAddComponent<PositionEasing>();
            }

            mMoveAction.isIgnoreTimeScale = true;
            return mMoveAction;
        }
    }

    public RotationEasingAdvance rotateAction
    {
        get
        {
            if (mRotateAction == null)
            {
                mRotateAction = (main == null ? transform : main).GetOrAddComponent<RotationEasingAdvance>();
            }

            mRotateAction.isIgnoreTimeScale = true;
            return mRotateAction;
        }
    }

    public ScaleEasing scaleAction
    {
        get
        {
            if (mScaleAction == null)
            {
                mScaleAction = (main == null ? transform : main).GetOrAddComponent<ScaleEasing>();
            }

            mScaleAction.isIgnoreTimeScale = true;
            return mScaleAction;
        }
    }

    /// <summary>
    /// Tracks a started tween and overwrites its finishEasingDelegate, so its completion removes it
    /// from the list.
    /// </summary>
    void AddActionToList(ParentEasing actionToAdd)
    {
        currentEasingList.Add(actionToAdd);
        mIsAnimating = true;
        actionToAdd.finishEasingDelegate = delegate
        {
            RemoveActionFromList(actionToAdd);

        };
    }

    /// <summary>
    /// Removes a finished tween; when it was the last one, calls finishEasingDelegate and returns
    /// true. Example: with position and scale both tweening, the first to finish leaves one entry
    /// and returns false, and the second empties the list and fires the callback.
    /// </summary>
    bool RemoveActionFromList(ParentEasing actionToRemove)
    {
        currentEasingList.Remove(actionToRemove);
        mIsAnimating = (currentEasingList.Count == 0) ? false : true;
        if (mIsAnimating == false && finishEasingDelegate != null)
        {
            finishEasingDelegate(isShow);
        }
        return !mIsAnimating;
    }

    /// <summary>
    /// Stops and forgets every tracked tween without calling finishEasingDelegate.
    /// </summary>
    public void StopAllActions()
    {
        for (int i = 0; i < currentEasingList.Count; i++)
        {
            currentEasingList[i].StopEasing();
        }
        currentEasingList.Clear();
        mIsAnimating = false;
    }

    /// <summary>
    /// Only properties whose hide and show values differ are written, which is the same set that
    /// isShow animates.
    /// </summary>
    public void ForceToHideImmediately()
    {
        StopAllActions();
        if (hidePos != showPos)
        {
            main.localPosition = hidePos;
        }
        if (hideEuler != showEuler)
        {
            main.localEulerAngles = hideEuler;
        }
        if (hideScale != showScale)
        {
            main.localScale = hideScale;
        }
        mIsShow = false;
    }


    public void ForceShowImmediately()
    {
        StopAllActions();
        if (hidePos != showPos)
        {
            main.localPosition = showPos;
        }
        if (hideEuler != showEuler)
        {
            main.localEulerAngles = showEuler;
        }
        if (hideScale != showScale)
        {
            main.localScale = showScale;
        }

        mIsShow = true;
    }

    public bool isShow
    {
        get { return mIsShow; }

        // Each assignment restarts the animation toward the target pose from wherever main
        // currently is. When no property differs between the poses, no tween starts and
        // finishEasingDelegate is not called.
        set
        {
            mIsShow = value;
            StopAllActions();
            if (mIsShow)
            {
                if (hidePos != showPos)
                {
                    moveAction.Easing(showPos, easingDuration, showEasingType);
                    AddActionToList(moveAction);
                }

                if (hideEuler != showEuler)
                {
                    rotateAction.Easing(showEuler, easingDuration, showEasingType);
                    AddActionToList(rotateAction);
                }

                if (hideScale != showScale)
                {
                    scaleAction.Easing(showScale, easingDuration, showEasingType);
                    AddActionToList(scaleAction);
                }
            }
            else
            {
                if (hidePos != showPos)
                {
                    moveAction.Easing(hidePos, easingDuration, hideEasingType);
                    AddActionToList(moveAction);
                }

                if (hideEuler != showEuler)
                {
                    rotateAction.Easing(hideEuler, easingDuration, hideEasingType);
                    AddActionToList(rotateAction);
                }

                if (hideScale != showScale)
                {
                    scaleAction.Easing(hideScale, easingDuration, hideEasingType);
                    AddActionToList(scaleAction);
                }
            }
        }
    }

    public bool isAnimating { get { return mIsAnimating; } }

    void Awake()
    {
        if (main == null)
        {
            main = transform;
        }
        // Snapping to hide first means a true isShowAtAwake animates in from the hide pose.
        ForceToHideImmediately();
        isShow = isShowAtAwake;

    }

    public delegate void CallBackDelegate(bool _isShow);
}
