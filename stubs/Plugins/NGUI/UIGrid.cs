// Stand-in for the NGUI library's UIGrid (lays its children out in cells); see README.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reposition places the direct children in cells of cellWidth x cellHeight starting at local (0,0):
/// Horizontal fills rows left to right (x = +cellWidth per cell) and starts a new row (y = -cellHeight)
/// after maxPerLine cells (0 = one line); Vertical fills columns downwards the same way. Inactive
/// children are skipped when hideInactive; Alphabetic sorts by name first, otherwise sibling order.
/// Being enabled, or repositionNow, lays the children out on the next Update.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public bool repositionNow;

	protected void OnEnable()
	{
		repositionNow = true;
	}

	protected void Update()
	{
		if (repositionNow) Reposition();
	}

	public void Reposition()
	{
		repositionNow = false;
		Transform me = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < me.childCount; i++)
		{
			Transform t = me.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		if (sorting == Sorting.Alphabetic)
			list.Sort(delegate (Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); });

		for (int i = 0; i < list.Count; i++)
		{
			int along = maxPerLine > 0 ? i % maxPerLine : i;
			int across = maxPerLine > 0 ? i / maxPerLine : 0;
			Vector3 pos = list[i].localPosition;
			if (arrangement == Arrangement.Horizontal)
				list[i].localPosition = new Vector3(cellWidth * along, 0f - cellHeight * across, pos.z);
			else
				list[i].localPosition = new Vector3(cellWidth * across, 0f - cellHeight * along, pos.z);
		}
	}
}
