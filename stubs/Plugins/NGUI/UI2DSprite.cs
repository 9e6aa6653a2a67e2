// Stand-in for the NGUI library's UI2DSprite (widget showing a Unity Sprite); see README.
using UnityEngine;

public class UI2DSprite : UIWidget
{
	[SerializeField] Sprite mSprite;

	public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }
}
