using UnityEngine;
using System.Collections.Generic;

/** Class responsible for retrieving and parsing game data from text files. */
public class ReviveDataLoader : MonoBehaviour
{
    /** The data keys for what each row in the text data file represents. */
    private const string PARAM_COST = "cost";

    /** The singleton instance for this script. */
    private static ReviveDataLoader instance = null;

    /** The singleton accessor. */
    public static ReviveDataLoader Instance()
    {
        return instance;
    }

    public TextAsset reviveDataFile;
    [HideInInspector]
    public int[] reviveData;

    /** Assigns the instance. */
    private void Awake()
    {
        instance = this;
    }


    /** Start When the instance starts up, load in all the necessary data. */
    void Start()
	{
		Init ();
	}

	/** Initializes the data. */
	private void Init()
	{
        // One cost per row, in file order, so the array index is the row position.
        reviveData = PhasingReviveData(reviveDataFile);
	}

    /** Parses the cost of each entry in the given data into an array. */
    public int[] PhasingReviveData(TextAsset _textData)
    {
        List<object> jsons = MiniJSON.Json.Deserialize(_textData.text) as List<object>;
        int[] returnVal = new int[jsons.Count];
        for (int i = 0; i < jsons.Count; i++)
        {
            object json = jsons[i];
            Dictionary<string, object> jsonCost = json as Dictionary<string, object>;
            // A row without a cost key throws; the conversion fails on text that is not a number.
            returnVal[i] = ParseObject(jsonCost[PARAM_COST], 0);
        }

        return returnVal;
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
