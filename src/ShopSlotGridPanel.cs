/*
 * Binds the UI nodes of each shop slot by child name, so ShopContent can reach them by slot index
 * and NodeIndex. GridInit sets the node and button names and then scans the grid; GetNode and
 * GetButton read the resulting tables.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopSlotGridPanel : NG_CellGridPanel
{
	public void GridInit()
	{
		// The position in this array is the lookup index. GetNode casts NodeIndex to int, so each
		// NodeIndex value must equal its name's position here.
		nguiNodeNames = new string[] {
			"Label - Name", 
			"Label - NameBonus",
			"Label - Desc", 
			"Label - DescBonus",
			"Label - Price", 
			"Sprite - Price", 
			"Label - Currency", 
			"Sprite - Amount", 
			"Label - Amount", 
			"Sprite - Item",
			"Sprite - bought"
		};
		nguiButtonNames = new string[] {
			"Button Currency",
		};
		InitNodeList();
	}

	public override void InitNodeList()
	{
		Transform[] strArr = grid.GetSortedChildsTransformArray();
		List<Transform> slotList = new List<Transform>();
		for (int i = 0; i < strArr.Length; i++)
		{
			// Only children whose names start with _Slot count as slots, kept in the grid's sorted
			// order. Each child name needs at least five characters for Substring.
			if (strArr[i].name.Substring(0, 5) == "_Slot")
			{
				slotList.Add(strArr[i]);
			}
		}
		Transform[] slotArr = slotList.ToArray();
		
		for (int i = 0; i < slotArr.Length; i++)
		{
			nodesList.Add(new NGUI_Node[nguiNodeNames.Length]);
			buttonsList.Add(new NGUI_Button[nguiButtonNames.Length]);
		}
		
		for (int i = 0; i < slotArr.Length; i++)
		{
			// Only direct children are matched, and only by exact name; a name with no match
			// leaves a null entry.
			foreach (Transform item in slotArr[i])
			{
				for (int j = 0; j < nguiNodeNames.Length; j++)
				{
					if (item.name == nguiNodeNames[j])
					{
						nodesList[i][j] = item.GetComponent<NGUI_Node>();
					}
				}
				for (int j = 0; j < nguiButtonNames.Length; j++)
				{
					if (item.name == nguiButtonNames[j])
					{
						buttonsList[i][j] = item.GetComponent<NGUI_Button>();
					}
				}
			}
		}
		
		for (int i = 0; i < nodesList.Count; i++)
		{
			// Moves the price label, price sprite and currency label under the slot's button, so
			// they follow it.
			nodesList[i][(int)NodeIndex.LabelPrice].transform.parent =
				buttonsList[i][0].transform;
			nodesList[i][(int)NodeIndex.SpritePrice].transform.parent =
				buttonsList[i][0].transform;
			nodesList[i][(int)NodeIndex.LabelCurrency].transform.parent =
				buttonsList[i][0].transform;
		}
	}
	
	public NGUI_Node GetNode(int parIndex, NodeIndex index)
	{
		// A negative index returns null instead of being used to index the table.
		if ((int)index >= 0)
		{
			return nodesList[parIndex][(int)index];
		}
		else
		{
			return null;
		}
	}
	
	public NGUI_Button GetButton(int parIndex)
	{
		return buttonsList[parIndex][0];
	}
	
	public int GetCellAmount()
	{
		return numberOfCells;
	}
}
