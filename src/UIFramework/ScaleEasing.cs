/*
 * Eases a transform's local scale. The three-argument Easing starts from the current scale and
 * uses a linear curve by default, while the four-argument form first sets the start scale and then
 * calls it. ApplyEasing interpolates each component linearly by the ratio.
 */
using UnityEngine;

/// <summary>
/// Eases transform.localScale.
/// </summary>
public class ScaleEasing : ParentEasing
{
	private Vector3 beginScale;
	private Vector3 endScale;

	public void Easing(Vector3 _beginScale, Vector3 _endScale, float _duration, EasingType _easingType)
	{
		mTran.localScale = _beginScale;
		Easing(_endScale, _duration, _easingType);
	}

	public void Easing(Vector3 _endScale, float _duration, EasingType _easingType = EasingType.LinearTween)
	{
		beginScale = mTran.localScale;
		endScale = _endScale;
		duration = _duration;
		easingType = _easingType;
		DoEasing();
	}

	protected override void ApplyEasing(float ratio)
	{
		mTran.localScale = beginScale + (endScale - beginScale) * ratio;
	}
}
