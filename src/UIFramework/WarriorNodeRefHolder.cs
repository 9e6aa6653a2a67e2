using UnityEngine;

/// <summary>
/// References to the parts of a warrior node prefab, wired in the inspector.
/// </summary>
public class WarriorNodeRefHolder : MonoBehaviour
{
	public UILabel levelLab;
	public UILabel elementLabel;
	public Transform StatParent;
	public NGUI_Node element;
	public UISprite Selected;
	public UISprite borders;
	public UISprite favoriteIcon;
	public UISprite redBorder;
}
