/*
 * Rotates a transform toward target Euler angles. Easing records the start angles and a per-axis
 * difference folded into the range -180 to 180, and ApplyEasing adds the difference, scaled by the
 * ratio, to the start.
 */
using UnityEngine;

/// <summary>
/// Eases transform.localEulerAngles along the curve, each axis taking the shorter way round.
/// </summary>
public class RotationEasingAdvance : ParentEasing
{
	private Vector3 beginEulerAngle;
	private Vector3 diffAngle;

	public void Easing(Vector3 _endEulerAngle, float _duration, EasingType _easingType)
	{
		beginEulerAngle = mTran.localEulerAngles;
		diffAngle = new Vector3(ShortestDelta(_endEulerAngle.x - beginEulerAngle.x),
		                        ShortestDelta(_endEulerAngle.y - beginEulerAngle.y),
		                        ShortestDelta(_endEulerAngle.z - beginEulerAngle.z));
		duration = _duration;
		easingType = _easingType;
		DoEasing();
	}

	protected override void ApplyEasing(float ratio)
	{
		mTran.localEulerAngles = beginEulerAngle + diffAngle * ratio;
	}

	private static float ShortestDelta(float delta)
	{
		// For example, a start of 350 and an end of 10 give -340, which the remainder keeps
		// negative. Adding 360 turns it into 20, a 20-degree turn instead of 340, while exactly
		// ±180 is left as it is.
		delta %= 360f;
		if (delta > 180f) delta -= 360f;
		else if (delta < -180f) delta += 360f;
		return delta;
	}
}
