/*
 * Parses a JSON array of gold and gem prices into two parallel arrays and exposes the loader
 * through a static instance set in Awake. Start fills dataInventory, so it is empty until then.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Row i of the file fills index i of both arrays.
/// </summary>
public struct DataInventory
{
	public int[] goldCost;
	public int[] gemCost;

	public DataInventory(int amount)
	{
		goldCost = new int[amount];
		gemCost = new int[amount];
	}
}

public class InventoryDataLoader : MonoBehaviour {

	private const string PARAM_GOLD    = "gold";
	private const string PARAM_GEM     = "gem";

	public	TextAsset		inventoryDataFile;
	public  DataInventory	dataInventory;

	private static InventoryDataLoader	instance = null;
	public static InventoryDataLoader Instance() { return instance; }

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		Init( );
	}

	void Init()
	{
		dataInventory = PhasingInventoryData( inventoryDataFile );
	}

	public DataInventory	PhasingInventoryData( TextAsset _textData )
	{
		List<object> jsonRootObject = new List<object>();
		jsonRootObject = MiniJSON.Json.Deserialize(_textData.text) as List<object>;
		DataInventory tmpData = new DataInventory( jsonRootObject.Count );
		for( int i = 0; i < jsonRootObject.Count; ++ i )
		{
			object boardDataRoot = jsonRootObject[i];
			Dictionary<string, object> boardData = boardDataRoot as Dictionary<string, object>;

			tmpData.gemCost[ i ] =			ParseObject( boardData[ PARAM_GEM ], 0 );
			tmpData.goldCost[ i ] =			ParseObject( boardData[ PARAM_GOLD ], 0 );
		}

		return tmpData;
	}

	/// <summary>
	/// Converts only when the default is an int, using Convert.ChangeType, which throws
	/// OverflowException outside int range. For any other T the default comes back untouched.
	/// </summary>
	private T ParseObject<T>(object _obj , T _default)
	{
		T rtObj = _default;

		if (_default is int)
		{
			rtObj = (T)System.Convert.ChangeType(_obj, typeof(int));
		}

		return rtObj;
	}
}
