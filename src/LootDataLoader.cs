/*
 * Turns a JSON array of loot rows into weighted drop tables, with one fixed-size array of zone
 * tables per world (6 Forest, 7 Desert, 8 Tundra), and rolls drops from them. Each row goes to its
 * table by world and zone. Ids starting with "sf" become Soulforce entries whose element comes
 * from the id's fourth character and whose tier comes from their value. After every row is placed,
 * a second pass turns each table's weights into running totals. GetLoots picks a zone table and
 * GetDropedEntity rolls against those totals, so LoadLootData, run from Start, must finish before
 * any drop is asked for.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LootDataLoader : MonoBehaviour
{
    /// <summary>
    /// A value type: code that copies one out of its array must store it back for its changes to
    /// stick.
    /// </summary>
    public struct DropTable
    {
        /** The maximum items to drop for this table entry */
        public int maxDropAmount;
        public float maxDropValue;
        public List<Entity> entities;
        /// <summary>
        /// Running totals of chance, in the same order as entities, so dropValues[j] is the upper
        /// bound for entities[j].
        /// </summary>
        public List<float> dropValues;

        /// <summary>
        /// Rolls maxDropAmount times; each roll takes a float from 0 to maxDropValue and picks the
        /// first entity whose running total is above it. With chances 2, 3 and 5 the totals are 2,
        /// 5 and 10, so a roll of 4.1 picks the second entity. The same entity can be added more
        /// than once, and a maxDropAmount of zero returns an empty list.
        /// </summary>
        public List<Entity> GetDropedEntity()
        {
            List<Entity> returnEntities = new List<Entity>();
            for (int i = 0; i < maxDropAmount; i++)
            {
                float randomNum = UnityEngine.Random.Range(0, maxDropValue);
                for (int j = 0; j < dropValues.Count; j++)
                {
                    // A hit on an entity of type None drops nothing for this roll.
                    if (randomNum < dropValues[j])
                    {
                        if (!entities[j].type.Equals(EntityType.None))
                        {
                            returnEntities.Add(entities[j]);
                        }
                        break;
                    }
                }
            }

            return returnEntities;
        }
    }

    /** 
     * The data keys for what each row in the text data file represents.
     */
    private const string PARAM_ZONE = "zone";
    private const string PARAM_WORLD = "world";
    private const string PARAM_ITEMID = "itemid";
    private const string PARAM_DROPAMOUNT = "dropamount";
    private const string PARAM_VALUE = "value";
    private const string PARAM_WEIGHTING = "weighting";

    /** The singleton instance for this script. */
    private static LootDataLoader _instance;
    public TextAsset lootDataTextAsset;

    private Dictionary<WorldData, DropTable[]> _dropTableDictionary;

    public static LootDataLoader Instance()
    {
        return _instance;
    }

    private void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        LoadLootData(lootDataTextAsset);
    }

    /// <summary>
    /// A text that is not a JSON array logs an error and returns before the tables are touched, so
    /// any earlier tables stay in place.
    /// </summary>
    public void LoadLootData(TextAsset textData)
    {
        List<object> jsonList = MiniJSON.Json.Deserialize(textData.text) as List<object>;
        if (jsonList == null)
        {
            Debug.LogError("Unable to read loot's text data");
            return;
        }

        // These array lengths fix how many zones each world has; a row's zone is a zero-based
        // index into them and must be below the length.
        _dropTableDictionary = new Dictionary<WorldData, DropTable[]>()
        {
            {WorldData.Forest, new DropTable[6]},
            {WorldData.Desert, new DropTable[7]},
            {WorldData.Tundra, new DropTable[8]},
        };

        for (int i = 0; i < jsonList.Count; i++)
        {
            Dictionary<string, object> jsonObj = jsonList[i] as Dictionary<string, object>;
            if (jsonObj != null)
            {
                string itemId = ParseObject(jsonObj[PARAM_ITEMID], string.Empty);
                // The first two characters pick the kind, so every id needs at least two
                // characters, and a soulforce id needs at least four because the fourth is read as
                // its element.
                if (itemId.Substring(0, 2).Equals("sf"))
                {
                    Soulforce soulforce = new Soulforce()
                    {
                        itemId = itemId,
                        value = ParseObject(jsonObj[PARAM_VALUE], 0.0f),
                        chance = ParseObject(jsonObj[PARAM_WEIGHTING], 0.0f),
                        type = EntityType.Soulforce,
                        element = GetSoulForceElement(itemId.Substring(3, 1))
                    };

                    soulforce.soulforceType = GetSoulforceType(soulforce.value);
                    
                    // World and zone are parsed again from the row on each access, and the world
                    // text must match a WorldData name exactly.
                    if(_dropTableDictionary[ParseObject(jsonObj[PARAM_WORLD], WorldData.Forest)][ParseObject(jsonObj[PARAM_ZONE], 0)].entities == null)
                    {
                        _dropTableDictionary[ParseObject(jsonObj[PARAM_WORLD], WorldData.Forest)][ParseObject(jsonObj[PARAM_ZONE], 0)].entities = new List<Entity>();
                    }

                    _dropTableDictionary[ParseObject(jsonObj[PARAM_WORLD], WorldData.Forest)][ParseObject(jsonObj[PARAM_ZONE], 0)].entities.Add(soulforce);
                    // Every soulforce row overwrites the zone's drop amount, so the last one read
                    // for a zone sets it.
                    _dropTableDictionary[ParseObject(jsonObj[PARAM_WORLD], WorldData.Forest)][ParseObject(jsonObj[PARAM_ZONE], 0)].maxDropAmount = ParseObject(jsonObj[PARAM_DROPAMOUNT], 0);
                }
                else
                {
                    _dropTableDictionary[ParseObject(jsonObj[PARAM_WORLD], WorldData.Forest)][ParseObject(jsonObj[PARAM_ZONE], 0)].entities.Add(new Entity()
                        {
                            itemId = itemId,
                            chance = ParseObject(jsonObj[PARAM_WEIGHTING], 0.0f),
                            value = ParseObject(jsonObj[PARAM_VALUE], 0.0f)
                        });
                }
            }
        }

        
        // Second pass, after every row is placed: for each zone table, chances become running
        // totals, so chances 2, 3 and 5 give dropValues 2, 5, 10 and a maxDropValue of 10.
        foreach (var dropTable in _dropTableDictionary)
        {
            for (int j = 0; j < _dropTableDictionary[dropTable.Key].Length; j++)
            {
                // table is a copy of the struct, so the assignment that closes this loop writes it
                // back; without it the new totals would be lost. Writing into an array element
                // leaves the dictionary unchanged, so the foreach stays valid.
                DropTable table = _dropTableDictionary[dropTable.Key][j];
                
                table.dropValues = new List<float>();
                table.maxDropValue = 0;

                for (int i = 0; i < table.entities.Count; i++)
                {
                    table.maxDropValue += table.entities[i].chance;
                    table.dropValues.Add(table.maxDropValue);
                }

                _dropTableDictionary[dropTable.Key][j] = table;
            }
        }
    }


    /// <summary>
    /// Tiers by value: below 10 is Shard, 10 up to below 20 is Minor, and 20 or more is Major, so
    /// 9.5 gives Shard and 20 gives Major.
    /// </summary>
    public SoulforceType GetSoulforceType(float value)
    {
        if (value < 10)
        {
            return SoulforceType.Shard;
        }
        else if (value < 20)
        {
            return SoulforceType.Minor;
        }
        else
        {
            return SoulforceType.Major;
        }
    }

    private Element GetSoulForceElement(string itemId)
    {
        Element element = Element.None;

        if (itemId.Equals("e"))
        {
            element = Element.Earth;
        }
        else if (itemId.Equals("f"))
        {
            element = Element.Fire;
        }
        else if (itemId.Equals("w"))
        {
            element = Element.Water;
        }
        else if (itemId.Equals("a"))
        {
            element = Element.Wind;
        }

        return element;
    }

    public List<Entity> GetLoots(WorldData currentWorld, int currentZone)
    {
        // The boss drop asks for zone+1 (up to 10); zones past a world's table use its last one.
        DropTable[] tables = _dropTableDictionary[currentWorld];
        // Forest has 6 tables, so zone 9 reads index Min(9, 5) = 5 and zone 3 reads index 3.
        return tables[Mathf.Min(currentZone, tables.Length - 1)].GetDropedEntity();
    }

    /// <summary>
    /// The runtime type of the default only selects the conversion. The default is returned
    /// unchanged only when T matches none of the listed types, and input that cannot be converted
    /// throws instead of falling back.
    /// </summary>
    private T ParseObject<T>(object obj, T _default)
    {
        T result = _default;

        if (_default is float)
        {
            result = (T)System.Convert.ChangeType(obj, typeof(float));

        }
        else if (_default is int)
        {
            result = (T)System.Convert.ChangeType(obj, typeof(int));

        }
        else if (_default is Element)
        {
            result = (T)Enum.Parse(typeof(T), obj.ToString());

        }
        else if (_default is WorldData)
        {
            result = (T)Enum.Parse(typeof(T), obj.ToString());

        }
        else if (_default is SoulforceType)
        {
            result = (T)Enum.Parse(typeof(T), obj.ToString());

        }
        else if (_default is string)
        {
            result = (T)System.Convert.ChangeType(obj, typeof(string));
        }

        return result;
    }

}
