/*
 * Builds and drives the shop screen. Static Show and Hide toggle it at panel depth 45 alongside
 * the team preview and map select screens. The ShowShop overloads open it, creating the slot grid
 * on first use and refreshing it afterwards. SetupShopUI clones one slot per shop item and binds
 * the cells through gridPanel, and one second later it offsets slots and section headers;
 * SetDataToShopCell then fills the cells from the shop dictionary in order. Each cell's button
 * buys through ShopData and re-renders that cell, while bought one-off items mark cells as bought
 * and may call HeartBarContent.RemoveHeart.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class ShopContent : UIContent
{
    /// <summary>
    /// Depth of the panel manager that holds the shop; Show places the shop panel and overlay one
    /// and two above it.
    /// </summary>
    const int SHOP_PANEL_DEPT = 45;
    const int POPUP_DEPTH = 7; // for loading 
    /// <summary>
    /// Local Y the drag collider is moved to once a centered opening has finished its loading
    /// delay.
    /// </summary>
    const float dragColliderOffsetY = -200f;

    public NGUI_Button backButton;

    // loading 
    public GameObject shopLoadingOverlay;

    //===============
	[System.Serializable]
	public class Shop_SectionHeader
	{
		public UILabel charmsSection;
		public UILabel coinsSection;
		public UILabel gemsSection;
		public UILabel heartsSection;
	}
	public Shop_SectionHeader shopSection = new Shop_SectionHeader();

	public GameObject shopDNA;
	public Bon_UIGrid shopGrid;
	public List<GameObject> shopSlot = new List<GameObject>();
	/// <summary>
	/// Vertical gap per section header; slots and headers in the nth section are lowered by n times
	/// this.
	/// </summary>
	int sectionHeight = 50;
	
	public ShopSlotGridPanel gridPanel;
	
	public UIPanel shopPanel;
	public UIPanel overlayPanel;
	
	public UIScrollView shopScrollView;
	public Transform dummyPoint;
	public Transform centeringGroup;
	public Transform dragCollide;
	
	//===============
	
	public Transform dummySectionX;
	
	const float upperPosY = -55.3f;
	/// <summary>
	/// Local Y given to the name label of the item named Heart.
	/// </summary>
	const float lowerPosY = -74f;
	
	/// <summary>
	/// Display names compared against ShopItem.name to choose localization keys and the bought
	/// state.
	/// </summary>
	const string DOUBLECOINS_NAME = "2X Gold Value";
	const string HEARTNOREFILL_NAME = "Heart Time Reduction";
	
	/// <summary>
	/// Set once SetupShopUI has created the slots; both ShowShop overloads use it to choose between
	/// building and refreshing.
	/// </summary>
	bool isInited;

	/// <summary>
	/// Children of centeringGroup in sorted order, indexed by CenteringShopPoint values; ShowShop
	/// fills it, and the centering calls and the not-enough-currency callback read it.
	/// </summary>
	private Transform[] shopCenteringPoint;
	[HideInInspector]
	public bool isShowing = false;

	/// <summary>
	/// Hides the team preview's sprite warriors and deactivates map select before fetching the
	/// content, then activates the content and sets its panels to depth 46 and 47, above the
	/// depth-45 manager.
	/// </summary>
	public static ShopContent Show()
	{
		// for sprite warriors
		if (TeamPreviewPopup.instance != null)
		{
			TeamPreviewPopup.instance.HideSpriteWarriors();
		}

		// for mapSelect
		if (MapSelectContent.instance != null)
		{
			MapSelectContent.instance.Deactivate();
		}

		ShopContent content = UIContent.GetContent("Shop Content", SHOP_PANEL_DEPT) as ShopContent;
		Flurry.FlurryController.instance.LogEvent("CONVERSION_SHOP_FIRSTDISPLAY");

		if (content != null)
		{
			content.gameObject.SetActive(true);
			content.shopPanel.depth = SHOP_PANEL_DEPT + 1;
			content.overlayPanel.depth = SHOP_PANEL_DEPT + 2;
		}
		return content;
	}

	/// <summary>
	/// Undoes Show: restores the sprite warriors, reopens map select if it exists, deactivates the
	/// shop and pops one entry from the UI history stack.
	/// </summary>
	public static void Hide()
	{
		// for sprite warriors
		if (TeamPreviewPopup.instance != null)
		{
			TeamPreviewPopup.instance.ShowSpriteWarriors();
		}

		// for mapSelect
		if (MapSelectContent.instance != null)
		{
			MapSelectContent.Show();
		}

		ShopContent content = UIContent.GetContent("Shop Content", SHOP_PANEL_DEPT) as ShopContent;
		if (content != null)
		{
			content.Deactivate();
		}

		BonMonoSinglaton<UIHistoryStack>.instance.PopHistory();
    }

	/// <summary>
	/// True only if the depth-45 panel manager has a Shop Content entry whose GameObject is active;
	/// a content that was never created gives false.
	/// </summary>
	public static bool GetIsShopIsShowing()
	{
		UIPanelManager upm = UIPanelManager.GetPanelManagerByDepth(SHOP_PANEL_DEPT);
		if (upm.contentDict.ContainsKey("Shop Content"))
		{
			return upm.contentDict["Shop Content"].gameObject.activeSelf;
		}
		return false;
	}

	/// <summary>
	/// Opens the shop without centering. The back button gets the given handler, or Hide when none
	/// is passed, and an analytics log is then appended, so it runs after that handler.
	/// </summary>
	public static void ShowShop(NGUI_Button.ButtonClickedDelegate backButtonDelegate = null)
	{
		ShopContent content = Show();
		if (!content.isInited)
			content.SetupShopUI();
		else 
			content.SetDataToShopCell();
		content.shopCenteringPoint = content.centeringGroup.GetSortedChildsTransformArray();
		content.backButton.buttonClickedDelegate = backButtonDelegate ?? Hide;
		content.backButton.buttonClickedDelegate += () => { Flurry.FlurryController.instance.LogEvent("SHOP_CLICK_BACK"); };
    }

    /// <summary>
    /// Opens the shop with the loading overlay up. After 1.1 seconds it moves the drag collider,
    /// removes the overlay and scrolls to the given point. Unlike the other overload, it appends no
    /// back-button analytics event.
    /// </summary>
    public static void ShowShop(CenteringShopPoint point, CenteringFunction.FinishCenteringToPoint finishDelegate = null, NGUI_Button.ButtonClickedDelegate backButtonDelegate = null)
	{
		ShopContent content = Show();
		content.shopLoadingOverlay.SetActive(true);
		if (!content.isInited)
			content.SetupShopUI();
		else 
			content.SetDataToShopCell();

		if (backButtonDelegate != null)
		{
			content.backButton.buttonClickedDelegate = backButtonDelegate;
		}
		else
		{
			content.backButton.buttonClickedDelegate = Hide;
		}
		
		content.shopCenteringPoint = content.centeringGroup.GetSortedChildsTransformArray();
		// Any negative point value is clamped to index 0, the first centering point.
		int pointToCenter = (int)point < 0 ? 0 : (int)point;
		TimerAlarm.LazyTimer(1.1f, delegate {
			content.dragCollide.SetLocalPositionY(dragColliderOffsetY);
			content.shopLoadingOverlay.SetActive(false);
			BonMonoSinglaton<CenteringFunction>.instance.CenteringToPoint
				(content.shopCenteringPoint[pointToCenter], 
				content.shopScrollView, 
				content.dummyPoint, 
				null, 
				false, 
				false, 
				-1);
		});
	}

	/// <summary>
	/// Requires the shop to have been opened through ShowShop, which fills shopCenteringPoint.
	/// </summary>
	public static void CenteringShop(CenteringShopPoint _point)
	{
		ShopContent content = UIContent.GetContent("Shop Content", SHOP_PANEL_DEPT) as ShopContent;
		// Centers at once, with no loading delay, using the same clamp of negative points to index
		// 0.
		int pointToCenter = (int)_point < 0 ? 0 : (int)_point;
		BonMonoSinglaton<CenteringFunction>.instance.CenteringToPoint
			(content.shopCenteringPoint[pointToCenter], 
			content.shopScrollView, 
			content.dummyPoint, 
			null, 
			false, 
			false, 
			-1);
	}

	/// <summary>
	/// Must run before SetDataToShopCell, because it assigns the shopDict that the refresh
	/// iterates.
	/// </summary>
	public void SetupShopUI()
	{
		shopDict = ShopData.instance.GetShopItemDict();
		for (int i = 0; i < shopDict.Count; i++)
		{
			GameObject slot = shopGrid.gameObject.AddChild(shopDNA);
			// Indices below 10 are zero-padded: index 3 gives _Slot -03 and index 14 gives _Slot
			// -14. InitNodeList relies on the _Slot prefix, and RemoveHeartShopSection relies on
			// the exact names.
			slot.name = "_Slot -" + (i < 10 ? "0" : string.Empty) + i;
			shopSlot.Add(slot);
		}
		shopGrid.Reposition();
		
		// Scans the newly added grid children to bind each slot's nodes and buttons, so the slots
		// must already exist.
		gridPanel.GridInit();
		// Section offsets are applied one second later, after this method has returned, using the
		// slot positions at that time.
		TimerAlarm.LazyTimer(1f, AddingShopSection);
		isInited = true;
		SetDataToShopCell();
		// A No Refill currency count above zero marks the heart cells as bought.
		if (BonSinglatonTemplate<VirtualPurse>.instance.currencyDict.ContainsKey("No Refill")) {
			VirtualPurse.Currency virtualCurrency = BonSinglatonTemplate<VirtualPurse>.instance.currencyDict ["No Refill"];
			if (virtualCurrency.cash > 0) {
				RemoveHeartShopSection ();
			}
		}
	}
	
	/// <summary>
	/// Places a section header. Its local Y is the slot's position from
	/// GetOtherTransformLocalPosition, lowered by sectionHeight times the section count and raised
	/// by 391; for the second section that is -100 + 391 = +291. Its world X is then copied from
	/// dummySectionX, so all headers line up.
	/// </summary>
	void SectionPositioning(Transform _trans, int _slotIndex, int _secMulti)
	{
		_trans.SetLocalPositionY(
		     _trans.GetOtherTransformLocalPosition(shopSlot[_slotIndex].transform).y - 
		     sectionHeight * _secMulti + 391);
		_trans.position = new Vector3(dummySectionX.position.x, _trans.position.y, _trans.position.z);
	}
	
	/// <summary>
	/// Moves a slot from its own local Y by 381 minus sectionHeight times the section count; in the
	/// second section the move is -100 + 381 = +281.
	/// </summary>
	void SlopItemPositioning(int _slotIndex, int _secMulti)
	{
		shopSlot[_slotIndex].transform.SetLocalPositionY(
			shopSlot[_slotIndex].transform.localPosition.y - sectionHeight * _secMulti + 381);
	}
	
	/// <summary>
	/// Walks the items in dictionary order. Each change of section increments posAdjust and places
	/// the next header at the current slot, so the headers go charms, coins, gems, hearts in the
	/// order the sections first appear. The items may form at most four section runs, one per entry
	/// in shopSectionList.
	/// </summary>
	void AddingShopSection()
	{
		var tempDict = ShopData.instance.GetShopItemDict();
		int posAdjust = 0;
		int i = 0;
		// Starting at NONE makes the first item open the first header, unless that item's section
		// is NONE.
		ShopData.Section tempSection = ShopData.Section.NONE;
		List<Transform> shopSectionList = new List<Transform>()
		{ 
			shopSection.charmsSection.transform,
			shopSection.coinsSection.transform,
			shopSection.gemsSection.transform,
			shopSection.heartsSection.transform
		};
		
		foreach (var item in tempDict)
		{
			if (item.Value.section != tempSection)
			{
				tempSection = item.Value.section;
				posAdjust++;
				SectionPositioning(shopSectionList[posAdjust - 1], i, posAdjust);
			}
			SlopItemPositioning(i++, posAdjust);
		}
	}

	/// <summary>
	/// Shows the bought sprite on the cells named _Slot -13, -14 and -15 and disables their button
	/// colliders, then calls HeartBarContent.RemoveHeart. It does all of this on every call, even
	/// when already applied.
	/// </summary>
	public void RemoveHeartShopSection() {
		
		for (int i=0; i<shopDict.Count; i++) {
			if (shopSlot [i].name.Equals ("_Slot -14") || shopSlot[i].name.Equals ("_Slot -15") || shopSlot[i].name.Equals ("_Slot -13")) {
				if (gridPanel != null) {
					gridPanel.GetNode (i, NodeIndex.boughtSprite).gameObject.SetActive (true);
					gridPanel.GetButton (i).collider.enabled = false;
				}
			}
		}
		HeartBarContent.instance.RemoveHeart ();
	}
	
	/// <summary>
	/// Assigned by SetupShopUI; its enumeration order decides which entry goes into which cell.
	/// </summary>
	Dictionary<string, ShopData.ShopItem> shopDict;
	/// <summary>
	/// Next cell to fill. SetCellUIFromShopData advances it after each cell, so the cells fill in
	/// order 0, 1, 2 and so on.
	/// </summary>
	int nodeIndex;
	public void SetDataToShopCell()
	{
		nodeIndex = 0;
		foreach (var item in shopDict)
		{
			SetCellUIFromShopData(item.Value, nodeIndex);
		}
	}
	
	/// <summary>
	/// Renders one cell from an item and rebinds the cell's buy button. The purchase success
	/// callback calls it again with the captured item and index.
	/// </summary>
	void SetCellUIFromShopData(ShopData.ShopItem item, int index)
	{
		// A description containing Bonus switches the cell to the bonus name and description
		// labels and hides the plain ones.
		bool isBonus = item.desc.Contains("Bonus");
		NGUI_Node labelName = isBonus ? gridPanel.GetNode(index, NodeIndex.LabelNameBonus) 
										: gridPanel.GetNode(index, NodeIndex.LabelName);
		NGUI_Node labelDesc = isBonus ? gridPanel.GetNode(index, NodeIndex.LabelDescBonus) 
										: gridPanel.GetNode(index, NodeIndex.LabelDesc);
		GetItemTextFromShopData(item, labelName.Label, labelDesc.Label);

		gridPanel.GetNode(index, NodeIndex.LabelNameBonus).gameObject.SetActive(isBonus);
		gridPanel.GetNode(index, NodeIndex.LabelName).gameObject.SetActive(!isBonus);
		gridPanel.GetNode(index, NodeIndex.LabelDescBonus).gameObject.SetActive(isBonus);
		gridPanel.GetNode(index, NodeIndex.LabelDesc).gameObject.SetActive(!isBonus);
		if (item.name == "Heart")
		{
			Transform tt = gridPanel.GetNode(index, NodeIndex.LabelName).gameObject.transform;
			tt.SetLocalPositionY(lowerPosY);
		}

		// Price
		bool hasCurrency = string.IsNullOrEmpty(GetPriceSprite(item.cashType));
		gridPanel.GetNode(index, NodeIndex.LabelPrice).Label.text = 
			(hasCurrency ? string.Empty : string.Empty)
			+ CheckAddMarker(item.price);
		gridPanel.GetNode(index, NodeIndex.LabelCurrency).enabled = hasCurrency;
		gridPanel.GetNode(index, NodeIndex.SpritePrice).uiSprite.enabled = !hasCurrency;
		gridPanel.GetNode(index, NodeIndex.SpritePrice).SpriteName = GetPriceSprite(item.cashType);
		
		// hud left icon
		gridPanel.GetNode(index, NodeIndex.LabelAmount).Label.text = 
			GetAmountFromItemShopData(item.id) > 0 ? GetAmountFromItemShopData(item.id) + string.Empty : string.Empty;
		gridPanel.GetNode(index, NodeIndex.SpriteAmount).uiSprite.enabled =
			GetAmountFromItemShopData(item.id) > 0 ? true : false;
		gridPanel.GetNode(index, NodeIndex.SpriteItem).SpriteName = GetSpriteNameFromShopData(item.id);
		
		// Gold Multiplier icons become 65 by 65 and any id containing Heart becomes 75 by 75;
		// other icons keep their size.
		if (CheckRescaleSprite(item.id))
		{
			int rescaleIconWidh = GetRescaleSprite(item.id);
			gridPanel.GetNode(index, NodeIndex.SpriteItem).uiSprite.width = rescaleIconWidh;
			gridPanel.GetNode(index, NodeIndex.SpriteItem).uiSprite.height = rescaleIconWidh;
		}
		
		// buy
		gridPanel.GetButton(index).buttonClickedDelegate = () => {
			MasterAudio.PlaySound ("Tap");
			ShopData.instance.PurchaseItem(item.id, (message) => 
			{
				SetCellUIFromShopData(item, index);
				if (Nut_CharmSlotSimulated.instance != null)
				{
					Nut_CharmSlotSimulated.instance.UpdateCharmData();
					Nut_CharmSlotSimulated.instance
						.UpdateCharmUi(TeamPreviewPopup.instance.charmButtonGroup);
				}
				if (item.name.Equals (HEARTNOREFILL_NAME)) {
					RemoveHeartShopSection();
				}
			}, (message) =>
			{
				NotEnoughCoinsPopup.NotEnoughForPurchase(item, (point) => 
				{
					BonMonoSinglaton<CenteringFunction>.instance.CenteringToPoint
						(shopCenteringPoint[(int)point], 
						shopScrollView, 
						dummyPoint, 
						null, 
						false, 
						false, 
						-1);
				}, message);
			});
		};
		
		// check if it is double coins or no heart time
		if (item.name == DOUBLECOINS_NAME)
		{
			// Requires a Coin Doubler entry in the purse. Any positive count shows the bought
			// sprite and disables the button collider, so the cell can't be tapped again.
			bool isBought = VirtualPurse.instance.currencyDict["Coin Doubler"].cash > 0;
			gridPanel.GetNode(index, NodeIndex.boughtSprite).gameObject.SetActive(isBought);
			gridPanel.GetButton(index).collider.enabled = !isBought;
		}
		else if (item.name == HEARTNOREFILL_NAME)
		{
			// Same rule for the No Refill entry; when bought, it also removes the heart section.
			bool isBought = VirtualPurse.instance.currencyDict["No Refill"].cash > 0;
			gridPanel.GetNode(index, NodeIndex.boughtSprite).gameObject.SetActive(isBought);
			gridPanel.GetButton(index).collider.enabled = !isBought;
			if (isBought) {
				RemoveHeartShopSection();
			}
		}
		else
		{
			// For other items the bought sprite is always hidden, and their collider is left as it
			// is.
			gridPanel.GetNode(index, NodeIndex.boughtSprite).gameObject.SetActive(false);
		}
		
		if (index < shopDict.Count)
		{
			nodeIndex++;
		}
		else
		{
			nodeIndex = 0;
		}

		// Repeats the No Refill check for every cell. With a positive count,
		// RemoveHeartShopSection therefore runs once per cell, as well as from the branch above.
		if (shopDict != null){
			if (VirtualPurse.instance.currencyDict.ContainsKey("No Refill")){
				VirtualPurse.Currency virtualCurrency = VirtualPurse.instance.currencyDict ["No Refill"];
				if (virtualCurrency.cash > 0) {
					RemoveHeartShopSection ();
				}
			}
		}
	}

	/// <summary>
	/// Formats a price with a marked integer part and two decimals only when there is a fraction.
	/// For 4.99: floor 4, fraction about 0.99, valXD 99, giving AddMarkerToValue("4") + ".99". 1.5
	/// gives ".50", and 3 gets no decimal part.
	/// </summary>
	string CheckAddMarker(float _val)
	{
		int tempVal = Mathf.FloorToInt(_val);
		float val = _val - tempVal;
		int valXD = Mathf.RoundToInt(val * 100);
		string integerText = Nut_StringLocalize.instance.AddMarkerToValue(tempVal.ToString());
		string decimalText = val == 0 ? string.Empty : "." + valXD.ToString("00");
		return integerText + decimalText;
	}
	
	/// <summary>
	/// Charm counts come from the purse entry keyed by the item id itself, which must exist; every
	/// other id gives 0.
	/// </summary>
	int GetAmountFromItemShopData(string itemID)
	{
		if (itemID.Contains("Charm")) // earthcharm, fireCharm, etc.
		{
			return VirtualPurse.instance.currencyDict[itemID].cash;
		}
		return 0;
	}
	
	/// <summary>
	/// Picks localization keys by item name, split by whether the id contains Charm. Gold, Gem and
	/// Heart pass their amount as the argument; unlisted names leave both keys empty.
	/// </summary>
	void GetItemTextFromShopData(ShopData.ShopItem item, UILabel _nameLabel, UILabel _descLabel = null)
	{
		string nameStringKey = string.Empty;
		string amountStringKey = string.Empty;
		string descStringKey = string.Empty;
		
		if (!item.id.Contains("Charm"))
		{
			if (item.name == "Gold")
			{
				nameStringKey = "Shop_Item_Gold";
				amountStringKey = item.amount.ToString();
				descStringKey = string.Empty;
			}
			else if (item.name == "Gem")
			{
				nameStringKey = "Shop_Item_Gem";
				amountStringKey = item.amount.ToString();
				descStringKey = string.Empty;
			}
			else if (item.name == "Heart")
			{
				nameStringKey = "Shop_Item_Heart";
				amountStringKey = item.amount.ToString();
				// Heart uses the item's own desc text as its description key.
				descStringKey = item.desc;
			}
			else if (item.name == DOUBLECOINS_NAME)
			{
				nameStringKey = "Shop_Item_MultipleGold";
				descStringKey = "Shop_Item_Description_MultipleGold";
			}
			else if(item.name == HEARTNOREFILL_NAME)
			{
				nameStringKey = "Shop_Item_HeartTimeReduce";
				descStringKey = "Shop_Item_Description_HeartTimeReduce";
			}
		}
		else
		{
			if (item.name == "Earth Charm")
			{
				nameStringKey = "Shop_Item_Charm_Earth";
				descStringKey = "Shop_Item_Description_Charm_Earth";
			}
			else if (item.name == "Water Charm")
			{
				nameStringKey = "Shop_Item_Charm_Water";
				descStringKey = "Shop_Item_Description_Charm_Water";
			}
			else if (item.name == "Air Charm")
			{
				nameStringKey = "Shop_Item_Charm_Air";
				descStringKey = "Shop_Item_Description_Charm_Air";
			}
			else if (item.name == "Fire Charm")
			{
				nameStringKey = "Shop_Item_Charm_Fire";
				descStringKey = "Shop_Item_Description_Charm_Fire";
			}
		}

		Nut_StringLocalize slocalizeEXTDinamick = Nut_StringLocalize.instance;

		// Literal backslash-n sequences in the localized text become real line breaks; the
		// description also has its #!##!# markers stripped.
		_nameLabel.text = slocalizeEXTDinamick.GetString(nameStringKey, amountStringKey,
			false, _nameLabel).Replace("\\n", "\n");
		_descLabel.text = slocalizeEXTDinamick.GetString(descStringKey, string.Empty,
			false, _descLabel).Replace("\\n", "\n").Replace("#!##!#", string.Empty);

		// Items with no description key (Gold, Gem and unlisted names) get their raw desc appended
		// with a newline, with the word Bonus replaced by the localized Shop_Item_Bonus text.
		if (descStringKey == string.Empty) {
			string _bonus = Nut_StringLocalize.instance.GetString("Shop_Item_Bonus", string.Empty);
			_descLabel.text = (_descLabel.text + item.desc + "\n").Replace("Bonus", _bonus);
		}
	}
	
	/// <summary>
	/// Maps an item id to an atlas sprite name; unlisted ids give an empty name.
	/// </summary>
	string GetSpriteNameFromShopData(string dataName)
	{
		switch (dataName)
		{
		case "Earth Charm":
			return "charm_earth";
		case "Water Charm":
			return "charm_water";
		case "Air Charm":
			return "charm_wind";
		case "Fire Charm":
			return "charm_fire";
		case "Gold 0":
			return "Shop_win0_7";
		case "Gold 1":
			return "Shop_win0_7";
		case "Gold 2":
			return "Shop_win0_8";
		case "Gold 3":
			return "Shop_win0_8";
		case "Gold 4":
			return "Shop_win0_9";
		case "Gold Multiplier":
			return "Shop_win0_6";
		case "Gem 0":
			return "Shop_win0_10";
		case "Gem 1":
			return "Shop_win0_10";
		case "Gem 2":
			return "Shop_win0_10";
		case "Gem 3":
			return "Shop_win0_11";
		case "Gem 4":
			return "Shop_win0_11";
		case "Heart 0":
			return "Shop_win0_5";
		case "Heart 1":
			return "Shop_win0_5";
		case HEARTNOREFILL_NAME:
			return "Shop_win0_5";
		default:
			return string.Empty;
		}
	}
	
	bool CheckRescaleSprite(string dataName)
	{
		if (dataName == "Gold Multiplier") { return true; }
		else if (dataName.Contains("Heart")) { return true; }
		return false;
	}
	
	/// <summary>
	/// Square icon size, used only when CheckRescaleSprite returns true.
	/// </summary>
	int GetRescaleSprite(string dataName)
	{
		if (dataName == "Gold Multiplier")
		{
			return 65;
		}
		return 75;
	}
	
	/// <summary>
	/// Currency icon for a cash type; an empty result makes SetCellUIFromShopData show the currency
	/// label instead.
	/// </summary>
	string GetPriceSprite(string priceType)
	{
		switch (priceType)
		{
		case "SoftCash":
			return "Shop_win0_6";
		case "HardCash":
			return "Shop_win0_4";
		default:
			return string.Empty;
		}
	}
}
