using UnityEngine;

/// <summary>
/// Locator of one warrior slot; the warrior node is placed beside it. SetSlotType shows the frame
/// object of the given type (slotTypeObjects is indexed by SlotType) and hides the others.
/// </summary>
public class WidgetTeamWarriorSlot : MonoBehaviour
{
	public GameObject[] slotTypeObjects;

	public void SetSlotType(WarriorUISlotProperty.SlotType slotType)
	{
		if (slotTypeObjects == null) return;
		for (int i = 0; i < slotTypeObjects.Length; i++)
		{
			if (slotTypeObjects[i] != null)
			{
				slotTypeObjects[i].SetActive(i == (int)slotType);
			}
		}
	}
}
