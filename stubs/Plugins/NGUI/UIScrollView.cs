// Stand-in for the NGUI library's UIScrollView (drags a clipped panel's contents); see README.
using UnityEngine;

/// <summary>
/// Scrolling moves the view's transform and shifts its UIPanel's clipOffset the other way, so the
/// clipped window stays put while the contents move. Drags (from UIDragScrollView) move it only while
/// pressed, along <see cref="movement"/>. There is no momentum or spring-back here.
/// </summary>
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }

	public Movement movement = Movement.Unrestricted;

	UIPanel mPanel;
	bool mPressed;
	bool mHasStart;
	Vector3 mStartPos;
	Vector2 mStartClip;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	protected void Awake()
	{
		RememberStart();
	}

	void RememberStart()
	{
		if (mHasStart) return;
		mHasStart = true;
		mStartPos = transform.localPosition;
		if (panel != null) mStartClip = panel.clipOffset;
	}

	public void MoveRelative(Vector3 relative)
	{
		RememberStart();
		transform.localPosition = transform.localPosition + relative;
		if (panel != null)
		{
			Vector2 co = panel.clipOffset;
			panel.clipOffset = new Vector2(co.x - relative.x, co.y - relative.y);
		}
	}

	/// <summary>Back to where the view was when it woke up (the start of its contents).</summary>
	public void ResetPosition()
	{
		RememberStart();
		transform.localPosition = mStartPos;
		if (panel != null) panel.clipOffset = mStartClip;
	}

	/// <summary>Stops a spring-back; this stand-in never springs, so there is nothing to stop.</summary>
	public void DisableSpring()
	{
	}

	/// <summary>Starts (true) or ends (false) a drag; drags between are applied.</summary>
	public void Press(bool pressed)
	{
		mPressed = pressed;
	}

	internal void Drag(Vector2 delta)
	{
		if (!mPressed) return;
		if (movement == Movement.Horizontal) delta.y = 0f;
		else if (movement == Movement.Vertical) delta.x = 0f;
		MoveRelative(new Vector3(delta.x, delta.y, 0f));
	}
}
