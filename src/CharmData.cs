/// <summary>
/// One charm slot: its index, how many the player owns, and whether it is toggled on.
/// </summary>
public class CharmData
{
    public int index;
    public int amount;
    public bool charmActive;
}
