using UnityEngine;
using System.Collections.Generic;

/** Class responsible for retrieving and parsing game data from text files. */
public class ShopDataLoader : MonoBehaviour
{
    /** The data keys for what each row in the text data file represents. */
    public const string PARAM_ID = "id";
    public const string PARAM_AMOUNT = "amount";
    public const string PARAM_COST = "cost";
    public const string PARAM_TYPE = "type";
    /// <summary>
    /// The description is read from the key "bouns", which must match the data file spelling.
    /// </summary>
    public const string PARAM_DESCRIPTION = "bouns";
    public const string PARAM_Earth_Charm = "Earth Charm";
    public const string PARAM_Air_Charm = "Air Charm";
    public const string PARAM_Fire_Charm = "Fire Charm";
    public const string PARAM_Coin_0 = "Gold 0";
    public const string PARAM_Coin_1 = "Gold 1";
    public const string PARAM_Coin_2 = "Gold 2";
    public const string PARAM_Coin_3 = "Gold 3";
    public const string PARAM_Coin_4 = "Gold 4";
    public const string PARAM_Gem_0 = "Gem 0";
    public const string PARAM_Gem_1 = "Gem 1";
    public const string PARAM_Gem_2 = "Gem 2";
    public const string PARAM_Gem_3 = "Gem 3";
    public const string PARAM_Gem_4 = "Gem 4";
    public const string PARAM_HEART_0 = "Heart 0";
    public const string PARAM_HEART_1 = "Heart 1";
    public const string PARAM_HEART_TIME_REDUCTION = "Heart Time Reduction";

    /** The singleton instance for this script. */
    private static ShopDataLoader instance = null;

    /** The singleton accessor. */
    public static ShopDataLoader Instance()
    {
        return instance;
    }

    /** The file reference containing all the items data */
    public TextAsset dataShopDataFile;

    /** The shop data */
    public Dictionary<string, DataShop> dataShops;

    /** Assigns the instance. */
    private void Awake()
    {
        instance = this;
    }


    /** Start When the instance starts up, load in all the necessary data. */
    void Start()
    {
        Init();
    }

    /** Initializes the data. */
    private void Init()
    {
        dataShops = PhasingShopData(dataShopDataFile);
    }

    /** Parses each entry of the given data into a DataShop instance, keyed by its id. */
    public Dictionary<string, DataShop> PhasingShopData(TextAsset _textData)
    {
        List<object> jsons = MiniJSON.Json.Deserialize(_textData.text) as List<object>;

        Dictionary<string, DataShop> datashops = new Dictionary<string, DataShop>();
        DataShop dataShop;
        for(int i=0;i<jsons.Count;i++)
        {
            object json = jsons[i];
            dataShop = new DataShop();
            Dictionary<string, object> jsonShopData = json as Dictionary<string, object>;
            dataShop.amount = ParseObject(jsonShopData[PARAM_AMOUNT], 0);
            // Cost is a float while amount is an int, so fractional amounts fail to convert.
            dataShop.cost = ParseObject(jsonShopData[PARAM_COST], 0.0f);
            dataShop.type = ParseObject(jsonShopData[PARAM_TYPE], string.Empty);
            dataShop.description = ParseObject(jsonShopData[PARAM_DESCRIPTION], string.Empty);
            string key = ParseObject(jsonShopData[PARAM_ID], string.Empty);
            // Ids act as keys, so a repeated id throws when added.
            datashops.Add(key, dataShop);
        }
        return datashops;
    }

    /** A generic method that can convert a string value to the given type. */
    private T ParseObject<T>(object _obj, T _default)
    {
        T result = _default;

        if (_default is int)
        {
            result = (T)System.Convert.ChangeType(_obj, typeof(int));

        }
        else if (_default is float)
        {
            result = (T)System.Convert.ChangeType(_obj, typeof(float));

        }
        else if (_default is string)
        {
            result = (T)System.Convert.ChangeType(_obj, typeof(string));

        }          

        return result;
    }
}
