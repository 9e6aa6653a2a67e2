/// <summary>
/// Loot entry record: item id, drop weight, value and entity type.
/// </summary>
[System.Serializable]
public class Entity
{
    public string itemId;
    public float chance;
    public float value;
    public EntityType type;
}
