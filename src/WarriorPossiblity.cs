/*
 * Holds summon probability tables for gold and gem summons, with one set per world. On Start, for
 * each world's file pair, the gold and gem JSON arrays of entry/possibility pairs are read into
 * dictionaries. Named entries are then copied into fixed-order arrays: ten warrior kinds, five
 * star levels and ten sub-levels. The getters map the world to index 0 to 2 and return the stored
 * array, first reloading that currency's data for every world if it is still null. Values are kept
 * as read and are not scaled to sum to one.
 */
using UnityEngine;
using System.Collections.Generic;

public class WarriorPossiblity : GarnoviaMonoBehaviour
{
    /// <summary>
    /// One gold file and one gem file for a world; their position in stagePossibilitySummonRawFiles
    /// is that world's index.
    /// </summary>
    [System.Serializable]
    public struct PossibilitySummonRawFile
    {
        public TextAsset summonByGoldRawFile;
        public TextAsset summonByGemRawFile;
    }

    /// <summary>
    /// Forest, Desert and Tundra map to indexes 0, 1 and 2 in the getters.
    /// </summary>
    public enum WorldStagePossibility
    {
        Forest,
        Desert,
        Tundra,
    }

    #region Param
    const string PARAM_KEY_ENTRY = "entry";
    const string PARAM_KEY_POSSIBILITY = "possibility";
    #endregion

    /// <summary>
    /// Must hold at most three entries, since each index i writes stageProbabilityData[i], which
    /// has three slots.
    /// </summary>
    public PossibilitySummonRawFile[] stagePossibilitySummonRawFiles;
    public static WarriorPossiblity instance;


    /// <summary>
    /// A value type stored in an array; the loaders assign through stageProbabilityData[i]
    /// directly, which changes the array element in place rather than a copy.
    /// </summary>
    public struct ProbabilityData
    {
        public Dictionary<string, float> summonByGoldDictionary;
        public float[] goldElementProbability;
        public float[] goldStarProbability;
        public float[] goldSubLevelProbability;
        public Dictionary<string, float> summonByGemDictionary;
        public float[] gemElementProbability;
        public float[] gemStarProbability;
        public float[] gemSubLevelProbability;
    }

    /// <summary>
    /// Three slots, one per world; the getters index it from 0 to 2.
    /// </summary>
    public ProbabilityData[] stageProbabilityData = new ProbabilityData[3];
    /// <summary>
    /// Scratch shared by both loaders; each loader overwrites it for every file it reads.
    /// </summary>
    private List<object> tempList = new List<object>();
    private Dictionary<string, object> tempDict = new Dictionary<string, object>();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        LoadGoldData();
        LoadGemData();
    }

    /// <summary>
    /// Returns the stored array itself, ordered stone, poison, bomb, shaman, ice, healer,
    /// lightning, wind, fire, water, so edits by the caller change the shared data.
    /// </summary>
    public float[] GetGoldElementProbability(WorldStagePossibility _world)
    {
        int worldStagePossibility = 0;

        // A value outside the three named worlds leaves index 0, so it reads Forest's data.
        if (_world.Equals(WorldStagePossibility.Forest))
        {
            worldStagePossibility = 0;
        }
        else if (_world.Equals(WorldStagePossibility.Desert))
        {
            worldStagePossibility = 1;
        }
        else if (_world.Equals(WorldStagePossibility.Tundra))
        {
            worldStagePossibility = 2;
        }
        // The reload rebuilds the gold tables of every world, not only the one asked for.
        if (stageProbabilityData[worldStagePossibility].goldElementProbability == null)
        {
            LoadGoldData();
        }
        return stageProbabilityData[worldStagePossibility].goldElementProbability;
    }

    /// <summary>
    /// Five entries, with bystar1 at index 0 through bystar5 at index 4; for Tundra the data comes
    /// from index 2.
    /// </summary>
    public float[] GetGoldStarProbability(WorldStagePossibility _world)
    {
        int worldStagePossibility = 0;

        if (_world.Equals(WorldStagePossibility.Forest))
        {
            worldStagePossibility = 0;
        }
        else if (_world.Equals(WorldStagePossibility.Desert))
        {
            worldStagePossibility = 1;
        }
        else if (_world.Equals(WorldStagePossibility.Tundra))
        {
            worldStagePossibility = 2;
        }
        if (stageProbabilityData[worldStagePossibility].goldStarProbability == null)
        {
            LoadGoldData();
        }
        return stageProbabilityData[worldStagePossibility].goldStarProbability;
    }

    /// <summary>
    /// Ten entries, with bylevel1 at index 0 through bylevel10 at index 9.
    /// </summary>
    public float[] GetGoldSubLevelProbability(WorldStagePossibility _world)
    {
        int worldStagePossibility = 0;

        if (_world.Equals(WorldStagePossibility.Forest))
        {
            worldStagePossibility = 0;
        }
        else if (_world.Equals(WorldStagePossibility.Desert))
        {
            worldStagePossibility = 1;
        }
        else if (_world.Equals(WorldStagePossibility.Tundra))
        {
            worldStagePossibility = 2;
        }
        // Null before the first gold load, or for worlds a load did not reach before throwing; the
        // reload then fills every world.
        if (stageProbabilityData[worldStagePossibility].goldSubLevelProbability == null)
        {
            LoadGoldData();
        }
        return stageProbabilityData[worldStagePossibility].goldSubLevelProbability;
    }

    /// <summary>
    /// Each call recreates every gold dictionary, so reloading cannot collide with keys from an
    /// earlier load; a duplicate within one file still throws from Add.
    /// </summary>
    void LoadGoldData()
    {
        for (int i = 0; i < stagePossibilitySummonRawFiles.Length; i++)
        {
            stageProbabilityData[i].summonByGoldDictionary = new Dictionary<string, float>();
            tempList = MiniJSONDecode.Json.Deserialize(stagePossibilitySummonRawFiles[i].summonByGoldRawFile.text) as List<object>;
            tempDict = new Dictionary<string, object>();
            for (int j = 0; j < tempList.Count; j++)
            {
                object json = tempList[j];
                tempDict = json as Dictionary<string, object>;
                // The possibility is parsed from its text with float.Parse, so a non-numeric value
                // throws FormatException.
                stageProbabilityData[i].summonByGoldDictionary.Add(tempDict[PARAM_KEY_ENTRY].ToString(), float.Parse(tempDict[PARAM_KEY_POSSIBILITY].ToString()));
            }

            // Every gold file must contain all 25 named keys used below, and any missing one
            // throws KeyNotFoundException. The order set here is the order callers index by.
            stageProbabilityData[i].goldElementProbability = new float[]
            {
                stageProbabilityData[i].summonByGoldDictionary["stone"],
                stageProbabilityData[i].summonByGoldDictionary["poison"],
                stageProbabilityData[i].summonByGoldDictionary["bomb"],
                stageProbabilityData[i].summonByGoldDictionary["shaman"],
                stageProbabilityData[i].summonByGoldDictionary["ice"],
                stageProbabilityData[i].summonByGoldDictionary["healer"],
                stageProbabilityData[i].summonByGoldDictionary["lightning"],
                stageProbabilityData[i].summonByGoldDictionary["wind"],
                stageProbabilityData[i].summonByGoldDictionary["fire"],
                stageProbabilityData[i].summonByGoldDictionary["water"]
            };

            // Star weights: 1 star at index 0 up to 5 stars at index 4.
            stageProbabilityData[i].goldStarProbability = new float[]
            {
                stageProbabilityData[i].summonByGoldDictionary["bystar1"],
                stageProbabilityData[i].summonByGoldDictionary["bystar2"],
                stageProbabilityData[i].summonByGoldDictionary["bystar3"],
                stageProbabilityData[i].summonByGoldDictionary["bystar4"],
                stageProbabilityData[i].summonByGoldDictionary["bystar5"],
            };
            stageProbabilityData[i].goldSubLevelProbability = new float[]
            {
                stageProbabilityData[i].summonByGoldDictionary["bylevel1"],
                stageProbabilityData[i].summonByGoldDictionary["bylevel2"],
                stageProbabilityData[i].summonByGoldDictionary["bylevel3"],
                stageProbabilityData[i].summonByGoldDictionary["bylevel4"],
                stageProbabilityData[i].summonByGoldDictionary["bylevel5"],
                stageProbabilityData[i].summonByGoldDictionary["bylevel6"],
                stageProbabilityData[i].summonByGoldDictionary["bylevel7"],
                stageProbabilityData[i].summonByGoldDictionary["bylevel8"],
                stageProbabilityData[i].summonByGoldDictionary["bylevel9"],
                stageProbabilityData[i].summonByGoldDictionary["bylevel10"],
            };

        }
    }
    

    /// <summary>
    /// Same order and sharing as the gold element array, but read from the gem file.
    /// </summary>
    public float[] GetGemElementProbability(WorldStagePossibility _world)
    {
        int worldStagePossibility = 0;

        if (_world.Equals(WorldStagePossibility.Forest))
        {
            worldStagePossibility = 0;
        }
        else if (_world.Equals(WorldStagePossibility.Desert))
        {
            worldStagePossibility = 1;
        }
        else if (_world.Equals(WorldStagePossibility.Tundra))
        {
            worldStagePossibility = 2;
        }
        // A missing gem array reloads gem data for every world and leaves gold data untouched.
        if (stageProbabilityData[worldStagePossibility].gemElementProbability == null)
        {
            LoadGemData();
        }
        return stageProbabilityData[worldStagePossibility].gemElementProbability;
    }

    /// <summary>
    /// Five gem star weights, bystar1 first.
    /// </summary>
    public float[] GetGemStarProbability(WorldStagePossibility _world)
    {
        int worldStagePossibility = 0;

        if (_world.Equals(WorldStagePossibility.Forest))
        {
            worldStagePossibility = 0;
        }
        else if (_world.Equals(WorldStagePossibility.Desert))
        {
            worldStagePossibility = 1;
        }
        else if (_world.Equals(WorldStagePossibility.Tundra))
        {
            worldStagePossibility = 2;
        }
        if (stageProbabilityData[worldStagePossibility].gemStarProbability == null)
        {
            LoadGemData();
        }
        return stageProbabilityData[worldStagePossibility].gemStarProbability;
    }

    /// <summary>
    /// Ten gem sub-level weights, bylevel1 first.
    /// </summary>
    public float[] GetGemSubLevelProbability(WorldStagePossibility _world)
    {
        int worldStagePossibility = 0;

        if (_world.Equals(WorldStagePossibility.Forest))
        {
            worldStagePossibility = 0;
        }
        else if (_world.Equals(WorldStagePossibility.Desert))
        {
            worldStagePossibility = 1;
        }
        else if (_world.Equals(WorldStagePossibility.Tundra))
        {
            worldStagePossibility = 2;
        }
        if (stageProbabilityData[worldStagePossibility].gemSubLevelProbability == null)
        {
            LoadGemData();
        }
        return stageProbabilityData[worldStagePossibility].gemSubLevelProbability;
    }

    /// <summary>
    /// Same layout rules as the gold loader: fresh dictionaries on each call, and all 25 named keys
    /// required in each gem file.
    /// </summary>
    void LoadGemData()
    {
        for (int i = 0; i < stagePossibilitySummonRawFiles.Length; i++)
        {
            stageProbabilityData[i].summonByGemDictionary = new Dictionary<string, float>();
            tempList = MiniJSONDecode.Json.Deserialize(stagePossibilitySummonRawFiles[i].summonByGemRawFile.text) as List<object>;
            tempDict = new Dictionary<string, object>();
            for (int j = 0; j < tempList.Count; j++)
            {
                tempDict = tempList[j] as Dictionary<string, object>;
                // Same parsing as the gold loader: float.Parse on the possibility text, with Add
                // rejecting a repeated entry.
                stageProbabilityData[i].summonByGemDictionary.Add(tempDict[PARAM_KEY_ENTRY].ToString(), float.Parse(tempDict[PARAM_KEY_POSSIBILITY].ToString()));
            }


            // Kept in the same kind order as the gold array, so one index means the same warrior
            // kind for both currencies.
            stageProbabilityData[i].gemElementProbability = new float[]
            {
                stageProbabilityData[i].summonByGemDictionary["stone"],
                stageProbabilityData[i].summonByGemDictionary["poison"],
                stageProbabilityData[i].summonByGemDictionary["bomb"],
                stageProbabilityData[i].summonByGemDictionary["shaman"],
                stageProbabilityData[i].summonByGemDictionary["ice"],
                stageProbabilityData[i].summonByGemDictionary["healer"],
                stageProbabilityData[i].summonByGemDictionary["lightning"],
                stageProbabilityData[i].summonByGemDictionary["wind"],
                stageProbabilityData[i].summonByGemDictionary["fire"],
                stageProbabilityData[i].summonByGemDictionary["water"]
            };

            stageProbabilityData[i].gemStarProbability = new float[]
            {
                stageProbabilityData[i].summonByGemDictionary["bystar1"],
                stageProbabilityData[i].summonByGemDictionary["bystar2"],
                stageProbabilityData[i].summonByGemDictionary["bystar3"],
                stageProbabilityData[i].summonByGemDictionary["bystar4"],
                stageProbabilityData[i].summonByGemDictionary["bystar5"],
            };
            // Gem sub-level weights use the same index order as gold.
            stageProbabilityData[i].gemSubLevelProbability = new float[]
            {
                stageProbabilityData[i].summonByGemDictionary["bylevel1"],
                stageProbabilityData[i].summonByGemDictionary["bylevel2"],
                stageProbabilityData[i].summonByGemDictionary["bylevel3"],
                stageProbabilityData[i].summonByGemDictionary["bylevel4"],
                stageProbabilityData[i].summonByGemDictionary["bylevel5"],
                stageProbabilityData[i].summonByGemDictionary["bylevel6"],
                stageProbabilityData[i].summonByGemDictionary["bylevel7"],
                stageProbabilityData[i].summonByGemDictionary["bylevel8"],
                stageProbabilityData[i].summonByGemDictionary["bylevel9"],
                stageProbabilityData[i].summonByGemDictionary["bylevel10"],
            };

        }
    }
}
