/// <summary>
/// One timer of TimerAlarm: calls its callback once after the duration, or every interval when
/// scheduled, until StopTimer.
/// </summary>
public class TimerObj
{
	public delegate void FinishTimerDelegate();

	public bool isIgnoreTimeScale;

	private readonly float mDuration;
	private readonly bool mIsRepeat;
	private FinishTimerDelegate mCallback;
	private float mElapsed;
	private bool mIsStopped;

	internal TimerObj(float duration, FinishTimerDelegate callback, bool isRepeat, bool ignoreTimeScale)
	{
		mDuration = duration;
		mCallback = callback;
		mIsRepeat = isRepeat;
		isIgnoreTimeScale = ignoreTimeScale;
	}

	internal bool isStopped
	{
		get { return mIsStopped; }
	}

	/// <summary>Stops the timer; safe to call on a finished or stopped timer.</summary>
	public void StopTimer()
	{
		mIsStopped = true;
		mCallback = null;
	}

	/// <summary>Advances the timer by one frame and fires the callback when due.</summary>
	internal void Tick(float scaledDeltaTime, float unscaledDeltaTime)
	{
		if (mIsStopped)
		{
			return;
		}
		mElapsed += isIgnoreTimeScale ? unscaledDeltaTime : scaledDeltaTime;
		if (mElapsed < mDuration)
		{
			return;
		}
		FinishTimerDelegate callback = mCallback;
		if (mIsRepeat)
		{
			mElapsed = mDuration > 0f ? mElapsed - mDuration : 0f;
		}
		else
		{
			StopTimer();
		}
		if (callback != null)
		{
			callback();
		}
	}
}
