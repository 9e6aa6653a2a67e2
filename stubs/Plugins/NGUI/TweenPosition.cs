// Stand-in for the NGUI library's TweenPosition (moves a transform); see README.
using UnityEngine;

/// <summary>Sets its transform's localPosition from..to.</summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}
