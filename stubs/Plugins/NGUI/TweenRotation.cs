// Stand-in for the NGUI library's TweenRotation (turns a transform); see README.
using UnityEngine;

/// <summary>Sets its transform's localEulerAngles from..to (angles in degrees, interpolated per axis).</summary>
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localEulerAngles = Vector3.Lerp(from, to, factor);
	}
}
