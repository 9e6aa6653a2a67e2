// Stand-in for the NGUI library's UIButtonScale (scales a button on hover/press); see README.
using UnityEngine;

/// <summary>
/// On OnPress(true) tweens tweenTarget to its first scale times pressed; on release back to it
/// (times hover while hovered); OnHover likewise. Each tween takes duration seconds (TweenScale).
/// </summary>
public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;

	bool mStarted;
	bool mHovered;
	Vector3 mScale;

	void Init()
	{
		if (mStarted) return;
		mStarted = true;
		if (tweenTarget == null) tweenTarget = transform;
		mScale = tweenTarget.localScale;
	}

	static Vector3 Times(Vector3 a, Vector3 b)
	{
		return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
	}

	void ScaleTo(Vector3 factor)
	{
		TweenScale.Begin(tweenTarget.gameObject, duration, Times(mScale, factor));
	}

	protected void OnPress(bool isPressed)
	{
		if (!enabled) return;
		Init();
		ScaleTo(isPressed ? pressed : (mHovered ? hover : Vector3.one));
	}

	protected void OnHover(bool isOver)
	{
		if (!enabled) return;
		Init();
		mHovered = isOver;
		ScaleTo(isOver ? hover : Vector3.one);
	}
}
