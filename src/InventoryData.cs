/*
 * Looks up elemental charms in the VirtualPurse currency dictionary under the enum name plus "
 * Charm", such as "Fire Charm". A missing key counts as zero charms, and SpendCharm then returns
 * false rather than reading the dictionary.
 */
using System;


//RUNNING SINGLETON
public class InventoryData : BonSinglatonTemplate<InventoryData>
{
	public enum CharmType
	{
		Earth = 0,
		Water = 1,
		Air = 2,
		Fire = 3
	}

    public static bool SpendCharm(CharmType type)
	{
		string charmName = String.Format("{0} Charm",type.ToString());

		if(!BonSinglatonTemplate<VirtualPurse>.instance.currencyDict.ContainsKey(charmName))
		{
			return false;
		}

		return BonSinglatonTemplate<VirtualPurse>.instance.currencyDict[charmName].Spend(1);
	}

	public static int GetCharmAmount(CharmType type)
	{
		string charmName = String.Format("{0} Charm",type.ToString());

		if(!BonSinglatonTemplate<VirtualPurse>.instance.currencyDict.ContainsKey(charmName))
		{
			return 0;
		}

		return BonSinglatonTemplate<VirtualPurse>.instance.currencyDict[charmName].cash;
	}
}
