/*
 * Fades the alpha of an NGUI_Node. Easing stores the range, snaps the alpha to its start value and
 * calls DoEasing, and ApplyEasing maps a ratio linearly between the two alphas.
 */
using UnityEngine;

/// <summary>
/// Eases the NGUI alpha of the NGUI_Node on the same object.
/// </summary>
public class AlphaNGEasing : ParentEasing
{
	private float beginAlpha;
	private float endAlpha;
	private NGUI_Node mNode;

	public NGUI_Node node
	{
		get
		{
			// The node is found or added on first use and then cached.
			if (mNode == null) mNode = mTran.GetOrAddComponent<NGUI_Node>();
			return mNode;
		}
	}

	public void Easing(float _beginAlpha, float _endAlpha, float _duration, EasingType _easingType = EasingType.LinearTween)
	{
		beginAlpha = _beginAlpha;
		endAlpha = _endAlpha;
		duration = _duration;
		easingType = _easingType;
		node.Alpha = beginAlpha;
		DoEasing();
	}

	protected override void ApplyEasing(float ratio)
	{
		node.Alpha = beginAlpha + (endAlpha - beginAlpha) * ratio;
	}
}
