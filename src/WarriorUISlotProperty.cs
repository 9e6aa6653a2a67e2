/*
 * Creates one warrior node per slot locator and keeps per-slot references to its parts in parallel
 * arrays that all share the same slot index. The constructor picks the prefab path, and Initialize
 * then sizes every array to the locator count. For each locator it instantiates the prefab, caches
 * the node's parts through its WarriorNodeRefHolder, and resets the slot with SetSlot. SetSlot and
 * SetSlotWarriorAnimate later redraw one slot's portrait, labels, element icon, stars and borders
 * through the helper setters.
 */
using UnityEngine;
using System.Collections.Generic;

public class WarriorUISlotProperty
{
	private const string PARAM_ICON_ELEMENT_FIRE  = "ico_fire";
	private const string PARAM_ICON_ELEMENT_WATER  = "ico_water";
	private const string PARAM_ICON_ELEMENT_LIGHTING  = "ico_lightning";
	private const string PARAM_ICON_ELEMENT_STONE = "ico_stone";
	private const string PARAM_ICON_ELEMENT_SPECIAL = "ico_special";


	public enum SlotType
	{
		Normal,
		Overflow,
		Blank,
		Fusion,
		Plus
	}

	/// <summary>
	/// Only declared here; no method in this class reads or writes it.
	/// </summary>
	private List<CombatDataCenter.CompanionUnit> companionList;
	public WidgetTeamWarriorSlot[] locators;
	public NGUI_Button[] slotButtons;
	public NGUI_Node[] imageViews;
	public UILabel[] levelLabels;
	public UILabel[] elementLabels;
	public NGUI_Node[][] starNodes;
	public GameObject[] selectedSigns;
	public GameObject[] borders;
	public GameObject[] favorite;
	public NGUI_Node[] element;

	private string warriorNodePath = "UI/Misc/WarriorUINode";

	/// <summary>
	/// A positive prefabTypeIndex is appended to the path, so 2 loads "UI/Misc/WarriorUINode2". The
	/// path must be final before Initialize runs, because Initialize loads the prefab from it.
	/// </summary>
	public WarriorUISlotProperty(WidgetTeamWarriorSlot[] _locators, int prefabTypeIndex = 0)
	{
		if (prefabTypeIndex > 0) {
			warriorNodePath += prefabTypeIndex;
		}
		locators = _locators;
		Initialize();
	}

	/// <summary>
	/// Order matters: the image is first shown or hidden by useImage, then SetType hides it again
	/// when type is None. With useImage false, the level label gets an empty argument and no stars
	/// are shown.
	/// </summary>
	public void SetSlot(int index, SlotType slotType, bool useImage = false, int starLevel = 1, int subLevel = 1, WarriorType type = WarriorType.None, bool isSelected = false, bool isBorder = true, bool isFavorite = false)
	{
		imageViews[index].gameObject.SetActive(useImage);
		// Any type whose enum name contains "Soulforce" gets a blank level label instead of the
		// localized level text.
		if (type.ToString().Contains("Soulforce"))
		{
			levelLabels[index].text = string.Empty;
		}
		else
		{
			levelLabels[index].text = BonMonoSinglaton<Nut_StringLocalize>.instance.GetString("DisplayWarrior_PopUp_Level", (useImage == true) ? string.Format("{0}", subLevel) : string.Empty, false, levelLabels[index]);
		}
		elementLabels[index].text = (useImage == true) ? type.ToString() : string.Empty;
		SetType(index, type, starLevel);
		selectedSigns[index].SetActive(isSelected);
		// Fusion slots never show the border, whatever isBorder says.
		borders[index].SetActive(isBorder && !slotType.Equals(SlotType.Fusion));
		favorite[index].SetActive(isFavorite);

		element[index].gameObject.SetActive(useImage);
		SetElementIcon(index, type);
		SetStar(index, useImage == true ? starLevel : 0);
		SetRedBorder(index, slotType.Equals(SlotType.Overflow));
		locators[index].SetSlotType(slotType);
		//fusion special case
		if (slotType.Equals(SlotType.Fusion))
		{
			// Fusion slots shrink the portrait to 70x70 and move the stars and level label to fit.
			// Nothing resets these values if the slot later changes to another type.
			SetSize(index, 70, 70);
			SetStarY(index, -36.6f);
			SetLabelY(index, -25.5f);
		}
	}

	/// <summary>
	/// Unlike SetSlot, this always shows the element icon and the stars, and it leaves the labels,
	/// selection, border and favorite states unchanged.
	/// </summary>
	public void SetSlotWarriorAnimate(int index, SlotType slotType, int starLevel = 1, int subLevel = 1, WarriorType type = WarriorType.None)
	{
		elementLabels[index].text = type.ToString();
		SetType(index, type, starLevel);
		element[index].gameObject.SetActive(true);
		SetElementIcon(index, type);
		SetStar(index, starLevel);
		locators[index].SetSlotType(slotType);
	}

	/// <summary>
	/// With five star nodes and amount 3, nodes 0 to 2 are active and 3 to 4 are hidden. The holder
	/// on their shared parent then repositions them, so each slot needs at least one star node.
	/// </summary>
	public void SetStar(int index, int amount)
	{
		for (int ctr = 0; ctr < starNodes[index].Length; ctr++)
		{
			starNodes[index][ctr].gameObject.SetActive(ctr < amount);
		}
		starNodes[index][0].transform.parent.gameObject.GetComponent<WarriorNodeStarHolder>().RepositionStars(amount);
	}
	public static string GetWarriorSpriteNameFromElement(WarriorType type, int starLevel)
	{
		// The sprite name uses the enum's numeric value; a type with value 3 at star level 2 gives
		// "Hero3_LV2".
		return string.Format("Hero{0}_LV{1}", (int)type, starLevel);
	}

	public void SetType(int index, WarriorType type, int starLevel)
	{
		if (type == WarriorType.None)
		{
			imageViews[index].gameObject.SetActive(false);
			return;
		}
		imageViews[index].SpriteName = GetWarriorSpriteNameFromElement(type, starLevel);
	}

	/// <summary>
	/// Any type not matched below, None included, keeps whatever icon sprite the slot had before.
	/// </summary>
	public void SetElementIcon(int index, WarriorType type)
	{
		if (type == WarriorType.Bomb)
			element[index].SpriteName = PARAM_ICON_ELEMENT_FIRE; else
		if (type == WarriorType.Fire || type == WarriorType.SoulforceFire)
			element[index].SpriteName = PARAM_ICON_ELEMENT_FIRE; else
		if (type == WarriorType.Healer)
			element[index].SpriteName = PARAM_ICON_ELEMENT_SPECIAL; else
		if (type == WarriorType.Water || type == WarriorType.SoulforceWater)
			element[index].SpriteName = PARAM_ICON_ELEMENT_WATER; else
		if (type == WarriorType.Ice)
			element[index].SpriteName = PARAM_ICON_ELEMENT_WATER; else
		if (type == WarriorType.Lightning)
			element[index].SpriteName = PARAM_ICON_ELEMENT_LIGHTING; else
		if (type == WarriorType.Poison)
			element[index].SpriteName = PARAM_ICON_ELEMENT_STONE; else
		if (type == WarriorType.Shaman)
			element[index].SpriteName = PARAM_ICON_ELEMENT_SPECIAL; else
		if (type == WarriorType.Stone || type == WarriorType.SoulforceEarth)
			element[index].SpriteName = PARAM_ICON_ELEMENT_STONE; else
		if (type == WarriorType.Wind || type == WarriorType.SoulforceAir)
			element[index].SpriteName = PARAM_ICON_ELEMENT_LIGHTING;
	}
	
	private void InstantiateWarriorNode(int index)
	{
		// Instantiate
		var node = UnityEngine.Object.Instantiate(Resources.Load(warriorNodePath), Vector3.zero, Quaternion.identity) as GameObject;
		// The node is parented beside its locator and placed at the locator's local position, so
		// it overlays the locator rather than sitting inside it.
		node.transform.parent = locators[index].transform.parent;
		node.transform.localScale = Vector3.one;
		node.transform.localPosition = locators[index].transform.localPosition;
		
		// Get Ref
		imageViews[index] = node.GetComponent<NGUI_Node>();
		var refHolder = node.GetComponent<WarriorNodeRefHolder>();
		levelLabels[index] = refHolder.levelLab;
		elementLabels[index] = refHolder.elementLabel;
		InitializeStarNodes(index, refHolder.StatParent);
		selectedSigns[index] = refHolder.Selected.gameObject;
		borders[index] = refHolder.borders.gameObject;
		favorite[index] = refHolder.favoriteIcon.gameObject;
		element[index] = refHolder.element;
		// Every new node starts with the red border off; SetSlot turns it on only for Overflow
		// slots.
		refHolder.redBorder.enabled = false;
	}
	
	private void InitializeStarNodes(int index, Transform groupParent)
	{
		// The slot keeps the holder's own stars array, so its order is the order SetStar counts
		// in.
		starNodes[index] = groupParent.gameObject.GetComponent<WarriorNodeStarHolder>().stars;
	}
	
	public void SetSize(int index, int width, int height)
	{
		UISprite sprite = imageViews[index].gameObject.GetComponent<UISprite>();
		sprite.width =  width;
		sprite.height = height;
	}
	
	public void SetRedBorder(int index, bool isRedBorder)
	{
		var refHolder = imageViews[index].gameObject.GetComponent<WarriorNodeRefHolder>();
		refHolder.redBorder.enabled = isRedBorder;
	}
	
	public void SetStarY(int index, float posY)
	{
		var refHolder = imageViews[index].gameObject.GetComponent<WarriorNodeRefHolder>();
		refHolder.StatParent.localPosition = new Vector3(refHolder.StatParent.localPosition.x, posY, refHolder.StatParent.localPosition.z);
	}
	
	public void SetLabelY(int index, float posY)
	{
		var refHolder = imageViews[index].gameObject.GetComponent<WarriorNodeRefHolder>();
		refHolder.levelLab.transform.localPosition = new Vector3(refHolder.levelLab.transform.localPosition.x, posY, refHolder.levelLab.transform.localPosition.z);
	}

	private void Initialize()
	{
		int len = locators.Length;
		slotButtons = new NGUI_Button[len];
		imageViews = new NGUI_Node[len];
		element = new NGUI_Node[len];
		levelLabels = new UILabel[len];
		elementLabels = new UILabel[len];
		// Each slot's inner star array is filled by InitializeStarNodes when that slot's node is
		// created.
		starNodes = new NGUI_Node[len][];
		selectedSigns = new GameObject[len];
		borders = new GameObject[len];
		favorite = new GameObject[len];
		for (int ctr = 0; ctr < len; ctr++)
		{
			slotButtons[ctr] = locators[ctr].GetComponentInChildren<NGUI_Button>();
			
			InstantiateWarriorNode(ctr);
			// SetSlot runs only after the node for this index has been created, so every array
			// entry it reads is already set. With its defaults it hides the image and stars and
			// shows the border.
			SetSlot(ctr, SlotType.Normal);
		}
	}
}
