// Stand-in for the NGUI library's TweenAlpha (fades a widget or panel); see README.
using UnityEngine;

/// <summary>Fades the UIRect (widget or panel) on its own object from..to.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIRect mRect;
	bool mLooked;

	UIRect target
	{
		get
		{
			if (!mLooked) { mRect = GetComponent<UIRect>(); mLooked = true; }
			return mRect;
		}
	}

	public float value
	{
		get { return target != null ? target.alpha : 1f; }
		set { if (target != null) target.alpha = value; }
	}

	protected override void OnUpdate(float factor)
	{
		value = from + (to - from) * factor;
	}

	/// <summary>Fades go from its current alpha to alpha over duration seconds.</summary>
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		if (duration <= 0f) comp.FinishAtOnce();
		return comp;
	}
}
