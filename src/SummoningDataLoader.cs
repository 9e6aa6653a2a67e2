using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Parallel arrays: index i holds the gold and gem cost of the same row.
/// </summary>
public struct DataSummon
{
    public int[] goldCost;
    public int[] gemCost;

    public DataSummon(int amount)
    {
        goldCost = new int[amount];
        gemCost = new int[amount];
    }
}


/** Class responsible for retrieving and parsing game data from text files. */
public class SummoningDataLoader : MonoBehaviour
{
    /** The data keys for what each row in the text data file represents. */
    private const string PARAM_GOLD = "gold";
    private const string PARAM_GEM = "gem";
	
	/** The singleton instance for this script. */
	private static SummoningDataLoader instance = null;
		
	/** The singleton accessor. */
	public static SummoningDataLoader Instance()
	{
		return instance;
	}
	
	/** The referance to the text file that contains the summon cost data. */
    public TextAsset summonDataFile_Summon;

    /** The summon cost data */
    public DataSummon dataSummon;

	/** Assigns the instance. */
    private void Awake()
	{
		instance = this;
	}
	
	/** When the instance starts up, load in all the necessary data. */
	void Start ()
	{
		Init ();
	}

	/** Initializes all the data. */
	private void Init()
	{		
		dataSummon = PhasingSummonData(summonDataFile_Summon);
	}
	
	/** Parses the gold and gem cost of each entry in the given data into a DataSummon instance */
	public DataSummon PhasingSummonData(TextAsset _textData)
	{
        List<object> jsons = MiniJSON.Json.Deserialize(_textData.text) as List<object>;
        // Both arrays are sized to the row count before filling.
        DataSummon datasummon = new DataSummon(jsons.Count);
        for (int i = 0; i < jsons.Count; i++)
        {
            object json = jsons[i];
            Dictionary<string,object> jsonCost = json as Dictionary<string, object>;
            datasummon.gemCost[i] = ParseObject(jsonCost[PARAM_GEM], 0);
            datasummon.goldCost[i] = ParseObject(jsonCost[PARAM_GOLD], 0);
        }

        return datasummon;

	}

    /** A generic method that can convert a string value to the given type. */
    private T ParseObject<T>(object _obj, T _default)
    {
        T result = _default;

        if (_default is int)
        {
            result = (T)System.Convert.ChangeType(_obj, typeof(int));

        }
        return result;
    }
}
