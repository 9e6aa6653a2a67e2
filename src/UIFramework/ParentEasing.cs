using UnityEngine;

/// <summary>
/// Base of the easing components. A subclass's Easing(...) stores its target and calls DoEasing;
/// every frame the eased ratio (0..1) is handed to ApplyEasing, and when the time is up
/// finishEasingDelegate fires. That is always on a later frame, never inside Easing, so callers
/// may assign the delegate after starting. StopEasing halts without firing it.
/// </summary>
public class ParentEasing : MonoWithUpdateDelegate<ParentEasing>
{
	public delegate void FinishEasingDelegate();

	public FinishEasingDelegate finishEasingDelegate;

	/// <summary>
	/// Clears finishEasingDelegate after it fired, unless the callback put a new one in place.
	/// </summary>
	public bool isClearDelegateAfterFinish = true;

	protected float duration;
	protected EasingType easingType = EasingType.LinearTween;

	private float mElapsed;
	private bool mIsEasing;
	private Transform mCachedTran;

	protected Transform mTran
	{
		get
		{
			if (mCachedTran == null) mCachedTran = transform;
			return mCachedTran;
		}
	}

	/// <summary>
	/// Restarts the clock. Assigning (not adding) the tick drops any per-frame update of an
	/// earlier Easing call, so repeated calls do not stack.
	/// </summary>
	protected void DoEasing()
	{
		mElapsed = 0f;
		mIsEasing = true;
		updateDelegate = EasingTick;
	}

	public void StopEasing()
	{
		mIsEasing = false;
		updateDelegate = null;
	}

	/// <summary>
	/// Jumps to the end value and finishes as if the time had run out.
	/// </summary>
	public void ForceEndEasing()
	{
		if (!mIsEasing) return;
		ApplyEasing(1f);
		FinishEasing();
	}

	protected virtual void ApplyEasing(float ratio)
	{
	}

	private void EasingTick()
	{
		mElapsed += deltaTime;
		if (mElapsed >= duration)
		{
			ApplyEasing(1f);
			FinishEasing();
		}
		else
		{
			ApplyEasing(EasingCalculator.Calculate(easingType, mElapsed, 0f, 1f, duration));
		}
	}

	private void FinishEasing()
	{
		StopEasing();
		FinishEasingDelegate finished = finishEasingDelegate;
		if (finished != null)
		{
			finished();
		}
		if (isClearDelegateAfterFinish && finishEasingDelegate == finished)
		{
			finishEasingDelegate = null;
		}
	}
}
