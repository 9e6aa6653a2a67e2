/*
 * Builds one stage node per child of a locator group by cloning a template node and a template
 * treasure chest, then puts every node into a default look on Awake. The nested StageNode keeps
 * references to the cloned parts (button, image, aura, label, treasure, treasure aura and three
 * stars), and its setters swap sprite names, change alpha or toggle objects. Awake rebuilds the
 * list before passing it to StarFallAnimator.Initialize, so the animator receives the new nodes.
 * The templates are deactivated after cloning and are kept only as sources for clones.
 */
using UnityEngine;
public class MapSelectContentNodeGenerator : MonoBehaviour
{

	/// <summary>
	/// Rebuilt by InitStageNodeList, which destroys the objects of any earlier entries before
	/// clearing the list.
	/// </summary>
	public System.Collections.Generic.List<StageNode> stageNodeList = new System.Collections.Generic.List<StageNode>();
	public Transform locatorGroup;
	public GameObject dnaPlaceStage;
	public GameObject dnaTreasureChest;
	[HideInInspector]
	public StarFallAnimator starFallAnimator;

	public class StageNode
	{
		public enum NodeColor
		{
			GRAY	= 0,
			PURPLE	= 1,
			BLUE	= 2,
			RED		= 3,
		}

		public NGUI_Node[]	stars;
		public NGUI_Button	button;
		public Transform	tran;
		public NGUI_Node	image;
		public NGUI_Node	aura;
		public NGUI_Node	treasure;
		public NGUI_Node	treasureAura;
		public UILabel		label;

		public Vector3[]	starsScale;
		public Vector3[]	starsPos;

		public void SetActive(bool _isActive = true)
		{
			tran.gameObject.SetActive(_isActive);
		}
		public void SetLabel(string text)
		{
			label.text = text;
		}
		public void SetLabel(int index, bool isAddT = false)
		{
			// Shows a one-based number, so index 0 gives "1", or "T1" when isAddT is true.
			label.text = string.Format("{0}{1}", (isAddT) ? "T" : string.Empty, index + 1);
		}
		/// <summary>
		/// RED has no case here, so the image keeps its current sprite; isSkull picks the boss
		/// variant, and for PURPLE that variant is the red sprite.
		/// </summary>
		public void SetNodeColor(NodeColor _color, bool isSkull = false)
		{
			switch (_color)
			{
				case NodeColor.GRAY		:
					{
						if (isSkull)
						{
							image.SpriteName = "mapSelect_nodeBossGrey";
						}
						else
						{
							image.SpriteName = "mapSelect_nodeGray";
						}
					}
					break;
				case NodeColor.PURPLE	:
					{
						if (isSkull)
						{
							image.SpriteName = "mapSelect_nodeRed";
						}
						else
						{
							image.SpriteName = "mapSelect_nodePurple";
						}
					}
					break;
				case NodeColor.BLUE		:
					{
						if (isSkull)
						{
							image.SpriteName = "mapSelect_nodeBossBlue";
						}
						else
						{
							image.SpriteName = "mapSelect_nodeBlue";
						}
					}
					break;
			}
		}
		/// <summary>
		/// Only RED and PURPLE change the aura sprite; GRAY and BLUE leave it as it was.
		/// </summary>
		public void SetAuraColor(NodeColor _color)
		{
			switch (_color)
			{
				case NodeColor.RED		: 
					{
						aura.SpriteName = "mapSelect_auraRed";
					}
					break;
				case NodeColor.PURPLE	: 
					{
						aura.SpriteName = "mapSelect_auraPurple";
					}
					break;
			}
		}
		public void SetAuraActive(bool _isActive = true)
		{
			aura.gameObject.SetActive(_isActive);
		}
		/// <summary>
		/// The treasure aura's visibility follows isShowAura alone, which defaults to true, so it
		/// does not follow _isActive.
		/// </summary>
		public void SetTreasure(bool _isActive, bool isOpen, bool isShowAura = true)
		{
			treasure.gameObject.SetActive(_isActive);
			treasureAura.gameObject.SetActive(isShowAura);
		}
		/// <summary>
		/// Shows or hides each star's parent container, and makes the first numberOfStar stars
		/// opaque and the rest transparent; with three stars and numberOfStar 2 the alphas are 1,
		/// 1, 0.
		/// </summary>
		public void SetStar(bool _isActive = false, int numberOfStar = 0)
		{
			int i = 0;
			for (i = 0; i < stars.Length; i++)
			{
				stars[i].transform.parent.gameObject.SetActive(_isActive);
				stars[i].Alpha = (i < numberOfStar) ? 1 : 0;
			}
		}
		
		
		
		
		/// <summary>
		/// Places the clone at the locator's world position and rotation, then moves it under the
		/// template's parent at 0.75 scale. The locator's first child marks where the chest goes.
		/// The locator and the clone both end inactive, so the caller must activate the node.
		/// </summary>
		public static StageNode InitStageNode(GameObject dnaNode, GameObject dnaTreasure, Transform locator)
		{
			StageNode node = new StageNode();

			Transform locatorTran			= locator;
			Transform locatorTreasureTran	= locator.GetChild(0);

			GameObject go = Instantiate(dnaNode, locatorTran.position, locatorTran.rotation) as GameObject;
			node.tran = go.transform;
			node.tran.parent = dnaNode.transform.parent;
			node.tran.localScale = Vector3.one * 0.75f;
			
			Transform[] childs = go.transform.GetSortedChildsTransformArray();
			
			// The star arrays have three fixed slots, filled in sorted order from each child of
			// the clone that has an NGUI_Node, so no more than three such children may exist. Each
			// star is that child's first child.
			node.stars = new NGUI_Node[3];
			node.starsPos = new Vector3[3];
			node.starsScale = new Vector3[3];
			int i = 0;
			for (int j = 0; j < childs.Length; j++)
			{
				NGUI_Node iter = childs[j].GetComponent<NGUI_Node>();
				if (iter == null)
					continue;
				
				node.stars[i] = childs[j].GetChild(0).GetComponent<NGUI_Node>();
				node.starsPos[i] = node.stars[i].transform.localPosition;
				node.starsScale[i] = node.stars[i].transform.localScale;
				
				i++;
			}
			
			node.button						= go.GetComponentInChildren<NGUI_Button>();
			node.image						= node.button.transform.GetOrAddComponent<NGUI_Node>();
			node.aura						= node.button.transform.GetChild(0).GetOrAddComponent<NGUI_Node>();
			node.label						= node.tran.GetComponentInChildren<UILabel>();
			// The chest is created from the treasure locator and then moved under the template's
			// parent, so it shares a parent with the node clone.
			GameObject treasurePlace		= locatorTreasureTran.gameObject.AddChild(dnaTreasure); treasurePlace.transform.parent = dnaNode.transform.parent;
			node.treasure					= treasurePlace.transform.GetOrAddComponent<NGUI_Node>();
			node.treasureAura				= treasurePlace.transform.GetChild(0).GetOrAddComponent<NGUI_Node>();

			locator.gameObject.SetActive(false);
			node.tran.gameObject.SetActive(false);

			return node;
		}
	}

	void Awake()
	{
		// Must run before the animator is initialized so that the animator gets the new nodes.
		InitStageNodeList(dnaPlaceStage, dnaTreasureChest, locatorGroup, stageNodeList);

		starFallAnimator = transform.GetOrAddComponent<StarFallAnimator>();
		starFallAnimator.Initialize(stageNodeList);

		// Default state for every node: visible, numbered 1 to n, blue, no aura, chest hidden,
		// stars hidden.
		for (int i = 0; i < stageNodeList.Count; i++)
		{
			stageNodeList[i].SetActive();
			stageNodeList[i].SetLabel(i);
			stageNodeList[i].SetNodeColor(StageNode.NodeColor.BLUE);
			stageNodeList[i].SetAuraActive(false);
			stageNodeList[i].SetTreasure(false, false);
			stageNodeList[i].SetStar(false);
		}
	}

	/// <summary>
	/// Null entries are skipped when their objects are destroyed. The list then gets one new node
	/// per child of locatorGroup, in sorted order.
	/// </summary>
	public static void InitStageNodeList(GameObject dnaNode, GameObject dnaTreasure, Transform locatorGroup, System.Collections.Generic.List<StageNode> _stageNodeList)
	{
		for (int i = 0; i < _stageNodeList.Count; i++)
		{
			if (_stageNodeList[i] == null)
				continue;

			Destroy(_stageNodeList[i].tran.gameObject);
		}
		_stageNodeList.Clear();

		Transform[] locators = locatorGroup.GetSortedChildsTransformArray();
		for (int i = 0; i < locators.Length; i++)
		{
			_stageNodeList.Add(StageNode.InitStageNode(dnaNode, dnaTreasure, locators[i]));
		}

		// Templates are hidden only after every clone has been made from them.
		dnaNode.SetActive(false);
		dnaTreasure.SetActive(false);
	}
}
