// Stand-in for the NGUI library's UITexture (texture widget); see README.
using UnityEngine;

/// <summary>Shows mainTexture (inherited) through material; uvRect picks the part of the texture shown.</summary>
public class UITexture : UIWidget
{
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public Rect uvRect { get { return mRect; } set { mRect = value; } }
}
