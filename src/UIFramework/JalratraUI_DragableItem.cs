using UnityEngine;

/// <summary>
/// Drag-and-drop item on NGUI's UIDragDropItem that reports its drag and click events through
/// delegates (DragAndDropUIController assigns them and decides where a drop lands). SnapBack returns
/// it to where the last drag began.
/// </summary>
public class JalratraUI_DragableItem : UIDragDropItem
{
	public delegate void DragableItemDelegate();

	public delegate void DragMoveDelegate(Vector3 delta);

	public DragableItemDelegate onDragStartDelegate;

	public DragableItemDelegate onDragEndDelegate;

	public DragableItemDelegate onClickDelegate;

	public DragMoveDelegate onDragMoveDelegate;

	private bool hasHome;

	private Vector3 homePosition;

	private Vector3 homeScale;

	/// <summary>
	/// Runs in Awake; subclasses set up their parts here.
	/// </summary>
	protected virtual void Initialize()
	{
	}

	/// <summary>
	/// An item that was never dragged is already home and stays as it is.
	/// </summary>
	public void SnapBack()
	{
		if (!hasHome) return;
		transform.localPosition = homePosition;
		transform.localScale = homeScale;
	}

	protected override void OnDragDropStart()
	{
		hasHome = true;
		homePosition = transform.localPosition;
		homeScale = transform.localScale;
		base.OnDragDropStart();
		if (onDragStartDelegate != null)
		{
			onDragStartDelegate();
		}
	}

	protected override void OnDragDropMove(Vector2 delta)
	{
		base.OnDragDropMove(delta);
		if (onDragMoveDelegate != null)
		{
			onDragMoveDelegate(new Vector3(delta.x, delta.y, 0f));
		}
	}

	protected override void OnDragDropRelease(GameObject surface)
	{
		base.OnDragDropRelease(surface);
		if (onDragEndDelegate != null)
		{
			onDragEndDelegate();
		}
	}

	protected virtual void OnClick()
	{
		if (onClickDelegate != null)
		{
			onClickDelegate();
		}
	}

	private void Awake()
	{
		Initialize();
	}
}
