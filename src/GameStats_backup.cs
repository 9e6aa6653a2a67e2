/*
 * Holds level-by-level stat tables for four main characters and eight warrior kinds as public
 * static arrays of structs, filled when the class loads from the inline initializers below. Static
 * getters return one entry by zero-based index, so any code can read stats without a reference to
 * this component. When the component's Start runs, six of the warrior tables are overwritten entry
 * by entry from JSON text assets. Values read before that moment come from the initializers, and
 * values read after it come from the assets. Awake keeps the component's GameObject alive across
 * scene loads.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Component that holds the JSON assets assigned in the Inspector. The tables themselves are
/// static, so every instance shares them and they do not belong to any one instance; a second
/// instance's Start would overwrite the same arrays again.
/// </summary>
public class GameStats_backup : MonoBehaviour {
	
	public TextAsset ramaData;
	/// <summary>
	/// Start parses the six assets from here down, stoneData through windData. Each one must hold a
	/// top-level JSON array of objects whose keys match the names Start reads, such as
	/// _internal_lvl, _lvl, _attack_speed, _attack_power, _name and one kind-specific key like
	/// _arrow_count.
	/// </summary>
	public TextAsset stoneData;
	public TextAsset poisonData;
	public TextAsset bombData;
	public TextAsset iceData;
	public TextAsset lightningData;
	public TextAsset windData;
	/// <summary>
	/// One level of a main character. It is a value type, so every getter returns a copy, and
	/// changing a field on the returned value leaves the table entry untouched.
	/// </summary>
	public struct MainCharacterData
	{
		public int lvl;
		/// <summary>
		/// Position of the entry in its row. lvl does not always match it: in row 3, internal_lvl
		/// 12 carries lvl 2, and in rows 1 and 2 the entries from internal_lvl 21 on carry lvl 10.
		/// </summary>
		public int internal_lvl;
		public float attack_speed;
		public float attack_power;
		public string name;
		/// <summary>
		/// In the initializer this is 1 or 2 in rows 0, 1 and 3, and 10 or 15 in row 2.
		/// </summary>
		public int abillity_lvl;
		/// <summary>
		/// In the initializer the last entry of each row has 0 here. In rows 1 and 2, every entry
		/// from index 19 onward is also 0.
		/// </summary>
		public int upgrade_cost;
		/// <summary>
		/// Arguments come in the order internal_lvl, then lvl, which is not the field order. For
		/// example, new MainCharacterData(12,2,0.2f,25.0f,"Mighty Lak",1,10300) sets internal_lvl
		/// 12 and lvl 2.
		/// </summary>
		public MainCharacterData(int _internal_lvl,int _lvl, float _attack_speed, float _attack_power, string _name,int _abillity_lvl,int _upgrade_cost)
		{
			lvl = _lvl;
			internal_lvl = _internal_lvl;
			attack_speed = _attack_speed;
			attack_power = _attack_power;
			name = _name;
			abillity_lvl =_abillity_lvl;
			upgrade_cost = _upgrade_cost;
		}
	}
	/// <summary>
	/// One level of the stone warrior. Its table has 50 entries in five named tiers of ten. lvl
	/// counts 1 to 10 inside each tier, while internal_lvl runs 1 to 50 across the whole table.
	/// </summary>
	public struct StoneWarriorData
	{
		public int lvl;
		public int internal_lvl;
		public float attack_speed;
		public float attack_power;
		public string name;
		/// <summary>
		/// In the initializer this is 1 for internal levels 1 to 30 and 2 for 31 to 50. Start can
		/// replace it from the _arrow_count key.
		/// </summary>
		public int arrow_count;
		/// <summary>
		/// Same argument order as the other structs: internal_lvl first. (11,1,...) gives
		/// internal_lvl 11 and lvl 1, the first "Master Stone Warrior" entry.
		/// </summary>
		public StoneWarriorData(int _internal_lvl,int _lvl, float _attack_speed, float _attack_power, string _name,int _arrow_count)
		{
			lvl = _lvl;
			internal_lvl = _internal_lvl;
			attack_speed = _attack_speed;
			attack_power = _attack_power;
			name = _name;
			arrow_count =_arrow_count;
		}
	}
	/// <summary>
	/// One level of the poison warrior, with the same five-tier, 50-entry layout as the stone
	/// warrior.
	/// </summary>
	public struct PoisonWarriorData
	{
		public int lvl;
		public int internal_lvl;
		public float attack_speed;
		public float attack_power;
		public string name;
		/// <summary>
		/// An int that steps 10, 15, 20, 20, 30 across the five tiers in the initializer. Start
		/// reads it from _hp_reduction_procentage.
		/// </summary>
		public int hp_reduction_procentage;
		public PoisonWarriorData(int _internal_lvl,int _lvl, float _attack_speed, float _attack_power, string _name,int _hp_reduction_procentage)
		{
			lvl = _lvl;
			internal_lvl = _internal_lvl;
			attack_speed = _attack_speed;
			attack_power = _attack_power;
			name = _name;
			hp_reduction_procentage = _hp_reduction_procentage;
		}
	}
	/// <summary>
	/// One level of the bomb warrior. Every initializer entry has attack_speed 1.4, so only
	/// attack_power and the radius field change with level.
	/// </summary>
	public struct BombWarriorData
	{
		public int lvl;
		public int internal_lvl;
		public float attack_speed;
		public float attack_power;
		public string name;
		/// <summary>
		/// Steps 35, 40, 45, 55, 65 across the five tiers in the initializer. Start reads it from
		/// _extra_radius_procentage.
		/// </summary>
		public int extra_radius_procentage;
		public BombWarriorData(int _internal_lvl,int _lvl, float _attack_speed, float _attack_power, string _name,int _extra_radius_procentage)
		{
			lvl = _lvl;
			internal_lvl = _internal_lvl;
			attack_speed = _attack_speed;
			attack_power = _attack_power;
			name = _name;
			extra_radius_procentage = _extra_radius_procentage;
		}
	}
	/// <summary>
	/// One level of the shaman. Unlike the other warrior structs it has no attack_speed or
	/// attack_power. Its table has only three tiers, 30 entries in all.
	/// </summary>
	public struct ShamanWarriorData
	{
		public int lvl;
		public int internal_lvl;
		/// <summary>
		/// Rises by exactly one per entry in the initializer, from 35 at internal_lvl 1 to 64 at
		/// internal_lvl 30. No asset reloads this table, so these values stay in force.
		/// </summary>
		public int increase_power_procentage;
		public string name;
		/// <summary>
		/// 4 in every initializer entry.
		/// </summary>
		public int warriors_amount;
		/// <summary>
		/// The argument order differs from the other warrior structs: internal_lvl, lvl,
		/// increase_power_procentage, name, then warriors_amount.
		/// </summary>
		public ShamanWarriorData(int _internal_lvl,int _lvl, int _increase_power_procentage, string _name,int _warriors_amount)
		{
			lvl = _lvl;
			internal_lvl = _internal_lvl;
			increase_power_procentage = _increase_power_procentage;
			name = _name;
			warriors_amount = _warriors_amount;
		}
	}
	/// <summary>
	/// One level of the ice warrior, with the same five-tier, 50-entry layout as the stone warrior.
	/// </summary>
	public struct IceWarriorData
	{
		public int lvl;
		public int internal_lvl;
		public float attack_speed;
		public float attack_power;
		public string name;
		/// <summary>
		/// Steps 70, 75, 80, 80, 90 across the tiers in the initializer. Start reads it from
		/// _diffusion_damage_procentage.
		/// </summary>
		public int diffusion_damage_procentage;
		public IceWarriorData(int _internal_lvl,int _lvl, float _attack_speed, float _attack_power, string _name,int _diffusion_damage_procentage)
		{
			lvl = _lvl;
			internal_lvl = _internal_lvl;
			attack_speed = _attack_speed;
			attack_power = _attack_power;
			name = _name;
			diffusion_damage_procentage = _diffusion_damage_procentage;
		}
	}
	/// <summary>
	/// One level of the healer. It has no attack fields, and its table has 30 entries that no asset
	/// reloads.
	/// </summary>
	public struct HealerWarriorData
	{
		public int lvl;
		public int internal_lvl;
		public string name;
		/// <summary>
		/// Rises by one per entry in the initializer, from 20 at internal_lvl 1 to 49 at
		/// internal_lvl 30.
		/// </summary>
		public int revival_chance;
		public HealerWarriorData(int _internal_lvl,int _lvl, string _name,int _revival_chance)
		{
			lvl = _lvl;
			internal_lvl = _internal_lvl;
			name = _name;
			revival_chance = _revival_chance;
		}
	}
	/// <summary>
	/// One level of the lightning warrior. GetLightningWarriorData and the lightningData loop in
	/// Start both work on the lightingWarriors array.
	/// </summary>
	public struct LightingWarriorData
	{
		public int lvl;
		public int internal_lvl;
		public float attack_speed;
		public float attack_power;
		public string name;
		/// <summary>
		/// Steps 1, 1, 2, 3, 4 across the five tiers in the initializer. Start reads it from
		/// _beams.
		/// </summary>
		public int beams;
		public LightingWarriorData(int _internal_lvl,int _lvl, float _attack_speed, float _attack_power, string _name,int _beams)
		{
			lvl = _lvl;
			internal_lvl = _internal_lvl;
			attack_speed = _attack_speed;
			attack_power = _attack_power;
			name = _name;
			beams = _beams;
		}
	}
	/// <summary>
	/// One level of the wind warrior, with the same five-tier, 50-entry layout as the stone
	/// warrior.
	/// </summary>
	public struct WindWarriorData
	{
		public int lvl;
		public int internal_lvl;
		public float attack_speed;
		public float attack_power;
		public string name;
		/// <summary>
		/// Steps 8, 14, 20, 20, 26 across the tiers in the initializer. Start reads it from
		/// _chance_to_destroy_obstacle.
		/// </summary>
		public int chance_to_destroy_obstacle;
		public WindWarriorData(int _internal_lvl,int _lvl, float _attack_speed, float _attack_power, string _name,int _chance_to_destroy_obstacle)
		{
			lvl = _lvl;
			internal_lvl = _internal_lvl;
			attack_speed = _attack_speed;
			attack_power = _attack_power;
			name = _name;
			chance_to_destroy_obstacle = _chance_to_destroy_obstacle;
		}
	}


	/// <summary>
	/// Rectangular table indexed [character, level slot], fixed by the initializer at 4 rows of 30.
	/// Rows 0 to 3 are named Rama, Hanuman, Pipek and Lak. Start does not rewrite it, so these
	/// literals remain its contents. Name strings change at tier boundaries; for example, row 0
	/// switches from "Rama" to "Master Rama" at index 5. Names are stored exactly as written,
	/// including the trailing space in the "Ultra Lak " and "Supreme Lak " entries, so string
	/// comparisons must match that.
	/// </summary>
	public static MainCharacterData[,] mainCharacters = 	{
											 	   			{ new MainCharacterData(1,1,0.3f, 10.0f,"Rama",1  ,100    ), new MainCharacterData(2,2,0.3f, 11.0f,"Rama"  	    ,1 	,320  ), new MainCharacterData(3,3,0.3f, 12.0f,"Rama"  	          ,1   ,640   ),new MainCharacterData(4,4,0.3f, 13.0f,"Rama" 		      ,1 	,1040   ),new MainCharacterData(5,5,0.3f, 14.0f,"Rama"    	,1 	,1520   ),
														new MainCharacterData(6,6,0.3f, 15.0f,"Master Rama" ,1 	,2070   ),new MainCharacterData(7,7,0.3f, 16.0f,"Master Rama" 	,1 	,2680   ), new MainCharacterData(8,8,0.3f, 17.0f,"Master Rama"  ,1 	,3360   ), new MainCharacterData(9,9,0.3f, 18.0f,"Master Rama"  ,1 	,4110  ),new MainCharacterData(10,10,0.3f, 19.0f,"Master Rama"  ,1    ,4910   ),
														new MainCharacterData(11,11,0.3f, 20.0f,"Master Rama"  ,1    ,5780   ), new MainCharacterData(12,12,0.3f, 25.0f,"Mighty Rama",1   ,6700  ), new MainCharacterData(13,13,0.3f, 30.0f,"Mighty Rama",1   ,7670   ), new MainCharacterData(14,14,0.3f, 35.0f,"Mighty Rama",1  ,8700  ), new MainCharacterData(15,15,0.3f, 40.0f,"Mighty Rama"   ,1 ,9790   ),
														new MainCharacterData(16,16,0.3f, 45.0f,"Mighty Rama"   ,1 ,10920),new MainCharacterData(17,17,0.3f, 50.0f,"Mighty Rama" ,1  ,12110  ), new MainCharacterData(18,18,0.3f, 55.0f,"Mighty Rama" ,1  ,13340), new MainCharacterData(19,19,0.3f, 60.0f,"Mighty Rama"   ,1 ,14620),new MainCharacterData(20,20,0.3f, 70.0f,"Ultra Rama"  ,2  ,15960   ),
														new MainCharacterData(21,21,0.3f, 80.0f,"Ultra Rama"  ,2  ,17340   ), new MainCharacterData(22,22,0.3f, 90.0f,"Ultra Rama" ,2  ,18760  ), new MainCharacterData(23,23,0.3f, 100.0f,"Ultra Rama",2  ,20230  ), new MainCharacterData(24,24,0.3f, 110.0f,"Ultra Rama" ,2 ,21750  ),new MainCharacterData(25,25,0.3f, 120.0f,"Ultra Rama"   ,2 ,23320),
														new MainCharacterData(26,26,0.3f, 130.0f,"Ultra Rama"  ,2  ,24920  ), new MainCharacterData(27,27,0.3f, 140.0f,"Ultra Rama"  ,2  ,26570  ), new MainCharacterData(28,28,0.3f, 150.0f,"Ultra Rama" ,2  ,28270 ), new MainCharacterData(29,29,0.3f, 160.0f,"Ultra Rama" ,2   ,30000  ),new MainCharacterData(30,30,0.3f, 180.0f,"Supreme Rama" ,2   ,0   ),
														   	   			},
														{ new MainCharacterData(1,1,0.3f, 10.0f,"Hanuman"		  	  ,1  ,200     ), new MainCharacterData(2,2,0.3f, 11.0f,"Hanuman" 	,1 		,600 ), new MainCharacterData(3,3,0.3f, 12.0f,"Hanuman" 	   , 1 	,1100  ), new MainCharacterData(4,4,0.3f, 13.0f,"Hanuman" , 1 	,1900 ), new MainCharacterData(5,5,0.3f, 14.0f,"Hanuman"       ,1 	,2800  ),
														new MainCharacterData(6,6,0.3f, 15.0f,"Master Hanuman"  ,1  ,3800     ), new MainCharacterData(7,7,0.3f, 16.0f,"Master Hanuman" ,1 	,5000 ), new MainCharacterData(8,8,0.3f, 17.0f,"Master Hanuman" 	,1 	,6400  ), new MainCharacterData(9,9,0.3f, 18.0f,"Master Hanuman" 	  ,1  ,7900 ), new MainCharacterData(10,10,0.3f, 19.0f,"Master Hanuman" ,1  ,9500  ),
														new MainCharacterData(11,11,0.3f, 20.0f,"Master Hanuman" ,2  ,11300  ), new MainCharacterData(12,12,0.3f, 25.0f,"Mighty Hanuman",2 ,13200 ), new MainCharacterData(13,13,0.3f, 30.0f,"Mighty Hanuman" ,2 ,15200 ), new MainCharacterData(14,14,0.3f, 35.0f,"Mighty Hanuman" ,2 ,17400 ), new MainCharacterData(15,15,0.3f, 40.0f,"Mighty Hanuman"    ,2 ,19700 ), 
														new MainCharacterData(16,16,0.3f, 45.0f,"Mighty Hanuman"    ,2 ,22100),new MainCharacterData(17,17,0.3f, 50.0f,"Mighty Hanuman",2 ,24600 ), new MainCharacterData(18,18,0.3f, 55.0f,"Mighty Hanuman" ,2  ,27300 ), new MainCharacterData(19,19,0.3f, 60.0f,"Mighty Hanuman" ,2  ,30000),new MainCharacterData(20,20,0.3f, 80.0f,"Ultra Hanuman"  ,2  ,0   ),
														new MainCharacterData(21,10,0.3f, 38.0f,"Ultra Hanuman"  ,2 ,0     ), new MainCharacterData(22,10,0.3f, 38.0f,"Ultra Hanuman" ,2  ,0  ), new MainCharacterData(23,10,0.3f, 38.0f,"Ultra Hanuman" ,2  ,0  ), new MainCharacterData(24,10,0.3f, 38.0f,"Ultra Hanuman" ,2 ,0 ),new MainCharacterData(25,10,0.3f, 38.0f,"Ultra Hanuman"   ,2 ,0 ),
														new MainCharacterData(26,10,0.3f, 38.0f,"Ultra Hanuman"  ,2 ,0    ), new MainCharacterData(27,10,0.3f, 38.0f,"Ultra Hanuman" ,2 ,0 ), new MainCharacterData(28,10,0.3f, 38.0f,"Ultra Hanuman" ,2 ,0 ), new MainCharacterData(29,10,0.3f, 38.0f,"Ultra Hanuman" ,2 ,0 ),new MainCharacterData(30,10,0.3f, 38.0f,"Ultra Hanuman",2 ,0 ),
														    },
														{ new MainCharacterData(1,1,0.4f, 10.0f,"Pipek" 	 		,10 ,300), new MainCharacterData(2,2,0.4f, 11.0f,"Pipek"  	,10 ,900), new MainCharacterData(3,3,0.4f, 12.0f,"Pipek" 	  ,10 ,1900), new MainCharacterData(4,4,0.4f, 13.0f,"Pipek"         ,10 ,3100), new MainCharacterData(5,5,0.4f, 14.0f,"Pipek"           ,10 ,4600),
														new MainCharacterData(6,6,0.4f, 15.0f,"Master Pipek"   ,10 ,6300   ), new MainCharacterData(7,7,0.4f, 16.0f,"Master Pipek"  ,10 ,8300), new MainCharacterData(8,8,0.4f, 17.0f,"Master Pipek"  ,10 ,10600), new MainCharacterData(9,9,0.4f, 18.0f,"Master Pipek"   ,10 ,13100), new MainCharacterData(10,10,0.4f, 19.0f,"Master Pipek"   ,10 ,15800),
														new MainCharacterData(11,11,0.4f, 20.0f,"Master Pipek"  ,10 ,18700), new MainCharacterData(12,12,0.4f, 25.0f,"Mighty Pipek",10 ,21900), new MainCharacterData(13,13,0.4f, 30.0f,"Mighty Pipek" ,10 ,23500), new MainCharacterData(14,14,0.4f, 35.0f,"Mighty Pipek",10 ,28900), new MainCharacterData(15,15,0.4f, 40.0f,"Mighty Pipek"   ,10 ,32700), 
														new MainCharacterData(16,16,0.4f, 45.0f,"Mighty Pipek"   ,10 ,36700 ),new MainCharacterData(17,17,0.4f, 50.0f,"Mighty Pipek",10 ,41000), new MainCharacterData(18,18,0.4f, 55.0f,"Mighty Pipek",10 ,45400), new MainCharacterData(19,19,0.4f, 60.0f,"Mighty Pipek" ,10 ,50000),new MainCharacterData(20,200,0.4f, 80.0f,"Ultra Pipek"  ,15,0),
														new MainCharacterData(21,10,0.4f, 33.0f,"Ultra Pipek"  ,15 ,0), new MainCharacterData(22,10,0.4f, 33.0f,"Ultra Pipek" ,15 ,0), new MainCharacterData(23,10,0.4f, 33.0f,"Ultra Pipek" ,15 ,0), new MainCharacterData(24,10,0.4f, 33.0f,"Ultra Pipek" ,15 ,0),new MainCharacterData(25,10,0.4f, 33.0f,"Ultra Pipek"   ,15 ,0),
														new MainCharacterData(26,10,0.4f, 33.0f,"Ultra Pipek"  ,15 ,0), new MainCharacterData(27,10,0.4f, 33.0f,"Ultra Pipek" ,15 ,0), new MainCharacterData(28,10,0.4f, 33.0f,"Ultra Pipek" ,15 ,0), new MainCharacterData(29,10,0.4f, 33.0f,"Ultra Pipek" ,15 ,0),new MainCharacterData(30,10,0.4f, 33.0f,"Ultra Pipek",15 ,0),
														    },
														{ new MainCharacterData(1,1,0.2f, 10.0f,"Lak" 			,1  ,200), new MainCharacterData(2,2,0.2f, 11.0f,"Lak"  	,1 ,500 ), new MainCharacterData(3,3,0.2f, 12.0f,"Lak" 	    ,1 ,900 ), new MainCharacterData(4,4,0.2f, 13.0f,"Lak"     ,1  ,1500), new MainCharacterData(5,5,0.2f, 14.0f,"Lak"    ,1   ,2200 ),
														new MainCharacterData(6,6,0.2f, 15.0f,"Master Lak"  ,1   ,3000), new MainCharacterData(7,7,0.2f, 16.0f,"Master Lak"  ,1 ,3900 ), new MainCharacterData(8,8,0.2f, 17.0f,"Master Lak" ,1 ,5000), new MainCharacterData(9,9,0.2f, 18.0f,"Master Lak" ,1  ,6100 ), new MainCharacterData(10,10,0.2f, 19.0f,"Master Lak" ,1  ,7400),
														new MainCharacterData(11,11,0.2f, 20.0f,"Master Lak"  ,1 ,8800), new MainCharacterData(12,2,0.2f, 25.0f,"Mighty Lak" ,1 ,10300), new MainCharacterData(13,3,0.2f, 30.0f,"Mighty Lak" ,1 ,11800), new MainCharacterData(14,4,0.2f, 35.0f,"Mighty Lak"  ,1 ,13500 ), new MainCharacterData(15,5,0.2f, 40.0f,"Mighty Lak"  ,1,15300), 
														new MainCharacterData(16,6,0.2f, 45.0f,"Mighty Lak"  ,1 ,17200 ), new MainCharacterData(17,7,0.2f, 50.0f,"Mighty Lak" ,1 ,19200 ), new MainCharacterData(18,8,0.2f, 55.0f,"Mighty Lak" ,1 ,21200), new MainCharacterData(19,9,0.2f, 60.0f,"Mighty Lak" ,1  ,23400),new MainCharacterData(20,10,0.2f, 70.0f,"Ultra Lak " ,1 ,25700 ),
														new MainCharacterData(20,10,0.2f, 80.0f,"Ultra Lak " ,1  ,28000 ), new MainCharacterData(20,10,0.2f, 90.0f,"Ultra Lak " ,1  ,30500 ), new MainCharacterData(20,10,0.2f, 100.0f,"Ultra Lak " ,1  ,33000 ), new MainCharacterData(20,10,0.2f, 110.0f,"Ultra Lak " ,1  ,35600), new MainCharacterData(20,10,0.2f, 120.0f,"Ultra Lak " ,1 ,38300 ),
														new MainCharacterData(20,10,0.2f, 130.0f,"Ultra Lak " ,1  ,41100 ), new MainCharacterData(20,10,0.2f, 140.0f,"Ultra Lak " ,1  ,44000 ), new MainCharacterData(20,10,0.2f, 150.0f,"Ultra Lak " ,1  ,47000 ), new MainCharacterData(20,10,0.2f, 160.0f,"Ultra Lak " ,1  ,50000), new MainCharacterData(30,10,0.2f, 180.0f,"Supreme Lak " ,2  ,0)
														    	}
														};


	/// <summary>
	/// Index i holds internal_lvl i+1, so GetStoneWarriorData(10) returns internal_lvl 11, lvl 1.
	/// attack_power grows by 1 per level through the first two tiers (10 to 29), then by 2, 4 and 6
	/// per level: 31 to 49, 53 to 89, and 95 to 149. Start replaces entries 0 to n-1, where n is
	/// the length of the JSON list in stoneData.
	/// </summary>
	public static StoneWarriorData[] stoneWarriors = {	  new StoneWarriorData(1,1,0.3f, 10.0f,"Stone Warrior",1 	   ),  new StoneWarriorData(2,2,0.3f, 11.0f,"Stone Warrior",1 	),  new StoneWarriorData(3,3,0.3f, 12.0f,"Stone Warrior",1 	),  new StoneWarriorData(4,4,0.3f, 13.0f,"Stone Warrior",1 	),   new StoneWarriorData(5,5,0.3f, 14.0f,"Stone Warrior",1 	),
														  new StoneWarriorData(6,6,0.3f, 15.0f,"Stone Warrior",1 	   ),  new StoneWarriorData(7,7,0.3f, 16.0f,"Stone Warrior",1 	),  new StoneWarriorData(8,8,0.3f, 17.0f,"Stone Warrior",1 	),  new StoneWarriorData(9,9,0.3f, 18.0f,"Stone Warrior",1 	),   new StoneWarriorData(10,10,0.3f, 19.0f,"Stone Warrior",1 	),

														  new StoneWarriorData(11,1,0.3f,  20.0f,"Master Stone Warrior",1 ) ,  new StoneWarriorData(12,2,0.3f,  21.0f,"Master Stone Warrior",1) ,  new StoneWarriorData(13,3,0.3f,  22.0f,"Master Stone Warrior",1) , new StoneWarriorData(14,4,0.3f,  23.0f,"Master Stone Warrior",1) ,    new StoneWarriorData(15,5,0.3f,  24.0f,"Master Stone Warrior",1) ,
													      new StoneWarriorData(16,6,0.3f,  25.0f,"Master Stone Warrior",1) ,    new StoneWarriorData(17,7,0.3f,  26.0f,"Master Stone Warrior",1) ,   new StoneWarriorData(18,8,0.3f,  27.0f,"Master Stone Warrior",1) , new StoneWarriorData(19,9,0.3f,  28.0f,"Master Stone Warrior",1) , new StoneWarriorData(20,10,0.3f,  29.0f,"Master Stone Warrior",1) ,

														  new StoneWarriorData(21,1,0.3f,  31.0f,"Mighty Stone Warrior",1) ,  new StoneWarriorData(22,2,0.3f,  33.0f,"Mighty Stone Warrior",1) , new StoneWarriorData(23,3,0.3f,  35.0f,"Mighty Stone Warrior",1) , new StoneWarriorData(24,4,0.3f,  37.0f,"Mighty Stone Warrior",1) , new StoneWarriorData(25,5,0.3f,  39.0f,"Mighty Stone Warrior",1) ,
													      new StoneWarriorData(26,6,0.3f,  41.0f,"Mighty Stone Warrior",1) ,    new StoneWarriorData(27,7,0.3f,  43.0f,"Mighty Stone Warrior",1) ,  new StoneWarriorData(28,8,0.3f,  45.0f,"Mighty Stone Warrior",1) , new StoneWarriorData(29,9,0.3f,  47.0f,"Mighty Stone Warrior",1) , new StoneWarriorData(30,10,0.3f, 49.0f,"Mighty Stone Warrior",1) , 

														  new StoneWarriorData(31,1,0.3f,  53.0f,"Ultra Stone Warrior",2) ,    new StoneWarriorData(32,2,0.3f,  57.0f,"Ultra Stone Warrior",2) ,    new StoneWarriorData(33,3,0.3f,  61.0f,"Ultra Stone Warrior",2) ,   new StoneWarriorData(34,4,0.3f,  65.0f,"Ultra Stone Warrior",2) ,    new StoneWarriorData(35,5,0.3f,  69.0f,"Ultra Stone Warrior",2) ,
													      new StoneWarriorData(36,6,0.3f,  73.0f,"Ultra Stone Warrior",2) ,    new StoneWarriorData(37,7,0.3f,  77.0f,"Ultra Stone Warrior",2) ,    new StoneWarriorData(38,8,0.3f,  81.0f,"Ultra Stone Warrior",2) ,    new StoneWarriorData(39,9,0.3f,  85.0f,"Ultra Stone Warrior",2) ,    new StoneWarriorData(40,10,0.3f, 89.0f,"Ultra Stone Warrior",2) , 

														  new StoneWarriorData(41,1,0.3f,  95.0f,"Supreme Stone Warrior",2) , new StoneWarriorData(42,2,0.3f, 101.0f,"Supreme Stone Warrior",2) ,  new StoneWarriorData(43,3,0.3f, 107.0f,"Supreme Stone Warrior",2) , new StoneWarriorData(44,4,0.3f, 113.0f,"Supreme Stone Warrior",2) , new StoneWarriorData(45,5,0.3f, 119.0f,"Supreme Stone Warrior",2) ,
													      new StoneWarriorData(46,6,0.3f, 125.0f,"Supreme Stone Warrior",2) ,  new StoneWarriorData(47,7,0.3f, 131.0f,"Supreme Stone Warrior",2) ,  new StoneWarriorData(48,8,0.3f, 137.0f,"Supreme Stone Warrior",2) , new StoneWarriorData(49,9,0.3f, 143.0f,"Supreme Stone Warrior",2) , new StoneWarriorData(50,10,0.3f,149.0f,"Supreme Stone Warrior",2) 
													     
};

	

	/// <summary>
	/// attack_speed is 0.3 for indices 0 to 29 and 0.5 from index 30. attack_power steps by 1 from
	/// 5 to 24, by 2 from 26 to 44, by 5 from 49 to 94, and by 10 from 104 to 194. Start overwrites
	/// entries from poisonData.
	/// </summary>
	public static PoisonWarriorData[] poisonWarriors = {	  new PoisonWarriorData(1,1, 0.3f,  5.0f,"Poison Warrior",10 )  , new PoisonWarriorData(2,2, 0.3f,   6.0f,"Poison Warrior",10 )  ,new PoisonWarriorData(3,3, 0.3f,  7.0f,"Poison Warrior",10 ) ,  new PoisonWarriorData(4,4, 0.3f,  8.0f,"Poison Warrior",10 ) ,  new PoisonWarriorData(5,5, 0.3f,  9.0f,"Poison Warrior",10 ) ,
													      new PoisonWarriorData(6,6, 0.3f,  10.0f,"Poison Warrior",10 ),   new PoisonWarriorData(7,7, 0.3f,  11.0f,"Poison Warrior",10 ), new PoisonWarriorData(8,8, 0.3f,  12.0f,"Poison Warrior",10 ) , new PoisonWarriorData(9,9, 0.3f,  13.0f,"Poison Warrior",10 ) , new PoisonWarriorData(10,10, 0.3f,  14.0f,"Poison Warrior",10 ) ,

													      new PoisonWarriorData(11,1, 0.3f,  15.0f,"Master Poison Warrior",15 ) ,   new PoisonWarriorData(12,2, 0.3f,  16.0f,"Master Poison Warrior",15 ),   new PoisonWarriorData(13,3, 0.3f,  17.0f,"Master Poison Warrior",15 ), new PoisonWarriorData(14,4, 0.3f,  18.0f,"Master Poison Warrior",15 ),  new PoisonWarriorData(15,5, 0.3f,  19.0f,"Master Poison Warrior",15 ),
														  new PoisonWarriorData(16,6, 0.3f,  20.0f,"Master Poison Warrior",15 ),  new PoisonWarriorData(17,7, 0.3f,  21.0f,"Master Poison Warrior",15 ), new PoisonWarriorData(18,8, 0.3f,  22.0f,"Master Poison Warrior",15 ), new PoisonWarriorData(19,9, 0.3f,  23.0f,"Master Poison Warrior",15 ), new PoisonWarriorData(20,10, 0.3f, 24.0f,"Master Poison Warrior",15 ) ,

														  new PoisonWarriorData(21,1, 0.3f,   26.0f,"Mighty Poison Warrior",20 ) , new PoisonWarriorData(22,2, 0.3f,  28.0f,"Mighty Poison Warrior",20 ) , new PoisonWarriorData(23,3, 0.3f,  30.0f,"Mighty Poison Warrior",20 ), new PoisonWarriorData(24,4, 0.3f,  32.0f,"Mighty Poison Warrior",20 ) , new PoisonWarriorData(25,5, 0.3f,  34.0f,"Mighty Poison Warrior",20 ),
														  new PoisonWarriorData(26,6, 0.3f,  36.0f,"Mighty Poison Warrior",20 ),  new PoisonWarriorData(27,7, 0.3f,  38.0f,"Mighty Poison Warrior",20 ), new PoisonWarriorData(28,8, 0.3f,  40.0f,"Mighty Poison Warrior",20 ),  new PoisonWarriorData(29,9, 0.3f,  42.0f,"Mighty Poison Warrior",20 ), new PoisonWarriorData(30,10, 0.3f, 44.0f,"Mighty Poison Warrior",20 ),

														  new PoisonWarriorData(31,1,0.5f, 49.0f,"Ultra Poison Warrior",20) , new PoisonWarriorData(32,2,  0.5f, 54.0f,"Ultra Poison Warrior",20 ),  new PoisonWarriorData(33,3,  	0.5f, 59.0f,"Ultra Poison Warrior",20 ) , new PoisonWarriorData(34,4,   0.5f, 64.0f,"Ultra Poison Warrior",20 ) , new PoisonWarriorData(35,5,  0.5f, 69.0f,"Ultra Poison Warrior",20 ) ,
													      new PoisonWarriorData(36,6,0.5f, 74.0f,"Ultra Poison Warrior",20 ),   new PoisonWarriorData(37,7,  0.5f, 79.0f,"Ultra Poison Warrior",20 ) , new PoisonWarriorData(38,8,  0.5f, 84.0f,"Ultra Poison Warrior",20 ) , new PoisonWarriorData(39,9,  0.5f, 89.0f,"Ultra Poison Warrior",20 ), new PoisonWarriorData(40,10,   0.5f, 94.0f,"Ultra Poison Warrior",20 ) ,

														  new PoisonWarriorData(41,1,  0.5f, 104.0f,"Supreme Poison Warrior",30 ),  new PoisonWarriorData(42,2,  0.5f, 114.0f,"Supreme Poison Warrior",30 ),  new PoisonWarriorData(43,3,  0.5f, 124.0f,"Supreme Poison Warrior",30 ), new PoisonWarriorData(44,4, 0.5f, 134.0f,"Supreme Poison Warrior",30 ), new PoisonWarriorData(45,5,  0.5f, 144.0f,"Supreme Poison Warrior",30 ),
													      new PoisonWarriorData(46,6,0.5f, 154.0f,"Supreme Poison Warrior",30 ),   new PoisonWarriorData(47,7,  0.5f, 164.0f,"Supreme Poison Warrior",30 ) , new PoisonWarriorData(48,8,  0.5f, 174.0f,"Supreme Poison Warrior",30 ) , new PoisonWarriorData(49,9,  0.5f, 184.0f,"Supreme Poison Warrior",30 ), new PoisonWarriorData(50,10, 0.5f, 194.0f,"Supreme Poison Warrior",30 )
													    };


	/// <summary>
	/// attack_power starts at 10 and grows by 5 per level up to 155 at index 29. It then grows by
	/// 10 from 165 to 255 and by 25 from 280 to 505. Start overwrites entries from bombData.
	/// </summary>
	public static BombWarriorData[] bombWarriors = {          new BombWarriorData(1,1,1.4f,  10.0f,"Bomb Warrior",35  ), new BombWarriorData(2,2,1.4f, 15.0f,"Bomb Warrior",35 ), new BombWarriorData(3,3,1.4f,  20.0f,"Bomb Warrior",35 ), new BombWarriorData(4,4,1.4f,  25.0f,"Bomb Warrior",35 ), new BombWarriorData(5,5,1.4f, 30.0f,"Bomb Warrior",35 ),
														  new BombWarriorData(6,6,1.4f,  35.0f,"Bomb Warrior",35 ), new BombWarriorData(7,7,1.4f,  40.0f,"Bomb Warrior",35 ), new BombWarriorData(8,8,1.4f,  45.0f,"Bomb Warrior",35 ), new BombWarriorData(9,9,1.4f,  50.0f,"Bomb Warrior",35 ), new BombWarriorData(10,10,1.4f, 55.0f,"Bomb Warrior",35 ),

														  new BombWarriorData(11,1,1.4f,  60.0f,"Master Bomb Warrior",40) , new BombWarriorData(12,2,1.4f,  65.0f,"Master Bomb Warrior",40) , new BombWarriorData(13,3,1.4f,  70.0f,"Master Bomb Warrior",40), new BombWarriorData(14,4,1.4f,  75.0f,"Master Bomb Warrior",40), new BombWarriorData(15,5,1.4f, 80.0f,"Master Bomb Warrior",40),
													      new BombWarriorData(16,6,1.4f, 85.0f,"Master Bomb Warrior",40),  new BombWarriorData(17,7,1.4f,  90.0f,"Master Bomb Warrior",40), new BombWarriorData(18,8,1.4f,  95.0f,"Master Bomb Warrior",40), new BombWarriorData(19,9,1.4f,  100.0f,"Master Bomb Warrior",40), new BombWarriorData(20,10,1.4f, 105.0f,"Master Bomb Warrior",40) ,

														  new BombWarriorData(21,1,1.4f,  110.0f,"Mighty Bomb Warrior",45) , new BombWarriorData(22,2,1.4f, 115.0f,"Mighty Bomb Warrior",45) , new BombWarriorData(23,3,1.4f,  120.0f,"Mighty Bomb Warrior",45), new BombWarriorData(24,4,1.4f,  125.0f,"Mighty Bomb Warrior",45), new BombWarriorData(25,5,1.4f, 130.0f,"Mighty Bomb Warrior",45),
														  new BombWarriorData(26,6,1.4f, 135.0f,"Mighty Bomb Warrior",45),  new BombWarriorData(27,7,1.4f, 140.0f,"Mighty Bomb Warrior",45), new BombWarriorData(28,8,1.4f, 145.0f,"Mighty Bomb Warrior",45), new BombWarriorData(29,9,1.4f, 150.0f,"Mighty Bomb Warrior",45), new BombWarriorData(30,10,1.4f,155.0f,"Mighty Bomb Warrior",45)  ,

														  new BombWarriorData(31,1,1.4f, 165.0f,"Ultra Bomb Warrior",55),  new BombWarriorData(32,2,1.4f, 175.0f,"Ultra Bomb Warrior",55) ,new BombWarriorData(33,3,1.4f, 185.0f,"Ultra Bomb Warrior",55), new BombWarriorData(34,4,1.4f,  195.0f,"Ultra Bomb Warrior",55), new BombWarriorData(35,5,1.4f, 205.0f,"Ultra Bomb Warrior",55),
													      new BombWarriorData(36,6,1.4f, 215.0f,"Ultra Bomb Warrior",55),  new BombWarriorData(37,7,1.4f, 225.0f,"Ultra Bomb Warrior",55), new BombWarriorData(38,8,1.4f, 235.0f,"Ultra Bomb Warrior",55) ,new BombWarriorData(39,9,1.4f, 245.0f,"Ultra Bomb Warrior",55) ,new BombWarriorData(40,10,1.4f, 255.0f,"Ultra Bomb Warrior",55),

														  new BombWarriorData(41,1,1.4f, 280.0f,"Supreme Bomb Warrior",65) , new BombWarriorData(42,2,1.4f, 305.0f,"Supreme Bomb Warrior",65) ,new BombWarriorData(43,3,1.4f, 330.0f,"Supreme Bomb Warrior",65), new BombWarriorData(44,4,1.4f, 355.0f,"Supreme Bomb Warrior",65), new BombWarriorData(45,5,1.4f, 380.0f,"Supreme Bomb Warrior",65),
													      new BombWarriorData(46,6,1.4f, 405.0f,"Supreme Bomb Warrior",65),new BombWarriorData(47,7,1.4f, 430.0f,"Supreme Bomb Warrior",65) ,new BombWarriorData(48,8,1.4f, 455.0f,"Supreme Bomb Warrior",65) ,new BombWarriorData(49,9,1.4f, 480.0f,"Supreme Bomb Warrior",65),new BombWarriorData(50,10,1.4f, 505.0f,"Supreme Bomb Warrior",65)
													             
};



	/// <summary>
	/// 30 entries in three tiers, so valid ids run 0 to 29. Every name carries a trailing space,
	/// for example "Shaman " and "Master Shaman ", and this is the text callers receive.
	/// </summary>
	public static ShamanWarriorData[] shamanWarriors = {   new ShamanWarriorData(1,1,35,"Shaman ",4) ,new ShamanWarriorData(2,2,36,"Shaman ",4) ,new ShamanWarriorData(3,3,37,"Shaman " ,4) ,new ShamanWarriorData(4,4,38,"Shaman " ,4) ,new ShamanWarriorData(5,5, 39 ,"Shaman "  ,4)	,
														new ShamanWarriorData(6,6,40,"Shaman " ,4) ,new ShamanWarriorData(7,7,41,"Shaman " ,4),new ShamanWarriorData(8,8,42,"Shaman " ,4),new ShamanWarriorData(9,9,43,"Shaman " ,4),new ShamanWarriorData(10,10,44,"Shaman " ,4),

														new ShamanWarriorData(11,1,45,"Master Shaman " ,4 ),new ShamanWarriorData(12,2,46,"Master Shaman " ,4),new ShamanWarriorData(13,3,47,"Master Shaman " ,4),new ShamanWarriorData(14,4,48,"Master Shaman " ,4), new ShamanWarriorData(15,5,49,"Master Shaman " ,4),
														new ShamanWarriorData(16,6,50,"Master Shaman " ,4),new ShamanWarriorData(17,7,51,"Master Shaman " ,4),new ShamanWarriorData(18,8,52,"Master Shaman " ,4),new ShamanWarriorData(19,9,53,"Master Shaman " ,4),new ShamanWarriorData(20,10,54,"Master Shaman " ,4),

														new ShamanWarriorData(21,1,55,"Mighty Shaman " ,4 ),new ShamanWarriorData(22,2,56,"Mighty Shaman " ,4),new ShamanWarriorData(23,3,57,"Mighty Shaman " ,4),new ShamanWarriorData(24,4,58,"Mighty Shaman " ,4), new ShamanWarriorData(25,5,59,"Mighty Shaman " ,4),
														new ShamanWarriorData(26,6,60,"Mighty Shaman " ,4),new ShamanWarriorData(27,7,61,"Mighty Shaman " ,4),new ShamanWarriorData(28,8,62,"Mighty Shaman " ,4),new ShamanWarriorData(29,9,63,"Mighty Shaman " ,4),new ShamanWarriorData(30,10,64,"Mighty Shaman " ,4)
													
                                             };




	/// <summary>
	/// Same attack_speed and attack_power progression as poisonWarriors: 0.3 until index 29, then
	/// 0.5, with power running 5 to 194. Only the tier-specific diffusion value and the names
	/// differ. Start overwrites entries from iceData.
	/// </summary>
	public static IceWarriorData[] iceWarriors = {new IceWarriorData(1,1, 0.3f,   5.0f,"Ice Warrior",70  ) , new IceWarriorData(2,2, 0.3f,  6.0f,"Ice Warrior",70  ) , new IceWarriorData(3,3, 0.3f,  7.0f,"Ice Warrior",70  ) , new IceWarriorData(4,4, 0.3f,  8.0f,"Ice Warrior",70  ) , new IceWarriorData(5,5, 0.3f,  9.0f,"Ice Warrior",70  ),
													  new IceWarriorData(6,6, 0.3f,   10.0f,"Ice Warrior",70  ), new IceWarriorData(7,7, 0.3f,  11.0f,"Ice Warrior",70  ), new IceWarriorData(8,8, 0.3f,  12.0f,"Ice Warrior",70  ), new IceWarriorData(9,9, 0.3f,  13.0f,"Ice Warrior",70  ), new IceWarriorData(10,10, 0.3f,  14.0f,"Ice Warrior",70  ) ,

													  new IceWarriorData(11,1, 0.3f,   15.0f,"Master Ice Warrior",75  ), new IceWarriorData(12,2, 0.3f,   16.0f,"Master Ice Warrior",75  ),new IceWarriorData(13,3, 0.3f,  17.0f,"Master Ice Warrior",75  ),new IceWarriorData(14,4, 0.3f,  18.0f,"Master Ice Warrior",75  ),new IceWarriorData(15,5, 0.3f,  19.0f,"Master Ice Warrior",75  ) ,
														new IceWarriorData(16,6, 0.3f,  20.0f,"Master Ice Warrior",75  ), new IceWarriorData(17,7, 0.3f,  21.0f,"Master Ice Warrior",75  ), new IceWarriorData(18,8, 0.3f,  22.0f,"Master Ice Warrior",75  ), new IceWarriorData(19,9, 0.3f,  23.0f,"Master Ice Warrior",75  ), new IceWarriorData(20,10, 0.3f,  24.0f,"Master Ice Warrior",75  ) ,

													  	new IceWarriorData(21,1, 0.3f,   26.0f,"Mighty Ice Warrior",80  ), new IceWarriorData(22,2, 0.3f,  28.0f,"Mighty Ice Warrior",80  ),new IceWarriorData(23,3, 0.3f,  30.0f,"Mighty Ice Warrior",80  ),new IceWarriorData(24,4, 0.3f,  32.0f,"Mighty Ice Warrior",80  ),new IceWarriorData(25,5, 0.3f,  34.0f,"Mighty Ice Warrior",80) ,
													  	new IceWarriorData(26,6, 0.3f,  36.0f,"Mighty Ice Warrior",80  ), new IceWarriorData(27,7, 0.3f,  38.0f,"Mighty Ice Warrior",80  ), new IceWarriorData(28,8, 0.3f,  40.0f,"Mighty Ice Warrior",80  ), new IceWarriorData(29,9, 0.3f,  42.0f,"Mighty Ice Warrior",80  ), new IceWarriorData(30,10, 0.3f,  44.0f,"Mighty Ice Warrior",80  ) ,
													  
													  	new IceWarriorData(31,1, 0.5f,   49.0f,"Ultra Ice Warrior",80  ) , new IceWarriorData(32,2,  0.5f,  54.0f,"Ultra Ice Warrior",80  ), new IceWarriorData(33,3, 0.5f,  59.0f,"Ultra Ice Warrior",80  ), new IceWarriorData(34,4, 0.5f,  64.0f,"Ultra Ice Warrior",80  ), new IceWarriorData(35,5, 0.5f,  69.0f,"Ultra Ice Warrior",80  ) ,
													  	new IceWarriorData(36,6, 0.5f,   74.0f,"Ultra Ice Warrior",80  ), new IceWarriorData(37,7, 0.5f,  79.0f,"Ultra Ice Warrior",80  ) ,new IceWarriorData(38,8, 0.5f,  84.0f,"Ultra Ice Warrior",80  ) ,new IceWarriorData(39,9, 0.5f,  89.0f,"Ultra Ice Warrior",80 ) ,new IceWarriorData(40,10, 0.5f,  94.0f,"Ultra Ice Warrior",80  ) ,

													  	new IceWarriorData(41,1, 0.5f,   104.0f,"Supreme Ice Warrior",90  ), new IceWarriorData(42,2, 0.5f,   114.0f,"Supreme Ice Warrior",90  ), new IceWarriorData(43,3, 0.5f,  124.0f,"Supreme Ice Warrior",90  ), new IceWarriorData(44,4, 0.5f,  134.0f,"Supreme Ice Warrior",90  ), new IceWarriorData(45,5, 0.5f,  144.0f,"Supreme Ice Warrior",90  ) ,
													  	new IceWarriorData(46,6, 0.5f,  154.0f,"Supreme Ice Warrior",90  ), new IceWarriorData(47,7, 0.5f,  164.0f,"Supreme Ice Warrior",90  ), new IceWarriorData(48,8, 0.5f,  174.0f,"Supreme Ice Warrior",90  ), new IceWarriorData(49,9, 0.5f,  184.0f,"Supreme Ice Warrior",90 ),new IceWarriorData(50,10, 0.5f,  194.0f,"Supreme Ice Warrior",90  )
													
														};


	/// <summary>
	/// 30 entries in three tiers, so valid ids run 0 to 29. Names end with a trailing space, as in
	/// the shaman table.
	/// </summary>
	public static HealerWarriorData[] healerWarriors = {  new HealerWarriorData(1,1,"Healer ",20) , new HealerWarriorData(2,2,"Healer ",21), new HealerWarriorData(3,3,"Healer ",22) , new HealerWarriorData(4,4,"Healer ",23), new HealerWarriorData(5,5,"Healer ",24), 
														  new HealerWarriorData(6,6,"Healer ",25) , new HealerWarriorData(7,7,"Healer ",26), new HealerWarriorData(8,8,"Healer ",27) , new HealerWarriorData(9,9,"Healer ",28), new HealerWarriorData(10,10,"Healer ",29),

														  new HealerWarriorData(11,1,"Master Healer ",30) , new HealerWarriorData(12,2,"Master Healer ",31) , new HealerWarriorData(13,3,"Master Healer ",32) , new HealerWarriorData(14,4,"Master Healer ",33), new HealerWarriorData(15,5,"Master Healer ",34) ,
														  new HealerWarriorData(16,6,"Master Healer ",35) , new HealerWarriorData(17,7,"Master Healer ",36) , new HealerWarriorData(18,8,"Master Healer ",37) ,new HealerWarriorData(19,9,"Master Healer ",38)  ,new HealerWarriorData(20,10,"Master Healer ",39),

														  new HealerWarriorData(21,1,"Mighty Healer ",40) , new HealerWarriorData(22,2,"Mighty Healer ",41) , new HealerWarriorData(23,3,"Mighty Healer ",42) , new HealerWarriorData(24,4,"Mighty Healer ",43),new HealerWarriorData(25,5,"Mighty Healer ",44) ,
														  new HealerWarriorData(26,6,"Mighty Healer ",45) , new HealerWarriorData(27,7,"Mighty Healer ",46) , new HealerWarriorData(28,8,"Mighty Healer ",47) , new HealerWarriorData(29,9,"Mighty Healer ",48), new HealerWarriorData(30,10,"Mighty Healer ",49)
													      };
	
	/// <summary>
	/// attack_speed is 0.7 throughout. attack_power does not rise monotonically across tiers: index
	/// 19 has 110 and index 20 has 85. Each tier restarts lower and then climbs, by 5 per level in
	/// the first three tiers and by 10 in the last two. Start overwrites entries from
	/// lightningData.
	/// </summary>
	public static LightingWarriorData[] lightingWarriors = {  new LightingWarriorData(1,1, 0.7f,  15.0f,"Lighting Warrior",1  ), new LightingWarriorData(2,2, 0.7f,  20.0f,"Lighting Warrior",1  ), new LightingWarriorData(3,3, 0.7f,  25.0f,"Lighting Warrior",1  ), new LightingWarriorData(4,4, 0.7f,  30.0f,"Lighting Warrior",1  ), new LightingWarriorData(5,5, 0.7f,  35.0f,"Lighting Warrior",1  ),
														new LightingWarriorData(6,6, 0.7f,  40.0f,"Lighting Warrior",1  ), new LightingWarriorData(7,7, 0.7f,  45.0f,"Lighting Warrior",1  ), new LightingWarriorData(8,8, 0.7f,  50.0f,"Lighting Warrior",1  ), new LightingWarriorData(9,9, 0.7f,  55.0f,"Lighting Warrior",1  ), new LightingWarriorData(10,10, 0.7f,  60.0f,"Lighting Warrior",1  ),

														new LightingWarriorData(11,1, 0.7f,  65.0f,"Master Lighting Warrior",1  ), new LightingWarriorData(12,2, 0.7f,  70.0f,"Master Lighting Warrior",1  ), new LightingWarriorData(13,3, 0.7f,  75.0f,"Master Lighting Warrior",1  ) , new LightingWarriorData(14,4, 0.7f,  80.0f,"Master Lighting Warrior",1  ), new LightingWarriorData(15,5, 0.7f,  85.0f,"Master Lighting Warrior",1  ),
														new LightingWarriorData(16,6, 0.7f,  90.0f,"Master Lighting Warrior",1  ), new LightingWarriorData(17,7, 0.7f,  95.0f,"Master Lighting Warrior",1  ), new LightingWarriorData(18,8, 0.7f,  100.0f,"Master Lighting Warrior",1  ), new LightingWarriorData(19,9, 0.7f,  105.0f,"Master Lighting Warrior",1  ), new LightingWarriorData(20,10, 0.7f, 110.0f,"Master Lighting Warrior",1  ),

														new LightingWarriorData(21,1, 0.7f,  85.0f,"Mighty Lighting Warrior",2  ), new LightingWarriorData(22,2, 0.7f,  90.0f,"Mighty Lighting Warrior",2  ), new LightingWarriorData(23,3, 0.7f,  95.0f,"Mighty Lighting Warrior",2  ), new LightingWarriorData(24,4, 0.7f,  100.0f,"Mighty Lighting Warrior",2  ), new LightingWarriorData(25,5, 0.7f,  105.0f,"Mighty Lighting Warrior",2  ),
														new LightingWarriorData(26,6, 0.7f,  110.0f,"Mighty Lighting Warrior",2  ), new LightingWarriorData(27,7, 0.7f,  115.0f,"Mighty Lighting Warrior",2  ), new LightingWarriorData(28,8, 0.7f,  120.0f,"Mighty Lighting Warrior",2  ), new LightingWarriorData(29,9, 0.7f,  125.0f,"Mighty Lighting Warrior",2  ), new LightingWarriorData(30,10, 0.7f,130.0f,"Mighty Lighting Warrior",2  ),

														new LightingWarriorData(31,1, 0.7f,  105.0f,"Ultra Lighting Warrior",3  ), new LightingWarriorData(32,2, 0.7f,  115.0f,"Ultra Lighting Warrior",3 ) , new LightingWarriorData(33,3, 0.7f,  125.0f,"Ultra Lighting Warrior",3  ), new LightingWarriorData(34,4, 0.7f,  135.0f,"Ultra Lighting Warrior",3  ), new LightingWarriorData(35,5, 0.7f,  145.0f,"Ultra Lighting Warrior",3  ),
														new LightingWarriorData(36,6, 0.7f,  155.0f,"Ultra Lighting Warrior",3  ), new LightingWarriorData(37,7, 0.7f,  165.0f,"Ultra Lighting Warrior",3  ), new LightingWarriorData(38,8, 0.7f,  175.0f,"Ultra Lighting Warrior",3  ), new LightingWarriorData(39,9, 0.7f,  185.0f,"Ultra Lighting Warrior",3  ), new LightingWarriorData(40,10, 0.7f, 195.0f,"Ultra Lighting Warrior",3  ),

														new LightingWarriorData(41,1, 0.7f,  145.0f,"Supreme Lighting Warrior",4  ), new LightingWarriorData(42,2, 0.7f, 155.0f,"Supreme Lighting Warrior",4  ), new LightingWarriorData(43,3, 0.7f, 165.0f,"Supreme Lighting Warrior",4 ), new LightingWarriorData(44,4, 0.7f, 175.0f,"Supreme Lighting Warrior",4  ) ,new LightingWarriorData(45,5, 0.7f,  185.0f,"Supreme Lighting Warrior",4 ) ,
														new LightingWarriorData(46,6, 0.7f, 195.0f,"Supreme Lighting Warrior",4  ) , new LightingWarriorData(47,7, 0.7f, 205.0f,"Supreme Lighting Warrior",4  ), new LightingWarriorData(48,8, 0.7f, 215.0f,"Supreme Lighting Warrior",4 ), new LightingWarriorData(49,9, 0.7f,  225.0f,"Supreme Lighting Warrior",4 ), new LightingWarriorData(50,10, 0.7f, 235.0f,"Supreme Lighting Warrior",4 )
														};


	/// <summary>
	/// attack_power rises every second level rather than every level. For example, indices 0 and 1
	/// both have 5 and indices 2 and 3 both have 6. In the last two tiers the step is 2 and then 3
	/// per pair. Start overwrites entries from windData.
	/// </summary>
	public static WindWarriorData[] windWarriors = {   new WindWarriorData(1,1, 0.2f,   5.0f,"Wind Warrior",8  )   ,new WindWarriorData(2,2, 0.2f,   5.0f,"Wind Warrior",8  ) ,new WindWarriorData(3,3, 0.2f,   6.0f,"Wind Warrior",8  ) ,   new WindWarriorData(4,4, 0.2f,   6.0f,"Wind Warrior",8  ) , new WindWarriorData(5,5, 0.2f,   7.0f,"Wind Warrior",8  ) ,
													  new WindWarriorData(6,6, 0.2f,   7.0f,"Wind Warrior",8  ),    new WindWarriorData(7,7, 0.2f,  8.0f,"Wind Warrior",8  ) , new WindWarriorData(8,8, 0.2f,  8.0f,"Wind Warrior",8  )  , new WindWarriorData(9,9, 0.2f,  9.0f,"Wind Warrior",8  ) , new WindWarriorData(10,10, 0.2f,  9.0f,"Wind Warrior",8  ) ,

													  new WindWarriorData(11,1, 0.2f,  10.0f,"Master Wind Warrior",14  ) , new WindWarriorData(12,2, 0.2f,  10.0f,"Master Wind Warrior",14  ) ,new WindWarriorData(13,3, 0.2f, 11.0f,"Master Wind Warrior",14  ) , new WindWarriorData(14,4, 0.2f, 11.0f,"Master Wind Warrior",14  ) , new WindWarriorData(15,5, 0.2f,  12.0f,"Master Wind Warrior",14  ) ,
														new WindWarriorData(16,6, 0.2f,  12.0f,"Master Wind Warrior",14  ),    new WindWarriorData(17,7, 0.2f,  13.0f,"Master Wind Warrior",14  ) , new WindWarriorData(18,8, 0.2f,  13.0f,"Master Wind Warrior",14  ) , new WindWarriorData(19,9, 0.2f,  14.0f,"Master Wind Warrior",14  ) , new WindWarriorData(20,10, 0.2f,  14.0f,"Master Wind Warrior",14  ) ,

													  new WindWarriorData(21,1, 0.2f,  15.0f,"Mighty Wind Warrior",20  ) , new WindWarriorData(22,2, 0.2f, 15.0f,"Mighty Wind Warrior",20  ) ,new WindWarriorData(23,3, 0.2f,  16.0f,"Mighty Wind Warrior",20  ) ,new WindWarriorData(24,4, 0.2f,  16.0f,"Mighty Wind Warrior",20  ),new WindWarriorData(25,5, 0.2f,  17.0f,"Mighty Wind Warrior",20  ) ,
													  	new WindWarriorData(26,6, 0.2f,  17.0f,"Mighty Wind Warrior",20  ), new WindWarriorData(27,7, 0.2f,  18.0f,"Mighty Wind Warrior",20  ) , new WindWarriorData(28,8, 0.2f,  18.0f,"Mighty Wind Warrior",20  ), new WindWarriorData(29,9, 0.2f,  19.0f,"Mighty Wind Warrior",20  ) , new WindWarriorData(30,10, 0.2f,  19.0f,"Mighty Wind Warrior",20  ) ,
													  
													  new WindWarriorData(31,1, 0.2f,  21.0f,"Ultra Wind Warrior",20  ) , new WindWarriorData(32,2, 0.2f,  21.0f,"Ultra Wind Warrior",20  ) , new WindWarriorData(33,3, 0.2f,   23.0f,"Ultra Wind Warrior",20  ) ,   new WindWarriorData(34,4, 0.2f,  23.0f,"Ultra Wind Warrior",20  ) , new WindWarriorData(35,5, 0.2f, 25.0f,"Ultra Wind Warrior",20  ) ,
													  	new WindWarriorData(36,6, 0.2f,  25.0f,"Ultra Wind Warrior",20  ), new WindWarriorData(37,7, 0.2f,  27.0f,"Ultra Wind Warrior",20  ) ,   new WindWarriorData(38,8, 0.2f,  27.0f,"Ultra Wind Warrior",20  ) , new WindWarriorData(39,9, 0.2f,  29.0f,"Ultra Wind Warrior",20  ) ,   new WindWarriorData(40,10, 0.2f,  29.0f,"Ultra Wind Warrior",20  ),
													  
													  new WindWarriorData(41,1, 0.2f, 31.0f,"Supreme Wind Warrior",26  ) ,  new WindWarriorData(42,2, 0.2f,  31.0f,"Supreme Wind Warrior",26  ) ,new WindWarriorData (43,3, 0.2f,  34.0f,"Supreme Wind Warrior",26  ) ,new WindWarriorData (44,4, 0.2f,  34.0f,"Supreme Wind Warrior",26  ) ,new WindWarriorData(45,5, 0.2f,  37.0f,"Supreme Wind Warrior",26  ) ,
													  	new WindWarriorData(46,6, 0.2f,  37.0f,"Supreme Wind Warrior",26  ),  new WindWarriorData(47,7, 0.2f,  40.0f,"Supreme Wind Warrior",26  ), new WindWarriorData(48,8, 0.2f,  40.0f,"Supreme Wind Warrior",26  ) , new WindWarriorData(49,9, 0.2f,  43.0f,"Supreme Wind Warrior",26  ),new WindWarriorData(50,10, 0.2f,  43.0f,"Supreme Wind Warrior",26  )
													   
														};
	



	/// <summary>
	/// Returns a copy of stoneWarriors[id]. id is zero-based, so internal_lvl n is at id n-1. Start
	/// writes into this same array without resizing it, so any id outside 0 to 49 throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static StoneWarriorData GetStoneWarriorData(int id)
	{
		return stoneWarriors[id];
	}
	/// <summary>
	/// Returns a copy of poisonWarriors[id]. Valid ids are 0 to 49, and id n-1 holds internal_lvl
	/// n.
	/// </summary>
	public static PoisonWarriorData GetPoisonWarriorData(int id)
	{
		return poisonWarriors[id];
	}
	/// <summary>
	/// Returns a copy of bombWarriors[id]. Valid ids are 0 to 49; for example, id 40 gives the
	/// first Supreme entry, with attack_power 280.
	/// </summary>
	public static BombWarriorData GetBombWarriorData(int id)
	{
		return bombWarriors[id];
	}
	/// <summary>
	/// Returns a copy of shamanWarriors[id]. That table has only 30 entries, so ids 30 and above
	/// throw IndexOutOfRangeException even though most other warrior ids go to 49.
	/// </summary>
	public static ShamanWarriorData GetShamanData(int id)
	{
		return shamanWarriors[id];
	}
	/// <summary>
	/// Returns a copy of iceWarriors[id]. Valid ids are 0 to 49.
	/// </summary>
	public static IceWarriorData GetIceWarriorData(int id)
	{
		return iceWarriors[id];
	}
	/// <summary>
	/// Returns a copy of healerWarriors[id]. Like the shaman table, it has 30 entries, so valid ids
	/// are 0 to 29.
	/// </summary>
	public static HealerWarriorData GetHealerData(int id)
	{
		return healerWarriors[id];
	}
	/// <summary>
	/// Returns a copy of lightingWarriors[id], the array filled from lightningData. Valid ids are 0
	/// to 49.
	/// </summary>
	public static LightingWarriorData GetLightningWarriorData(int id)
	{
		return lightingWarriors[id];
	}
	/// <summary>
	/// Returns a copy of windWarriors[id]. Valid ids are 0 to 49.
	/// </summary>
	public static WindWarriorData GetWindWarriorData(int id)
	{
		return windWarriors[id];
	}
	
	/// <summary>
	/// ramaID picks the row (0 to 3) and lvl is the zero-based slot (0 to 29), not the lvl field of
	/// the result. For example, (0,0) returns "Rama" with lvl 1 and upgrade_cost 100, while (3,11)
	/// returns "Mighty Lak" with lvl 2 and internal_lvl 12. Either index out of range throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static MainCharacterData GetMainChcracterData(int ramaID, int lvl)
	{
		return mainCharacters[ramaID,lvl];
	}
	/// <summary>
	/// Unity calls Awake before Start, so the GameObject is marked persistent before any asset is
	/// parsed.
	/// </summary>
	void Awake()
	{
		// Keeps this GameObject and the TextAssets it references alive when a new scene loads. The
		// static tables would keep their contents across scenes even without this call.
		DontDestroyOnLoad(this.gameObject);
	}
	// Use this for initialization
	void Start () 
	{
		// data and dataEntry are reused by all six loading loops below, and each Deserialize call
		// replaces the list.
		List<object> data = new List<object>();			
		Dictionary<string,object> dataEntry = new Dictionary<string, object>();
		// The as cast yields null unless the asset's top-level JSON value is an array, and a null
		// list makes data.Count throw NullReferenceException. A throw anywhere in Start ends it,
		// so every table loaded after that point keeps its initializer values.
		data = MiniJSON.Json.Deserialize(stoneData.text) as List<object>;	
		
		// The loop bound comes from the JSON, not from the array. With 40 objects, indices 0 to 39
		// are replaced and 40 to 49 keep their initializer values. With more than 50 objects, the
		// write at index 50 throws IndexOutOfRangeException.
		for(int i =0; i<data.Count; i++)
		{
			// Each list element must be a JSON object. Otherwise dataEntry is null and the key
			// lookup throws NullReferenceException, and a missing key throws KeyNotFoundException.
			dataEntry =  data[i] as Dictionary<string,object>;	
			// Convert.ToInt32 and Convert.ToSingle accept whichever boxed numeric type the parser
			// produced. ToInt32 rounds a fractional value to the nearest integer with ties to
			// even, so 2.5 becomes 2 and 3.5 becomes 4. Arguments follow the constructor's order:
			// internal_lvl, then lvl.
			stoneWarriors[i] = new StoneWarriorData(System.Convert.ToInt32(dataEntry["_internal_lvl"]),
				System.Convert.ToInt32(dataEntry["_lvl"]),
				System.Convert.ToSingle(dataEntry["_attack_speed"]),
				System.Convert.ToSingle(dataEntry["_attack_power"]),dataEntry["_name"].ToString(),
				System.Convert.ToInt32(dataEntry["_arrow_count"]));
		}


	// Poison loads second, and only if the stone loop finished without throwing. The element and
	// key rules are the same as for stoneData.
	data = MiniJSON.Json.Deserialize(poisonData.text) as List<object>;			
		for(int i =0; i<data.Count; i++)
		{
			dataEntry =  data[i] as Dictionary<string,object>;	
			// The sixth value comes from _hp_reduction_procentage. The list position, not the
			// _internal_lvl value, decides which slot is written.
			poisonWarriors[i] = new PoisonWarriorData(System.Convert.ToInt32(dataEntry["_internal_lvl"]),
				System.Convert.ToInt32(dataEntry["_lvl"]),
				System.Convert.ToSingle(dataEntry["_attack_speed"]),
				System.Convert.ToSingle(dataEntry["_attack_power"]),dataEntry["_name"].ToString(),
				System.Convert.ToInt32(dataEntry["_hp_reduction_procentage"]));
		}

				
		 // Bomb loads third, following the same pattern. A list longer than 50 entries throws here
		 // and leaves ice, lightning and wind unloaded.
		 data = MiniJSON.Json.Deserialize(bombData.text) as List<object>;			
		for(int i =0; i<data.Count; i++)
		{
			dataEntry =  data[i] as Dictionary<string,object>;	
			// The kind-specific key is _extra_radius_procentage.
			bombWarriors[i] = new BombWarriorData(System.Convert.ToInt32(dataEntry["_internal_lvl"]),
				System.Convert.ToInt32(dataEntry["_lvl"]),
				System.Convert.ToSingle(dataEntry["_attack_speed"]),
				System.Convert.ToSingle(dataEntry["_attack_power"]),dataEntry["_name"].ToString(),
				System.Convert.ToInt32(dataEntry["_extra_radius_procentage"]));
		}

				
		 // Ice loads fourth. Its JSON objects carry _diffusion_damage_procentage as the extra key.
		 data = MiniJSON.Json.Deserialize(iceData.text) as List<object>;			
		for(int i =0; i<data.Count; i++)
		{
			dataEntry =  data[i] as Dictionary<string,object>;	
			// As in every loop, slot i is replaced whole, so a field absent from the JSON cannot
			// fall back to the initializer value for that slot; the lookup throws instead.
			iceWarriors[i] = new IceWarriorData(System.Convert.ToInt32(dataEntry["_internal_lvl"]),
				System.Convert.ToInt32(dataEntry["_lvl"]),
				System.Convert.ToSingle(dataEntry["_attack_speed"]),
				System.Convert.ToSingle(dataEntry["_attack_power"]),dataEntry["_name"].ToString(),
				System.Convert.ToInt32(dataEntry["_diffusion_damage_procentage"]));
		}

							
		 // Lightning loads fifth. The lightningData asset fills lightingWarriors, the array
		 // GetLightningWarriorData reads.
		 data = MiniJSON.Json.Deserialize(lightningData.text) as List<object>;			
		for(int i =0; i<data.Count; i++)
		{
			dataEntry =  data[i] as Dictionary<string,object>;	
			// The kind-specific key is _beams.
			lightingWarriors[i] = new LightingWarriorData(System.Convert.ToInt32(dataEntry["_internal_lvl"]),
				System.Convert.ToInt32(dataEntry["_lvl"]),
				System.Convert.ToSingle(dataEntry["_attack_speed"]),
				System.Convert.ToSingle(dataEntry["_attack_power"]),dataEntry["_name"].ToString(),
				System.Convert.ToInt32(dataEntry["_beams"]));
		}

								
		 // Wind loads last. After this loop, Start has touched only these six arrays;
		 // mainCharacters, shamanWarriors and healerWarriors still hold their initializer values.
		 data = MiniJSON.Json.Deserialize(windData.text) as List<object>;			
		for(int i =0; i<data.Count; i++)
		{
			dataEntry =  data[i] as Dictionary<string,object>;	
			// The kind-specific key is _chance_to_destroy_obstacle.
			windWarriors[i] = new WindWarriorData(System.Convert.ToInt32(dataEntry["_internal_lvl"]),
				System.Convert.ToInt32(dataEntry["_lvl"]),
				System.Convert.ToSingle(dataEntry["_attack_speed"]),
				System.Convert.ToSingle(dataEntry["_attack_power"]),dataEntry["_name"].ToString(),
				System.Convert.ToInt32(dataEntry["_chance_to_destroy_obstacle"]));
		}

	}
}
