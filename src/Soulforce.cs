/// <summary>
/// Loot entry that also carries a soulforce tier and an element.
/// </summary>
public class Soulforce : Entity
{
    public SoulforceType soulforceType;
    public Element element;
}
