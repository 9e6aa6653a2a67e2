/*
 * Moves a transform's local position. The three-argument Easing starts from the current position,
 * while the four-argument form first snaps to a given start and then calls it. ApplyEasing
 * interpolates linearly by the ratio it receives.
 */
using UnityEngine;

/// <summary>
/// Eases transform.localPosition.
/// </summary>
public class PositionEasing : ParentEasing
{
	private Vector3 beginPos;
	private Vector3 endPos;

	public void Easing(Vector3 _beginPos, Vector3 _endPos, float _duration, EasingType _easingType)
	{
		mTran.localPosition = _beginPos;
		Easing(_endPos, _duration, _easingType);
	}

	public void Easing(Vector3 _endPos, float _duration, EasingType _easingType)
	{
		beginPos = mTran.localPosition;
		endPos = _endPos;
		duration = _duration;
		easingType = _easingType;
		DoEasing();
	}

	protected override void ApplyEasing(float ratio)
	{
		mTran.localPosition = beginPos + (endPos - beginPos) * ratio;
	}
}
