/// <summary>One row of the shop table (ShopDataLoader): amount given, cost, "Gold"/"Gem"/real-cash type, description.</summary>
public class DataShop
{
	public int amount;
	public float cost;
	public string type;
	public string description;
}

namespace Flurry
{
	/// <summary>Shop analytics; the asset name goes into the logged event.</summary>
	public struct ShopEvent
	{
		public enum Asset
		{
			None,
			Coins,
			Gems,
			Hearts,
			UnlimitedHearts,
			EarthCharm,
			WindCharm,
			FireCharm
		}
	}
}
