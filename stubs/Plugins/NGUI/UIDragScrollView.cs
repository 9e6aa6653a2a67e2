// Stand-in for the NGUI library's UIDragScrollView (lets an item drag its scroll view); see README.
using UnityEngine;

/// <summary>Passes OnPress/OnDrag messages it receives on to scrollView (found in the parents if unset).</summary>
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	UIScrollView view
	{
		get
		{
			if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(transform);
			return scrollView;
		}
	}

	protected void OnPress(bool pressed)
	{
		if (enabled && view != null) view.Press(pressed);
	}

	protected void OnDrag(Vector2 delta)
	{
		if (enabled && view != null) view.Drag(delta);
	}
}
