/*
 * Keeps a list of charm slots and binds them to a CharmButtonGroup. Awake fills the list with
 * NUMBER_OF_CHARM (3) entries at amount 0. UpdateCharmData then copies owned amounts from
 * VirtualPurse for each shop item whose key contains "Charm", in dictionary order.
 * InitializeCharmSlot gives owned charms a toggle callback. Unowned ones get a callback that opens
 * the charm shop and pushes a history entry, which shows the heart bar again if it was visible and
 * reopens the team preview. CheckCharmActivate reads a slot using the charm type's integer value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class Nut_CharmSlotSimulated : MonoBehaviour {

    public delegate void CharmButtonClickedDelegate();

    public static Nut_CharmSlotSimulated instance; 

    /// <summary>
    /// SimulateDummyCharmData gives slot i the index i, so list position and CharmData.index match;
    /// ClickedActiveCharm and CheckCharmActivate index the list by those values.
    /// </summary>
    private List<CharmData> myCharmData = new List<CharmData>();
    /// <summary>
    /// Reassigned for each created entry, so it ends up pointing at the last slot added.
    /// </summary>
    public CharmData simCharmData = new CharmData();

    private int NUMBER_OF_CHARM = 3;
    private int charmIndex = 0;
    private int updateCharmIndex = 0;

    void Awake()
    {
        instance = this;
        SimulateDummyCharmData();
    }

    public void InitializeCharmSlot(CharmButtonGroup charmGroup)
    {
        for(int i = 0 ; i < this.myCharmData.Count ; i ++)
        {
            CharmData tempCharm = this.myCharmData[i];
            if(tempCharm.amount > 0)
            {
                // tempCharm is declared inside the loop body, so each callback captures its own
                // slot.
                charmGroup.SetSlot(tempCharm.index , tempCharm.charmActive ,tempCharm.amount ,delegate ()
                                   {
                    this.ClickedActiveCharm(charmGroup, tempCharm.index); 
                });
            }
            else
            {
                charmGroup.SetSlot(tempCharm.index, tempCharm.charmActive, tempCharm.amount, delegate ()
                                   {
                    
                    // Read at click time, so the history entry restores the heart bar only if it
                    // was showing then.
                    bool isHeartBarShowed = HeartBarContent.instance.gameObject.activeInHierarchy;

                    if (isHeartBarShowed) {
                        HeartBarContent.Hide ();
                    }

                    ShopContent.ShowShop(CenteringShopPoint.Charm);

					BonMonoSinglaton<UIHistoryStack>.instance.AddHistory(delegate()
					  {
                        if (isHeartBarShowed) {
                            HeartBarContent.Show ();
                        }

						TeamPreviewPopup.Show(TeamPreviewPopup.stageClicked);
					});

                });
            }
        }
    }

    /// <summary>
    /// Flips charmActive when amount &gt; 0 and forces it false otherwise, stores the result, and
    /// rebinds the callback so the next click toggles again. For example, amount 2 with active
    /// false becomes true, and amount 0 always gives false.
    /// </summary>
    void ClickedActiveCharm(CharmButtonGroup buttonGroup , int index)
    {

        CharmData tempCharm = this.myCharmData[index];

        MasterAudio.PlaySound("Tap");
        buttonGroup.SetSlot(tempCharm.index, tempCharm.charmActive = (tempCharm.amount > 0) ? (tempCharm.charmActive == true ? false : true) : false, tempCharm.amount, delegate ()
        {
            this.ClickedActiveCharm(buttonGroup, tempCharm.index);
        });
    }

    void SimulateDummyCharmData()
    {
        this.myCharmData.Clear();
        for(int i = 0; i < this.NUMBER_OF_CHARM ; i ++)
        {
            this.simCharmData = new CharmData();
            this.simCharmData.index = i;
            this.simCharmData.amount = 0;
            this.simCharmData.charmActive = false;
            this.myCharmData.Add(this.simCharmData);
        }            
    }

    void SimulateCharmData()
    {
        this.myCharmData.Clear();

        var shopData = ShopData.instance.GetShopItemDict();

        foreach(var item in shopData)
        {
            if(item.Key.Contains("Charm"))
            {
                GenerateCharmData(item.Value , this.charmIndex);
            }
        }
    }

    void GenerateCharmData(ShopData.ShopItem item, int index)
    {
        this.simCharmData = new CharmData();
        this.simCharmData.index = index;
        this.simCharmData.amount = VirtualPurse.instance.currencyDict[item.id].cash;
        this.simCharmData.charmActive = false;
        this.myCharmData.Add(this.simCharmData);
        
        // Increments while at most 3, so the counter goes 0, 1, 2, 3, 4 and then stays at 4.
        if(this.charmIndex <= this.NUMBER_OF_CHARM)
        {
            this.charmIndex++;
        }
    }

    /// <summary>
    /// The n-th "Charm" item in dictionary enumeration order updates slot n, so the list needs at
    /// least as many slots as there are such items.
    /// </summary>
    public void UpdateCharmData()
    {
        this.updateCharmIndex = 0;

        var shopData = ShopData.instance.GetShopItemDict();

        foreach(var item in shopData)
        {
            if(item.Key.Contains("Charm"))
            {
                CheckingCharmData(item.Value , this.updateCharmIndex);
            }
        }
    }

    /// <summary>
    /// Rebinds only owned slots; unowned ones keep the callback InitializeCharmSlot gave them.
    /// </summary>
    public void UpdateCharmUi(CharmButtonGroup charmGroup)
    {
        for(int i = 0 ; i < this.myCharmData.Count ; i ++)
        {
            CharmData tempCharm = this.myCharmData[i];
            if(tempCharm.amount > 0)
            {
                charmGroup.SetSlot(tempCharm.index , tempCharm.charmActive ,tempCharm.amount ,delegate ()
                                   {
                    this.ClickedActiveCharm(charmGroup, tempCharm.index); 
                });
            }
        }
    }

    void CheckingCharmData(ShopData.ShopItem item , int index)
    {
        this.myCharmData[index].amount = VirtualPurse.instance.currencyDict[item.id].cash;

        // The counter moves up by one per Charm item and is reset to 0 at the start of each
        // UpdateCharmData.
        if(this.updateCharmIndex < this.myCharmData.Count)
        {
            this.updateCharmIndex++;
        }
        else
        {
            this.updateCharmIndex = 0;
        }
    }

    /// <summary>
    /// Clears only the data; buttons keep showing their old state until they are rebound.
    /// </summary>
    public void DeactivatedCharm()
    {
        for(int i = 0 ; i < this.myCharmData.Count ; i ++)
        {
            this.myCharmData[i].charmActive = false;
        }
    }
	/// <summary>
	/// Empty returns false without indexing. Other types use their enum integer as the list index,
	/// so CharmType values must line up with slot positions.
	/// </summary>
	public bool CheckCharmActivate(CharmType type)
    {
		if (type == CharmType.Empty)
		{
			return false;
		}
		return this.myCharmData [(int)type].charmActive;
    }
}
