/*
 * Lets a warrior item be dragged: its node sprite and labels are hidden at rest, shown at 0.85
 * alpha and 1.5× scale while it is dragged, and hidden again on release.
 */
using UnityEngine;

public class DragableWarriorUI : JalratraUI_DragableItem {
	public UILabel levelLabel;
	public UILabel elementLabel;

	[HideInInspector]
	public NGUI_Node node;

	public Transform nodeChild;

	public Vector3 slotPos = Vector3.zero;

	protected override void Initialize()
	{
		base.Initialize ();
		node = nodeChild.transform.GetComponent<NGUI_Node> ();
		node.Alpha = 0;
		levelLabel.enabled = false;
		elementLabel.enabled = false;
	}

	protected override void OnDragDropStart()
	{
		base.OnDragDropStart();
		node.Alpha = 0.85f;
		levelLabel.enabled = true;
		elementLabel.enabled = true;
		transform.localScale = Vector3.one * 1.5f; 

	}


	protected override void OnDragDropRelease(GameObject surface)
	{
		base.OnDragDropRelease(surface);
		node.Alpha = 0;
		levelLabel.enabled = false;
		elementLabel.enabled = false;
	}
}
