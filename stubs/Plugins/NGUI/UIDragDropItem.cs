// Stand-in for the NGUI library's UIDragDropItem (base of drag-and-drop items); see README.
using UnityEngine;

/// <summary>
/// Driven by the input messages the object receives: OnDragStart (or the first OnDrag) starts the drag
/// (OnDragDropStart), each OnDrag(delta) moves it (OnDragDropMove), and OnDragEnd or OnPress(false)
/// drops it: OnDragDropRelease(surface) then OnDragDropEnd. Deltas are in the item's local units.
/// The drop surface is found plainly: the first collider overlapping the item's world position
/// (Physics.OverlapSphere with a tiny radius) that is not on the item itself or its children; null if none.
/// While dragged, a UIDragScrollView on the item is switched off so the list under it does not scroll.
/// </summary>
public class UIDragDropItem : MonoBehaviour
{
	const float SurfaceRadius = 0.01f;

	bool mDragging;
	UIDragScrollView mDragScrollView;

	protected virtual void OnPress(bool isPressed)
	{
		if (!isPressed && mDragging) Release();
	}

	protected virtual void OnDragStart()
	{
		if (!mDragging) StartDragging();
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		if (!enabled) return;
		if (!mDragging) StartDragging();
		OnDragDropMove(delta);
	}

	protected virtual void OnDragEnd()
	{
		if (mDragging) Release();
	}

	public virtual void StartDragging()
	{
		if (!enabled || mDragging) return;
		mDragging = true;
		OnDragDropStart();
	}

	void Release()
	{
		mDragging = false;
		OnDragDropRelease(FindSurface());
	}

	GameObject FindSurface()
	{
		Collider[] hits = Physics.OverlapSphere(transform.position, SurfaceRadius);
		if (hits == null) return null;
		for (int i = 0; i < hits.Length; i++)
		{
			Collider c = hits[i];
			if (c == null || IsMine(c.transform)) continue;
			return c.gameObject;
		}
		return null;
	}

	bool IsMine(Transform t)
	{
		for (; t != null; t = t.parent)
			if (t == transform) return true;
		return false;
	}

	protected virtual void OnDragDropStart()
	{
		mDragScrollView = GetComponent<UIDragScrollView>();
		if (mDragScrollView != null) mDragScrollView.enabled = false;
	}

	protected virtual void OnDragDropMove(Vector2 delta)
	{
		transform.localPosition = transform.localPosition + new Vector3(delta.x, delta.y, 0f);
	}

	protected virtual void OnDragDropRelease(GameObject surface)
	{
		if (mDragScrollView != null) mDragScrollView.enabled = true;
		OnDragDropEnd();
	}

	protected virtual void OnDragDropEnd()
	{
	}
}
