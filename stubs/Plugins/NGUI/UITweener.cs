// Stand-in for the NGUI library's UITweener (base of TweenAlpha/Position/Rotation/Scale); see README.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a factor from 0 to 1 over <see cref="duration"/> seconds (after <see cref="delay"/>) while the
/// component is enabled, and applies from..to at that factor (Sample). Time is the engine's clock:
/// Time.unscaledDeltaTime when <see cref="ignoreTimeScale"/> (the library's default), else Time.deltaTime.
/// At the end it stops, disables itself and runs <see cref="onFinished"/>. Playing in reverse runs the
/// factor from 1 to 0.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDirection = 1f;
	bool mStarted;
	float mDelayLeft;

	internal static float DeltaTime(bool ignoreTimeScale)
	{
		return ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
	}

	protected void Update()
	{
		float dt = DeltaTime(ignoreTimeScale);
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= dt;
			if (mDelayLeft > 0f) return;
			dt = -mDelayLeft;
			mDelayLeft = 0f;
		}

		mFactor += (duration > 0f ? dt / duration : 1f) * mDirection;

		if (mFactor >= 1f || mFactor <= 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else
		{
			Sample(mFactor);
		}
	}

	void Sample(float factor)
	{
		OnUpdate(factor);
	}

	/// <summary>Applies the factor to the target.</summary>
	protected abstract void OnUpdate(float factor);

	public void Play(bool forward = true)
	{
		mDirection = forward ? 1f : -1f;
		if (!enabled)
		{
			enabled = true;
			mStarted = false;
		}
	}

	public void PlayForward()
	{
		Play(true);
	}

	/// <summary>Back to the start of the current direction (0 forward, 1 reverse), applied at once.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor);
	}

	/// <summary>Replaces the finish callbacks with this one.</summary>
	public void SetOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Set(onFinished, del);
	}

	/// <summary>Gets or adds a T on go, and plays it forward once from the start over duration seconds.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.enabled = true;
		return comp;
	}

	/// <summary>For Begin helpers with duration 0: jump to the end and finish now.</summary>
	protected void FinishAtOnce()
	{
		mFactor = 1f;
		Sample(1f);
		enabled = false;
		EventDelegate.Execute(onFinished);
	}
}
