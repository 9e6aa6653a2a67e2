// Stand-in for the NGUI library's UIPanel (groups widgets, orders and clips them); see README.
using UnityEngine;

/// <summary>
/// Panel values only: alpha (multiplies its widgets' alpha in the library), depth (draw order of panels),
/// the clip rectangle baseClipRegion (x, y = centre, z, w = size) and its scroll offset clipOffset.
/// </summary>
public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	[SerializeField] Vector2 mClipOffset;
	[SerializeField] Vector4 mClipRange;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
}
