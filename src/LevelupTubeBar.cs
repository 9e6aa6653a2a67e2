/*
 * Animates a level-up bar from a start percent to a target percent, first running any requested
 * full passes up to 100. AnimatePercent stores the animation state and installs
 * UpdateAnimatePercent as the update delegate. Each segment eases over duration, then either ends
 * the animation or starts the next pass from zero. SetBarPercent sizes the bar and plays a sound.
 * That sound's pitch rises with countTime, which Update accumulates, relative to sumTime.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class LevelupTubeBar : MonoWithUpdateDelegate<LevelupTubeBar> 
{
	private const float PARAM_TUBE_OF_TIME  = 0.99f;
	private const string PARAM_SOUND_TUBELEVEL_SFX = "SFX-Leveling Up Bar FX Anti Shock System 2";

	public Transform    midTran;
	public Transform    endTran;

	public float maxWidth   = 270;

	public float    midWidth;
	public float    percent;
	private float   value;
	private float   pixelOffset = 4;
	private float   duration    = 1f;

	private float   sumTime;
	private float   countTime;

	public delegate void CallBackDelegate();
	public CallBackDelegate finishAnimateDelegate;
	public CallBackDelegate finishLoopDelegate;

	private float targetPercent = 100;
	private int loopCount;
	private float timePos;
	private float beginPercent;
	private float range;

	void Awake () 
	{
		isIgnoreTimeScale = true;
		SetBarPercent (0);
	}

	public void AnimatePercent(float _beginPercent, float _targetPercent, int _loopCount=0, CallBackDelegate _finishAnimateDelegate=null, CallBackDelegate _finishLoopDelegate=null) 
	{
		loopCount = _loopCount;
		timePos = 0;
		beginPercent = _beginPercent;
		targetPercent = _targetPercent;
		finishAnimateDelegate = _finishAnimateDelegate;
		finishLoopDelegate = _finishLoopDelegate;

		updateDelegate = UpdateAnimatePercent;

		// With loopCount 2 and target 50, sumTime is 0.99*2 + 0.5 - 0.01 = 2.47.
		sumTime = PARAM_TUBE_OF_TIME * loopCount + targetPercent * 0.01f - 0.01f;
		countTime = 0;
	}

	protected override void Update() {
		base.Update ();
		countTime += Time.deltaTime;
	}

	void UpdateAnimatePercent()
	{
		// While passes remain, the segment runs to 100; only the last segment stops at
		// targetPercent.
		if (loopCount == 0) 
		{
			range = targetPercent - beginPercent;
		} 
		else 
		{
			range = 100 - beginPercent;
		}

		timePos += deltaTime;

		if(timePos >= duration)
		{
			timePos = 0;

			if(loopCount == 0)
			{
				SetBarPercent(targetPercent);
				updateDelegate = null;

				if(finishAnimateDelegate != null)
				{
					finishAnimateDelegate();
				}
			}
			else
			{
				// Every pass after the first starts from an empty bar.
				beginPercent = 0;
				loopCount --;

				try 
				{
					GameplaySoundController.instance.PlayLevelTubeSound(); 
				}
				catch (System.Exception ex)
				{
					// A failure while playing the tube sound is logged and swallowed, so
					// finishLoopDelegate still runs.
					CrittercismAndroid.LogHandledException(ex);
				}

				if (finishLoopDelegate != null) 
				{
					finishLoopDelegate ();
				}
			}
		}
		else
		{
			// The easing output goes from 0 to 1 over duration and is scaled by range from
			// beginPercent.
			SetBarPercent(beginPercent + range * EasingCalculator.Calculate(EasingType.EaseOutQuad, timePos, 0, 1, duration));
		}
	}

	public void SetBarPercent(float _percent)
	{
		percent = Mathf.Clamp(_percent, 0, 100);
		// With maxWidth 270 and percent 50, value is 135. The middle piece is scaled to
		// 135/midWidth on x, and the end piece sits 131 units right of the middle.
		value = percent / 100 * maxWidth;

		float pos = value - pixelOffset;
		midTran.localScale = Vector3.right / midWidth * value + Vector3.up + Vector3.forward;
		endTran.localPosition = (midTran.localPosition + (Vector3.right * pos));

		// The pitch works out to 1 + countTime/sumTime, clamped to ±3. With countTime 1.235 and
		// sumTime 2.47 it is 1.5.
		MasterAudio.PlaySound(PARAM_SOUND_TUBELEVEL_SFX, 1, Mathf.Clamp(1 + countTime * 100 / sumTime * 0.01f, -3, 3));
	}

}
