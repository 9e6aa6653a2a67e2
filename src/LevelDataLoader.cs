/*
 * Reads level tables, warrior pickup rates and warrior pickup chances from JSON text assets set in
 * the inspector, and stores the parsed objects in Bon_LevelDataCenter.instance. Awake records this
 * component as the static instance, and Start calls Init, which reads its file lists through that
 * instance. Each parser walks the JSON array row by row and converts fields through the ObjectTo
 * helpers. Those helpers fall back to a default when text does not parse, but a missing key still
 * throws KeyNotFoundException from the row dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using System.Linq;
using System;

public class LevelDataLoader : GarnoviaMonoBehaviour {

	private const string PARAM_KEY_ZONE = "zone";
	private const string PARAM_KEY_THEME = "theme";
	private const string PARAM_KEY_LENGTH = "length";
	private const string PARAM_KEY_FIREBALL = "fireball";
	private const string PARAM_KEY_OBSTACLE_DIFFICULITY = "obstacledifficulty";
	private const string PARAM_KEY_MINION_HP = "minionhp";
	private const string PARAM_KEY_MINIONSTATIC_HP = "minionstatichp";
	private const string PARAM_KEY_MINIONBACK_HP = "minionbackhp";
	private const string PARAM_KEY_NORMAL_PERCENTAGE = "normalpercentage";
	private const string PARAM_KEY_ELEMENTAL_PERCENTAGE = "elementalpercentage";
	private const string PARAM_KEY_BOMB_PERCENTAGE = "bombpercentage";
	private const string PARAM_KEY_STRONG_PERCENTAGE = "strongpercentage";
	private const string PARAM_KEY_BOSS_TYPE = "bosstype";
	private const string PARAM_KEY_BOSS_BEHAVIOR = "bossbehaviour";
	private const string PARAM_KEY_BOSS_BLOCKING = "bossblocking";
	private const string PARAM_KEY_BOSS_HP = "bosshp";
	private const string PARAM_KEY_BOSS_MINION_HP = "bossminionhp";

	public TextAsset[] levelDataFile;
	public TextAsset pickupWarriorPossibilityDataFile;
	public TextAsset[] pickupWarriorPercentage;

	private static LevelDataLoader	_instance;
	public bool resetAllPlayerPrefData = false;

	void Awake()
	{
		_instance = this;
	}

	void Start()
	{
		Init( );
	}

	public static LevelDataLoader GetInstance()
	{
		return _instance;
	}

	/// <summary>
	/// Slot i of each Bon_LevelDataCenter target receives the parse of file i, so file order in the
	/// inspector decides which entry each file becomes.
	/// </summary>
	public void Init()
	{
		Bon_LevelDataCenter ldCentor = Bon_LevelDataCenter.instance;

		for (int _i = 0; _i < _instance.levelDataFile.Length; _i++)
		{
			TextAsset tt = _instance.levelDataFile[ _i ];
			ldCentor.WorldLevelDatas[ _i ] = PhasingZoneData( tt );
		}

		for (int _i = 0; _i < _instance.pickupWarriorPercentage.Length; _i++)
		{
			TextAsset tt = _instance.pickupWarriorPercentage[ _i ];
			ldCentor.WarriorPickupPercentage[ _i ] = PhasingWarriorPickupPercentage( tt );
		}

		TextAsset tt2 = _instance.pickupWarriorPossibilityDataFile;
		ldCentor.WarriorPickupPossibility = PhasingWarriorPickupPossibility( tt2 );
	}

	/// <summary>
	/// One entry per JSON row, with each field stored at the row's index. An int field holding a
	/// decimal such as 2.5 fails Int32.TryParse and becomes 0, while "12" becomes 12.
	/// </summary>
	WorldLevelData PhasingZoneData( TextAsset _textData )
	{
		List<object> loadedJsonData = Json.Deserialize( _textData.text ) as List<object>;
		WorldLevelData tmpData = new WorldLevelData( loadedJsonData.Count );
		for( int i = 0; i < loadedJsonData.Count; ++ i )
		{
			object boardDataRoot = loadedJsonData[i];
			Dictionary<string, object> boardData = boardDataRoot as Dictionary<string, object>;

			tmpData.level[ i ] = 				ObjectToInt( boardData[ "level" ], 0);
			tmpData.theme[ i ] =				ObjectToTheme( boardData[ PARAM_KEY_THEME ], WorldTheme.FOREST );
			tmpData.length[ i ] =				ObjectToInt( boardData[ PARAM_KEY_LENGTH ], 0 );
			
			tmpData.fireball[ i ] =				ObjectToInt( boardData[ PARAM_KEY_FIREBALL ], 0 );
			tmpData.obstacledifficulty[ i ] = 	ObjectToInt( boardData[ PARAM_KEY_OBSTACLE_DIFFICULITY ], 0);
			
			tmpData.veryeasypatternweight[i] = 	ObjectToInt( boardData[ "veryeasypatternweight" ], 0);
			tmpData.easypatternweight[i] = 		ObjectToInt( boardData[ "easypatternweight" ], 0);
			tmpData.mediumpatternweight[i] = 	ObjectToInt( boardData[ "mediumpatternweight" ], 0);
			tmpData.hardpatternweight[i] = 		ObjectToInt( boardData[ "hardpatternweight" ], 0);
			tmpData.veryhardpatternweight[i] = 	ObjectToInt( boardData[ "veryhardpatternweight" ], 0);
			tmpData.connectedweight[i] = 		ObjectToInt( boardData[ "connectedweight" ], 0);
			tmpData.unconnectedweight[i] = 		ObjectToInt( boardData[ "unconnectedweight" ], 0);
			
			tmpData.minionhp[ i ] =				ObjectToInt( boardData[ PARAM_KEY_MINION_HP ], 0 );
			tmpData.minionstatichp[ i ] =		ObjectToInt( boardData[ PARAM_KEY_MINIONSTATIC_HP ], 0 );
			tmpData.minionbackhp[ i ] =			ObjectToInt( boardData[ PARAM_KEY_MINIONBACK_HP ], 0 );
			
			tmpData.normalpercentage[ i ] =		ObjectToFloat( boardData[ PARAM_KEY_NORMAL_PERCENTAGE ], 0 );
			tmpData.elementalpercentage[ i ] =	ObjectToFloat( boardData[ PARAM_KEY_ELEMENTAL_PERCENTAGE ], 0 );
			tmpData.bombpercentage[ i ] =		ObjectToFloat( boardData[ PARAM_KEY_BOMB_PERCENTAGE ], 0 );
			tmpData.strongpercentage[ i ] =		ObjectToFloat( boardData[ PARAM_KEY_STRONG_PERCENTAGE ], 0 );
			
			tmpData.bosstype[ i ] =				ObjectToInt( boardData[ PARAM_KEY_BOSS_TYPE ], 0 );
			tmpData.bossbehaviour[ i ] =		ObjectToInt( boardData[ PARAM_KEY_BOSS_BEHAVIOR ], 0 );
			tmpData.bossblocking[ i ] =			ObjectToBoolean( boardData[ PARAM_KEY_BOSS_BLOCKING ], false );
			tmpData.bosshp[ i ] =				ObjectToInt( boardData[ PARAM_KEY_BOSS_HP ], 0 );
			tmpData.bossminionhp[ i ] =			ObjectToInt( boardData[ PARAM_KEY_BOSS_MINION_HP ], 0 );
			
			tmpData.speed[i] = 					ObjectToFloat( boardData[ "speed" ], 0);

			tmpData.bossReward[i] =				ObjectToInt( boardData[ "bossreward" ], 0);
			tmpData.zoneReward[i] =				ObjectToInt( boardData[ "zonereward" ], 0);
		}

		return tmpData;
	}

	WarriorPickupPercentage PhasingWarriorPickupPercentage( TextAsset _textData )
	{
		List<object> loadedJsonData = Json.Deserialize( _textData.text ) as List<object>;

		// Fixed column count: every row must carry the keys lv1 through lv25, or the indexer
		// throws.
		var WARRIOR_PICKUP_RATE = 25;

		WarriorPickupPercentage tmpData = new WarriorPickupPercentage( loadedJsonData.Count , WARRIOR_PICKUP_RATE );
		for( int i = 0; i < loadedJsonData.Count; ++ i )
		{
			object boardDataRoot = loadedJsonData[i];
			Dictionary<string, object> boardData = boardDataRoot as Dictionary<string, object>;

			for( int j = 0; j < WARRIOR_PICKUP_RATE; ++ j )
			{
				// Column j reads key lv(j+1), so j = 0 reads "lv1" and j = 24 reads "lv25".
				tmpData.level[i, j] = 			ObjectToInt( boardData[ string.Format( "lv{0}", j + 1 ) ], 0);
			}
		}

		return tmpData;
	}

	WarriorPickupPossibility PhasingWarriorPickupPossibility( TextAsset _textData )
	{
		List<object> loadedJsonData = Json.Deserialize( _textData.text ) as List<object>;

		WarriorPickupPossibility tmpData = new WarriorPickupPossibility( loadedJsonData.Count );
		for( int i = 0; i < loadedJsonData.Count; ++ i )
		{
			object boardDataRoot = loadedJsonData[i];
			Dictionary<string, object> boardData = boardDataRoot as Dictionary<string, object>;

			// Enum.Parse matches a WarriorType name case-sensitively or accepts a numeric string,
			// and throws ArgumentException for anything else. The int round trip leaves the value
			// unchanged.
			tmpData.typePossibility[i].type = ( WarriorType )( int ) Enum.Parse( typeof( WarriorType ), boardData["type"].ToString() );
			tmpData.typePossibility[i].possibility = ObjectToInt( boardData[ "possibility" ], 0 );
		}

		// Runs after the loop, so it sees every row's type and possibility.
		tmpData.BuildWarriorIndexing();

		return tmpData;
	}

	int ObjectToInt( object _obj, int _defaultValue )
	{
		int retInt;
		// Parses the text form, so a boxed long 5 and the string "5" both give 5. A JSON null
		// arrives as null and throws from ToString.
		if ( Int32.TryParse( _obj.ToString(), out retInt ) )
		{
			return retInt;
		}

		return _defaultValue;
	}

	bool ObjectToBoolean( object _obj, bool _defaultValue )
	{
		bool retBool;
		// Boolean.TryParse accepts "true" or "false" in any case, so MiniJSON's boxed bool, whose
		// ToString is "True", parses. Values like 1 or "yes" fall back to the default.
		if ( Boolean.TryParse( _obj.ToString(), out retBool ) )
		{
			return retBool;
		}

		return _defaultValue;
	}

	float ObjectToFloat( object _obj, float _defaultValue )
	{
		float retFloat;
		// float.TryParse reads the text with the current culture's number format.
		if ( float.TryParse( _obj.ToString(), out retFloat ) )
		{
			return retFloat;
		}

		return _defaultValue;
	}

	WorldTheme ObjectToTheme( object _obj, WorldTheme _defaultValue )
	{
		// Underscores are removed and case is ignored, so "desert_night" parses as DESERTNIGHT.
		string tmpStr = _obj.ToString().Replace("_", string.Empty);

		// A name matching no member throws ArgumentException instead of returning the default. A
		// numeric string parses to that number even if no member has it.
		WorldTheme enumVal = ( WorldTheme ) ( int ) Enum.Parse ( typeof( WorldTheme ), tmpStr, true );

		if ( enumVal.Equals( WorldTheme.CAVE ) ) { return WorldTheme.CAVE; }
		if ( enumVal.Equals( WorldTheme.DESERT ) ) { return WorldTheme.DESERT; }
		if ( enumVal.Equals( WorldTheme.DESERTNIGHT ) ) { return WorldTheme.DESERTNIGHT; }
		if ( enumVal.Equals( WorldTheme.FOREST ) ) { return WorldTheme.FOREST; }
		if ( enumVal.Equals( WorldTheme.FORESTNIGHT ) ) { return WorldTheme.FORESTNIGHT; }
		if ( enumVal.Equals( WorldTheme.LAVA ) ) { return WorldTheme.LAVA; }
		if ( enumVal.Equals( WorldTheme.TEMPLE ) ) { return WorldTheme.TEMPLE; }
		if ( enumVal.Equals( WorldTheme.TUNDRA ) ) { return WorldTheme.TUNDRA; }
		if ( enumVal.Equals( WorldTheme.TUNDRANIGHT ) ) { return WorldTheme.TUNDRANIGHT; }

		// Reached only for such numeric values outside the nine themes checked above.
		return _defaultValue;
	}
}
