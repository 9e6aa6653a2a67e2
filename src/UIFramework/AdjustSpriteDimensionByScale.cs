using UnityEngine;

/// <summary>
/// Bakes a scale into NGUI widget sizes instead of leaving it on localScale, so sprites stay
/// crisp at their drawn size.
/// </summary>
public class AdjustSpriteDimensionByScale : ExecuteInEditModeBase
{
	/// <summary>
	/// Moves this object's (uniform) localScale into its widget sizes and resets the scale to 1.
	/// </summary>
	public override void Execute()
	{
		float scale = transform.localScale.x;
		if (scale == 1f) return;
		transform.localScale = Vector3.one;
		ReScale(transform, scale);
	}

	/// <summary>
	/// Multiplies the width and height of every widget under tran, and the offsets of its
	/// children, by scale.
	/// </summary>
	public static void ReScale(Transform tran, float scale)
	{
		UIWidget[] widgets = tran.GetComponentsInChildren<UIWidget>(true);
		for (int i = 0; i < widgets.Length; i++)
		{
			widgets[i].width = Mathf.RoundToInt(widgets[i].width * scale);
			widgets[i].height = Mathf.RoundToInt(widgets[i].height * scale);
		}
		Transform[] children = tran.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < children.Length; i++)
		{
			if (children[i] != tran)
			{
				children[i].localPosition = children[i].localPosition * scale;
			}
		}
	}
}
