/*
 * Shows a row of page dots centered on this object, with one dot highlighted. Dots are pooled in a
 * list: the first child is the template and becomes dot 0, and missing dots are cloned on demand.
 * Dots beyond amount are hidden by alpha, not destroyed.
 */
using UnityEngine;
public class PageIndicatorUI : MonoBehaviour 
{
	public float spaceX = 25;

	private System.Collections.Generic.List<NGUI_Node> nodes = new System.Collections.Generic.List<NGUI_Node>();
	private GameObject dnaObject;
	private string[] spriteNames = new string[]{"Fusion_win3_8", "Fusion_win3_9"};
	
	public void Display(int markIndex, int amount)
	{
		// An out-of-range mark falls back to the first dot; a negative markIndex matches no dot,
		// so none is highlighted.
		if (markIndex >= amount)
		{
			markIndex = 0;
		}
		
		NGUI_Node node = null;
		for (int i = 0; i < amount; i++)
		{
			node = GetNode(i);
			// Centers the row; with amount 3 and spaceX 25 the dots sit at -25, 0 and 25.
			node.transform.SetLocalPositionX((-(amount-1) * 0.5f + i) * spaceX);
			node.Alpha = 1;
			node.SpriteName = spriteNames[i == markIndex ? 0 : 1];
		}
		for (int i = amount; i < nodes.Count; i++)
		{
			GetNode(i).Alpha = 0;
		}
	}
	
	NGUI_Node GetNode(int index)
	{
		if (index < 0)
		{
			index = 0;
		}
		
		// Clones just enough dots to reach index; with one pooled dot and index 2, it clones two.
		if (index + 1 > nodes.Count)
		{
			int amount = (index + 1 - nodes.Count);
			for (int i = 0; i < amount; i++)
				GetNode(InstantiateNode());
		}
		
		return nodes[index];
	}
	
	NGUI_Node GetNode(GameObject go)
	{
		NGUI_Node node = go.transform.GetOrAddComponent<NGUI_Node>();
		nodes.Add(node);
		
		return node;
	}
	
	GameObject InstantiateNode()
	{
		GameObject go = Instantiate(dnaObject, this.transform.position, Quaternion.identity) as GameObject;
		go.transform.parent		= this.transform;
		go.transform.localScale	= Vector3.one;
		return go;
	}
	
	void Initialize()
	{
		// The template itself is pooled as dot 0 and stays transparent until Display runs.
		dnaObject = transform.GetChild(0).gameObject;
		GetNode(dnaObject).Alpha = 0;
	}
	
	void Awake()
	{
		Initialize();
	}
}
