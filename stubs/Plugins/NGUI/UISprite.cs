// Stand-in for the NGUI library's UISprite (atlas sprite widget); see README.
using UnityEngine;

/// <summary>Shows the atlas sprite named <see cref="spriteName"/>; <see cref="fillAmount"/> is kept in 0..1.</summary>
public class UISprite : UIWidget
{
	[SerializeField] string mSpriteName;
	[SerializeField] float mFillAmount = 1f;

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
