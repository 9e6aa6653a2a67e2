using UnityEngine;

/// <summary>
/// Like WarriorUISlotProperty, but for plain Transform locators and with the warrior shown as a
/// standing pose texture (UITexture) instead of an atlas sprite. One node is made per locator and
/// placed beside it; every array index refers to the same slot.
/// </summary>
public class WarriorUISlotPropertyTexture
{
	public Transform[] locators;
	public NGUI_Button[] slotButtons;
	public NGUI_Node[] imageViews;

	private WarriorNodeRefHolder[] refHolders;
	private string warriorNodePath = "UI/Misc/WarriorUINodeTexture";

	public WarriorUISlotPropertyTexture(Transform[] _locators, int prefabTypeIndex = 0)
	{
		// A positive index picks a prefab variant by suffix, as in WarriorUISlotProperty.
		if (prefabTypeIndex > 0)
		{
			warriorNodePath += prefabTypeIndex;
		}
		locators = _locators;

		int len = locators.Length;
		slotButtons = new NGUI_Button[len];
		imageViews = new NGUI_Node[len];
		refHolders = new WarriorNodeRefHolder[len];
		for (int i = 0; i < len; i++)
		{
			slotButtons[i] = locators[i].GetComponentInChildren<NGUI_Button>();
			InstantiateWarriorNode(i);
			SetSlot(i, false, 1, 1, WarriorType.None);
		}
	}

	public void SetSlot(int index, bool useImage, int starLevel, int subLevel, WarriorType type)
	{
		bool isShown = useImage && type != WarriorType.None;
		WarriorNodeRefHolder refHolder = refHolders[index];

		imageViews[index].gameObject.SetActive(isShown);
		if (isShown)
		{
			imageViews[index].uiTexture.mainTexture = WarriorContent.GetStandWarriorTexture(type, starLevel);
		}
		// Soulforce items have no level, as in WarriorUISlotProperty.
		refHolder.levelLab.text = (!isShown || type.ToString().Contains("Soulforce")) ? string.Empty :
			BonMonoSinglaton<Nut_StringLocalize>.instance.GetString("DisplayWarrior_PopUp_Level", subLevel.ToString(), false, refHolder.levelLab);
		refHolder.elementLabel.text = isShown ? type.ToString() : string.Empty;
		refHolder.element.gameObject.SetActive(isShown);
		refHolder.StatParent.GetComponent<WarriorNodeStarHolder>().RepositionStars(isShown ? starLevel : 0);
	}

	private void InstantiateWarriorNode(int index)
	{
		GameObject node = Object.Instantiate(Resources.Load(warriorNodePath), Vector3.zero, Quaternion.identity) as GameObject;
		node.transform.parent = locators[index].parent;
		node.transform.localScale = Vector3.one;
		node.transform.localPosition = locators[index].localPosition;

		imageViews[index] = node.GetComponent<NGUI_Node>();
		refHolders[index] = node.GetComponent<WarriorNodeRefHolder>();
		refHolders[index].redBorder.enabled = false;
	}
}
