/*
 * Holds inspector references to one stage node's button, label, stage and aura sprites, and star
 * nodes, with no behaviour of its own.
 */
using UnityEngine;

public class PlaceStageRefHolder : MonoBehaviour {

	public NGUI_Button stageButton;
	public UILabel _label;
	public NGUI_Node stageList;
	public UI2DSprite stageSprite;
	public NGUI_Node auraList;
	public UI2DSprite auraSprite;
	
	public NGUI_Node[] starsNode;
	public Transform[] starsTransform;
	
}
