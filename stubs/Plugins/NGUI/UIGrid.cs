// Stand-in for the NGUI library's UIGrid (lays its children out in cells); see README.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reposition places the active direct children in sibling order in one row of cells, cellWidth apart,
/// starting at local (0,0).
/// Being enabled, or repositionNow, lays the children out on the next Update.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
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
			if (t.gameObject.activeSelf) list.Add(t);
		}

		for (int i = 0; i < list.Count; i++)
		{
			Vector3 pos = list[i].localPosition;
			list[i].localPosition = new Vector3(cellWidth * i, 0f, pos.z);
		}
	}
}
