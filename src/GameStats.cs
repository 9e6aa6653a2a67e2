/*
 * Loads warrior and hero stat tables from JSON text assets under Resources at startup and serves
 * them through static lookups. Start reads each warrior file with MiniJSON. It turns each row into
 * a WarriorStatus, or one of its subclasses, by filling a parameter object and passing it to Init,
 * then stores the array in a static dictionary keyed by WarriorType. The Rama hero file becomes an
 * array of MainCharacterData. GetWarriorData and GetMainChcracterData only work once Start has
 * filled those dictionaries. Awake keeps the object alive across scene loads, and Start ends by
 * handing off to the Title scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameStats : MonoBehaviour {

    private const int DEFAULT_BUFF_ARROW_COUNT = 0;
    /// <summary>
    /// Arrow count given to wind, poison, bomb and ice rows, whose files are not read for an arrow
    /// value.
    /// </summary>
    private const int DEFAULT_ARROW_COUNT = 1;

    /// <summary>
    /// Folder and file pieces are joined without extensions, as Resources.Load takes them, e.g.
    /// "JsonData/" + "WarriorsData/" + "stone".
    /// </summary>
    private const string DIRECTORY_TEXT_FOLDER = "JsonData/";
    private const string DIRECTORY_HEROES_TEXT_FOLDER = "HeroesData/";
    private const string DIRECTORY_WARRIORS_TEXT_FOLDER = "WarriorsData/";
    private const string DIRECTORY_STONE_TEXT = "stone";
    private const string DIRECTORY_FIRE_TEXT = "fire";
    private const string DIRECTORY_WATER_TEXT = "water";
    private const string DIRECTORY_POISON_TEXT = "poison";
    private const string DIRECTORY_BOMB_TEXT = "bomb";
    private const string DIRECTORY_ICE_TEXT = "ice";
    private const string DIRECTORY_LIGHTNING_TEXT = "lightning";
    private const string DIRECTORY_WIND_TEXT = "wind";
    private const string DIRECTORY_HEALER_TEXT = "healer";
    private const string DIRECTORY_SHAMAN_TEXT = "shaman";
    private const string DIRECTORY_RAMA_TEXT = "rama";

	/// <summary>
	/// One row of a hero's level table, marked Serializable so Unity's serializer can handle it.
	/// </summary>
	[System.Serializable]
	public struct MainCharacterData
    {
        public int lvl;
        public int internal_lvl;
        public float attack_speed;
        public float attack_power;
        public string name;
        public int abillity_lvl;
        public int upgrade_cost;
        /// <summary>
        /// In arrays built by Start this is the running total of the file's xp values up to and
        /// including this row, not the row's own xp.
        /// </summary>
        public int xp;
        
        /// <summary>
        /// Internal level comes before level, the reverse of the field order, so callers pass
        /// internallvl first, as the Rama loader does.
        /// </summary>
        public MainCharacterData(int _internal_lvl, int _lvl, float _attack_speed,
                                 float _attack_power, string _name, int _abillity_lvl,
                                 int _upgrade_cost, int _xp)
        {
            lvl = _lvl;
            internal_lvl = _internal_lvl;
            attack_speed = _attack_speed;
            attack_power = _attack_power;
            name =_name;
            abillity_lvl = _abillity_lvl;
            upgrade_cost = _upgrade_cost;
            xp = _xp;
        }
    }

	/// <summary>
	/// Stats for one warrior at one level. Start creates each one with the parameterless
	/// constructor and then fills it through Init, so a new field only gets a value if Init copies
	/// it.
	/// </summary>
	[System.Serializable]
    public class WarriorStatus
    {
        public int level;
        public int internalLevel;
        public int arrowCount;
        public float attackSpeed;
        public float attackPower;
        public string name;
		public Element element;
		/// <summary>
		/// Not carried by WarriorParameter: Init resets it to None, and the buff-giving subclasses
		/// set it afterwards.
		/// </summary>
		public BuffType buffType;
		public WarriorType warriorType;

		/// <summary>
		/// Carrier for Init. Subclasses extend it with their own fields, so the one virtual Init
		/// signature serves every warrior kind.
		/// </summary>
		public class WarriorParameter
		{
			public int level;
			public int internalLevel;
			public int arrowCount;
			public float attackSpeed;
			public float attackPower;
			public string name;
			public Element element;
			public WarriorType warriorType;
		}

		/// <summary>
		/// Copies every shared field from the parameter and resets buffType to None. Overrides call
		/// this first, so their own buffType assignment lands after the reset rather than being
		/// wiped by it.
		/// </summary>
		public virtual void Init(WarriorParameter warriorParameter)
		{
			this.level = warriorParameter.level;
			this.internalLevel = warriorParameter.internalLevel;
			this.arrowCount = warriorParameter.arrowCount;
			this.attackSpeed = warriorParameter.attackSpeed;
			this.attackPower = warriorParameter.attackPower;
			this.name = warriorParameter.name;
			this.element = warriorParameter.element;
			this.warriorType = warriorParameter.warriorType;
			this.buffType = BuffType.None;
		}

		/// <summary>
		/// Neutral value 1 for warriors without a buff. Overrides return either a scale factor or,
		/// for the healer, a probability.
		/// </summary>
		public virtual float GetBuffMultiplier()
		{
			return 1;
		}
    }

	public class PoisonWarriorStatus: WarriorStatus
	{
		public class PoisonWarriorParameter: WarriorParameter
		{
			public float hpReductionPercentage;
			public float bossHpReductionPercentage;
			public float hpReductionDuration;
			public float bossHpReductionDuration;
		}

		/// <summary>
		/// These stay 0 when Init receives a parameter that is not a PoisonWarriorParameter.
		/// </summary>
		public float hpReductionPercentage;
		public float bossHpReductionPercentage;
		public float hpReductionDuration;
		public float bossHpReductionDuration;

        public override void Init(WarriorParameter warriorParameter)
		{
			base.Init(warriorParameter);

			// The as-cast yields null for a plain WarriorParameter. The subclass fields then keep
			// their defaults instead of Init throwing; the bomb, shaman, ice and healer overrides
			// follow the same pattern.
			var p = warriorParameter as PoisonWarriorParameter;
			if(p != null)
			{
				this.hpReductionPercentage = p.hpReductionPercentage;
				this.bossHpReductionPercentage = p.bossHpReductionPercentage;
				this.hpReductionDuration = p.hpReductionDuration;
				this.bossHpReductionDuration = p.bossHpReductionDuration;
			}
		}
	}

	public class BombWarriorStatus: WarriorStatus
	{
		public class BombWarriorParameter: WarriorParameter
		{
			public int extraRadiusPercentage;
		}

		public int extraRadiusPercentage;

        public override void Init(WarriorParameter warriorParameter)
		{
			base.Init(warriorParameter);

			var p = warriorParameter as BombWarriorParameter;
			if(p != null)
			{
				this.extraRadiusPercentage = p.extraRadiusPercentage;
			}
		}
	}

	public class ShamanWarriorStatus: WarriorStatus
	{
		public class ShamanWarriorParameter: WarriorParameter
		{
			/// <summary>
			/// Read from the "powerpercentage" key and copied into increasePowerPercentage on the
			/// status object.
			/// </summary>
			public int increasePowerProcentage;
		}

		public int increasePowerPercentage;

        public override void Init(WarriorParameter warriorParameter)
		{
			base.Init(warriorParameter);

			// Assigned after base.Init, which would otherwise overwrite it with None.
			buffType = BuffType.Attack;

			var p = warriorParameter as ShamanWarriorParameter;
			if(p != null)
			{
				this.increasePowerPercentage = p.increasePowerProcentage;
			}
		}

		/// <summary>
		/// Turns a whole-number percent into a factor: 25 gives 25 * 0.01 + 1 = 1.25, and 0 gives
		/// 1.
		/// </summary>
		public override float GetBuffMultiplier()
		{
			return (increasePowerPercentage * .01f) + 1;
		}
	}

	public class IceWarriorStatus: WarriorStatus
	{
		public class IceWarriorParameter: WarriorParameter
		{
			public float slowPercentage;
			public float slowDuration;
			public float bossSlowPercentage;
			public float bossSlowDuration;
		}

		public float slowPercentage;
		public float slowDuration;
		public float bossSlowPercentage;
		public float bossSlowDuration;

        public override void Init(WarriorParameter warriorParameter)
		{
			base.Init(warriorParameter);

			var p = warriorParameter as IceWarriorParameter;
			if(p != null)
			{
				this.slowDuration = p.slowDuration;
				this.slowPercentage = p.slowPercentage;
				this.bossSlowDuration = p.bossSlowDuration;
				this.bossSlowPercentage = p.bossSlowPercentage;
			}
		}
	}

	public class HealerWarriorStatus: WarriorStatus
	{
		public class HealerWarriorParameter: WarriorParameter
		{
			public int revivalChance;
		}

		public int revivalChance;

        public override void Init(WarriorParameter warriorParameter)
		{
			base.Init(warriorParameter);

			// Set after base.Init for the same reason as the shaman's Attack buff.
			buffType = BuffType.Revive;

			var p = warriorParameter as HealerWarriorParameter;
			if(p != null)
			{
				this.revivalChance = p.revivalChance;
			}
		}

		/// <summary>
		/// Returns the chance as a fraction rather than a factor around 1: revivalChance 30 gives
		/// 0.3, and 100 gives 1.
		/// </summary>
		public override float GetBuffMultiplier()
		{
			return (float)revivalChance * .01f;
		}
	}

	/// <summary>
	/// Filled by Start. Each warrior type maps to its rows in file order, so array index i is the
	/// i-th row of that type's file.
	/// </summary>
	static Dictionary<WarriorType, WarriorStatus[]> warriorDatas;
	/// <summary>
	/// Same layout for heroes. Start fills only the Rama entry.
	/// </summary>
	static Dictionary<MainCharacterType, MainCharacterData[]> mainCharacterDatas;

	private static TimerObj.FinishTimerDelegate bid;
	/// <summary>
	/// Indexes by array position, not by the internallvl value read from the row, so the two agree
	/// only if the file lists rows in that order starting at 0. Throws NullReferenceException
	/// before Start has run, KeyNotFoundException for a type with no entry, and
	/// IndexOutOfRangeException past the last row. A slot whose row was not a JSON object holds
	/// null.
	/// </summary>
	public static WarriorStatus GetWarriorData(WarriorType warriorType, int internalLevel)
	{
		return warriorDatas[warriorType][internalLevel];
	}

	/// <summary>
	/// Same position-based lookup and failure cases as GetWarriorData, applied to the hero tables.
	/// </summary>
	public static MainCharacterData GetMainChcracterData(MainCharacterType mainCharacterType, int level)
	{
		return mainCharacterDatas[mainCharacterType][level];
	}

	void Awake()
	{
		// Keeps this object alive when the Title scene is loaded by the callback set up at the end
		// of Start.
		DontDestroyOnLoad (gameObject);
	}

    /// <summary>
    /// Each block below loads one file, parses it, fills a fresh array, registers it and unloads
    /// the asset. The dictionaries are recreated first, so running this again replaces all tables.
    /// A missing asset leaves textAsset null and throws at .text. A missing key or an unparseable
    /// number throws from the indexer or Parse and stops the remaining loads.
    /// </summary>
    void Start()
    {
        List<object> rootObject = new List<object>();
        Dictionary<string, object> dataByLevel = new Dictionary<string, object>();

		GameStats.warriorDatas = new Dictionary<WarriorType, WarriorStatus[]>();
		mainCharacterDatas = new Dictionary<MainCharacterType, MainCharacterData[]>();

		// Stone
		TextAsset textAsset = Resources.Load<TextAsset>(DIRECTORY_TEXT_FOLDER + DIRECTORY_WARRIORS_TEXT_FOLDER + DIRECTORY_STONE_TEXT);
		// MiniJSON returns a List<object> for a JSON array, with rows as Dictionary<string,
		// object> and numbers boxed as long or double, hence ToString followed by Parse for each
		// field.
		rootObject = MiniJSON.Json.Deserialize(textAsset.text) as List<object>;

		// This local shadows the static field of the same name, which is why the static one is
		// reached as GameStats.warriorDatas.
		WarriorStatus[] warriorDatas = new WarriorStatus[rootObject.Count];
		for(int i =0;i<rootObject.Count;i++)
		{
			dataByLevel = rootObject[i] as Dictionary<string, object>;

			// A row that is not a JSON object leaves its slot null rather than stopping the load.
			if(dataByLevel != null)
			{
				warriorDatas[i] = new WarriorStatus();
				warriorDatas[i].Init(new WarriorStatus.WarriorParameter()
				{
					level = int.Parse(dataByLevel["lvl"].ToString()),
					internalLevel = int.Parse(dataByLevel["internallvl"].ToString()),
					arrowCount = int.Parse(dataByLevel["arrowcount"].ToString()),
					attackSpeed = float.Parse(dataByLevel[ "attackspeed"].ToString()),
					attackPower = float.Parse(dataByLevel["attackpower"].ToString()),
					name =dataByLevel["name"].ToString() ,
					element = Element.Earth
				});
			}
		}

		GameStats.warriorDatas[WarriorType.Stone] = warriorDatas;

		// Frees the text asset once its contents have been parsed into the array.
		Resources.UnloadAsset(textAsset);

		// fire
		textAsset = Resources.Load<TextAsset>(DIRECTORY_TEXT_FOLDER + DIRECTORY_WARRIORS_TEXT_FOLDER + DIRECTORY_FIRE_TEXT);
		rootObject = MiniJSON.Json.Deserialize(textAsset.text) as List<object>;

		warriorDatas = new WarriorStatus[rootObject.Count];
		for(int i =0;i<rootObject.Count;i++)
		{
			dataByLevel = rootObject[i] as Dictionary<string, object>;

			if(dataByLevel != null)
			{
				warriorDatas[i] = new WarriorStatus();
				warriorDatas[i].Init(new WarriorStatus.WarriorParameter()
				{
					level = int.Parse(dataByLevel["lvl"].ToString()),
					internalLevel = int.Parse(dataByLevel["internallvl"].ToString()),
					arrowCount = int.Parse(dataByLevel["arrowcount"].ToString()),
					attackSpeed = float.Parse(dataByLevel[ "attackspeed"].ToString()),
					attackPower = float.Parse(dataByLevel["attackpower"].ToString()),
					name =dataByLevel["name"].ToString(),
					element = Element.Fire,
					warriorType = WarriorType.Fire
				});
			}
		}

		GameStats.warriorDatas[WarriorType.Fire] = warriorDatas;

		Resources.UnloadAsset(textAsset);

		// water
		textAsset = Resources.Load<TextAsset>(DIRECTORY_TEXT_FOLDER + DIRECTORY_WARRIORS_TEXT_FOLDER + DIRECTORY_WATER_TEXT);
		rootObject = MiniJSON.Json.Deserialize(textAsset.text) as List<object>;

		warriorDatas = new WarriorStatus[rootObject.Count];
		for(int i =0;i<rootObject.Count;i++)
		{
			dataByLevel = rootObject[i] as Dictionary<string, object>;

			if(dataByLevel != null)
			{
				warriorDatas[i] = new WarriorStatus();
				warriorDatas[i].Init(new WarriorStatus.WarriorParameter()
				{
					level = int.Parse(dataByLevel["lvl"].ToString()),
					internalLevel = int.Parse(dataByLevel["internallvl"].ToString()),
					arrowCount = int.Parse(dataByLevel["arrowcount"].ToString()),
					attackSpeed = float.Parse(dataByLevel[ "attackspeed"].ToString()),
					attackPower = float.Parse(dataByLevel["attackpower"].ToString()),
					name =dataByLevel["name"].ToString(),
					element = Element.Water,
					warriorType =WarriorType.Water
				});
			}
		}

		GameStats.warriorDatas[WarriorType.Water] = warriorDatas;

		Resources.UnloadAsset(textAsset);

		// wind
		textAsset = Resources.Load<TextAsset>(DIRECTORY_TEXT_FOLDER + DIRECTORY_WARRIORS_TEXT_FOLDER + DIRECTORY_WIND_TEXT);
		rootObject = MiniJSON.Json.Deserialize(textAsset.text) as List<object>;

		warriorDatas = new WarriorStatus[rootObject.Count];
		for(int i =0;i<rootObject.Count;i++)
		{
			dataByLevel = rootObject[i] as Dictionary<string, object>;

			if(dataByLevel != null)
			{
				warriorDatas[i] = new WarriorStatus();
				warriorDatas[i].Init(new WarriorStatus.WarriorParameter()
				{
					level = int.Parse(dataByLevel["lvl"].ToString()),
					internalLevel = int.Parse(dataByLevel["internallvl"].ToString()),
					arrowCount = DEFAULT_ARROW_COUNT,
					attackSpeed = float.Parse(dataByLevel[ "attackspeed"].ToString()),
					attackPower = float.Parse(dataByLevel["attackpower"].ToString()),
					name =dataByLevel["name"].ToString(),
					element = Element.Wind,
					warriorType = WarriorType.Wind
				});
			}
		}

		GameStats.warriorDatas[WarriorType.Wind] = warriorDatas;

		Resources.UnloadAsset(textAsset);

		// lightning
		textAsset = Resources.Load<TextAsset>(DIRECTORY_TEXT_FOLDER + DIRECTORY_WARRIORS_TEXT_FOLDER + DIRECTORY_LIGHTNING_TEXT);
		rootObject = MiniJSON.Json.Deserialize(textAsset.text) as List<object>;

		warriorDatas = new WarriorStatus[rootObject.Count];
		for(int i =0;i<rootObject.Count;i++)
		{
			dataByLevel = rootObject[i] as Dictionary<string, object>;

			if(dataByLevel != null)
			{
				warriorDatas[i] = new WarriorStatus();
				warriorDatas[i].Init(new WarriorStatus.WarriorParameter()
				{
					level = int.Parse(dataByLevel["lvl"].ToString()),
					internalLevel = int.Parse(dataByLevel["internallvl"].ToString()),
					arrowCount = int.Parse(dataByLevel[ "beams"].ToString()),
					attackSpeed = float.Parse(dataByLevel[ "attackspeed"].ToString()),
					attackPower = float.Parse(dataByLevel["attackpower"].ToString()),
					name =dataByLevel["name"].ToString(),
					element = Element.Wind,
					warriorType = WarriorType.Lightning
				});
			}
		}

		GameStats.warriorDatas[WarriorType.Lightning] = warriorDatas;

		Resources.UnloadAsset(textAsset);

		// poison
		textAsset = Resources.Load<TextAsset>(DIRECTORY_TEXT_FOLDER + DIRECTORY_WARRIORS_TEXT_FOLDER + DIRECTORY_POISON_TEXT);
		rootObject = MiniJSON.Json.Deserialize(textAsset.text) as List<object>;

		warriorDatas = new WarriorStatus[rootObject.Count];
		for(int i =0;i<rootObject.Count;i++)
		{
			dataByLevel = rootObject[i] as Dictionary<string, object>;

			if(dataByLevel != null)
			{
				// Created as the subclass so that its Init override receives the matching
				// parameter type and copies the poison fields.
				warriorDatas[i] = new PoisonWarriorStatus();
				warriorDatas[i].Init(new PoisonWarriorStatus.PoisonWarriorParameter()
				{
					level = int.Parse(dataByLevel["lvl"].ToString()),
					internalLevel = int.Parse(dataByLevel["internallvl"].ToString()),
					arrowCount = DEFAULT_ARROW_COUNT,
					attackSpeed = float.Parse(dataByLevel[ "attackspeed"].ToString()),
					attackPower = float.Parse(dataByLevel["attackpower"].ToString()),
					hpReductionPercentage = float.Parse(dataByLevel["hpreductionprocentage"].ToString()),
					bossHpReductionPercentage = float.Parse(dataByLevel["bosshpreductionprocentage"].ToString()),
					hpReductionDuration = float.Parse(dataByLevel["hpreductionduration"].ToString()),
					bossHpReductionDuration = float.Parse(dataByLevel["bosshpreductionduration"].ToString()),
					name =dataByLevel["name"].ToString(),
					element = Element.Earth,
					warriorType = WarriorType.Poison
				});
			}
		}

		GameStats.warriorDatas[WarriorType.Poison] = warriorDatas;

		Resources.UnloadAsset(textAsset);

		// bomb
		textAsset = Resources.Load<TextAsset>(DIRECTORY_TEXT_FOLDER + DIRECTORY_WARRIORS_TEXT_FOLDER + DIRECTORY_BOMB_TEXT);
		rootObject = MiniJSON.Json.Deserialize(textAsset.text) as List<object>;

		warriorDatas = new WarriorStatus[rootObject.Count];
		for(int i =0;i<rootObject.Count;i++)
		{
			dataByLevel = rootObject[i] as Dictionary<string, object>;

			if(dataByLevel != null)
			{
				warriorDatas[i] = new BombWarriorStatus();
				// Bomb rows add an integer radius percent under "extraradiusprocentage"; the arrow
				// count comes from the constant.
				warriorDatas[i].Init(new BombWarriorStatus.BombWarriorParameter()
				{
					level = int.Parse(dataByLevel["lvl"].ToString()),
					internalLevel = int.Parse(dataByLevel["internallvl"].ToString()),
					arrowCount = DEFAULT_ARROW_COUNT,
					extraRadiusPercentage = int.Parse(dataByLevel["extraradiusprocentage"].ToString()),
					attackSpeed = float.Parse(dataByLevel[ "attackspeed"].ToString()),
					attackPower = float.Parse(dataByLevel["attackpower"].ToString()),
					name =dataByLevel["name"].ToString(),
					element = Element.Fire,
					warriorType = WarriorType.Bomb
				});
			}
		}

		GameStats.warriorDatas[WarriorType.Bomb] = warriorDatas;

		Resources.UnloadAsset(textAsset);

		// ice
		textAsset = Resources.Load<TextAsset>(DIRECTORY_TEXT_FOLDER + DIRECTORY_WARRIORS_TEXT_FOLDER + DIRECTORY_ICE_TEXT);
		rootObject = MiniJSON.Json.Deserialize(textAsset.text) as List<object>;

		warriorDatas = new WarriorStatus[rootObject.Count];
		for(int i =0;i<rootObject.Count;i++)
		{
			dataByLevel = rootObject[i] as Dictionary<string, object>;

			if(dataByLevel != null)
			{
				warriorDatas[i] = new IceWarriorStatus();
				// The four slow values are read as floats; boss and normal targets get separate
				// percent and duration.
				warriorDatas[i].Init(new IceWarriorStatus.IceWarriorParameter()
				{
					level = int.Parse(dataByLevel["lvl"].ToString()),
					internalLevel = int.Parse(dataByLevel["internallvl"].ToString()),
					arrowCount = DEFAULT_ARROW_COUNT,
					attackSpeed = float.Parse(dataByLevel[ "attackspeed"].ToString()),
					attackPower = float.Parse(dataByLevel["attackpower"].ToString()),
					slowPercentage = float.Parse(dataByLevel["slowpercentage"].ToString()),
					slowDuration = float.Parse(dataByLevel["slowduration"].ToString()),
					bossSlowPercentage = float.Parse(dataByLevel["boosslowpercentage"].ToString()),
					bossSlowDuration = float.Parse(dataByLevel["bossslowduration"].ToString()),
					name =dataByLevel["name"].ToString(),
					element = Element.Water,
					warriorType = WarriorType.Ice
				});
			}
		}

		GameStats.warriorDatas[WarriorType.Ice] = warriorDatas;

		Resources.UnloadAsset(textAsset);

		// healer
		textAsset = Resources.Load<TextAsset>(DIRECTORY_TEXT_FOLDER + DIRECTORY_WARRIORS_TEXT_FOLDER + DIRECTORY_HEALER_TEXT);
		rootObject = MiniJSON.Json.Deserialize(textAsset.text) as List<object>;

		warriorDatas = new WarriorStatus[rootObject.Count];
		for(int i =0;i<rootObject.Count;i++)
		{
			dataByLevel = rootObject[i] as Dictionary<string, object>;

			if(dataByLevel != null)
			{
				warriorDatas[i] = new HealerWarriorStatus();
				// Healer rows supply no arrow count, attack speed or attack power, so those fields
				// stay at 0.
				warriorDatas[i].Init(new HealerWarriorStatus.HealerWarriorParameter()
				{
					level = int.Parse(dataByLevel["lvl"].ToString()),
					internalLevel = int.Parse(dataByLevel["internallvl"].ToString()),
					revivalChance = int.Parse(dataByLevel[ "revivechance"].ToString()),
					name =dataByLevel["name"].ToString(),
					element = Element.Light,
					warriorType = WarriorType.Healer
				});
			}
		}

		GameStats.warriorDatas[WarriorType.Healer] = warriorDatas;

		Resources.UnloadAsset(textAsset);

		// shaman
		textAsset = Resources.Load<TextAsset>(DIRECTORY_TEXT_FOLDER + DIRECTORY_WARRIORS_TEXT_FOLDER + DIRECTORY_SHAMAN_TEXT);
		rootObject = MiniJSON.Json.Deserialize(textAsset.text) as List<object>;

		warriorDatas = new WarriorStatus[rootObject.Count];
		for(int i =0;i<rootObject.Count;i++)
		{
			dataByLevel = rootObject[i] as Dictionary<string, object>;

			if(dataByLevel != null)
			{
				warriorDatas[i] = new ShamanWarriorStatus();
				// Shaman rows likewise set only the levels, name, element, type and power percent.
				warriorDatas[i].Init(new ShamanWarriorStatus.ShamanWarriorParameter()
				{
					level = int.Parse(dataByLevel["lvl"].ToString()),
					internalLevel = int.Parse(dataByLevel["internallvl"].ToString()),
					increasePowerProcentage = int.Parse(dataByLevel[ "powerpercentage"].ToString()),
					name =dataByLevel["name"].ToString(),
					element = Element.Dark,
					warriorType = WarriorType.Shaman
				});
			}
		}

		GameStats.warriorDatas[WarriorType.Shaman] = warriorDatas;

		Resources.UnloadAsset(textAsset);


		// Rama
		textAsset = Resources.Load<TextAsset>(DIRECTORY_TEXT_FOLDER + DIRECTORY_HEROES_TEXT_FOLDER + DIRECTORY_RAMA_TEXT);
        
        List<object> heroes = new List<object>();
        // Same MiniJSON array shape as the warrior files: one object per hero level.
        heroes = MiniJSON.Json.Deserialize(textAsset.text) as List<object>;

        MainCharacterData[] ramas = new MainCharacterData[heroes.Count];
		// Running xp total: rows with xp 100, 150 and 200 are stored with 100, 250 and 450.
		int acc_xp = 0;
        for(int i = 0;i< heroes.Count; ++i)
        {
            // Unlike the warrior loops there is no null check, so every row here is taken to be a
            // JSON object.
            dataByLevel = heroes[i] as Dictionary<string, object>;
			acc_xp += int.Parse(dataByLevel["xp"].ToString());
            // Internal level is passed first to match the constructor's parameter order.
            ramas[i] = new MainCharacterData(int.Parse(dataByLevel["internallvl"].ToString()),
													int.Parse(dataByLevel["lvl"].ToString()),
													float.Parse(dataByLevel[ "attackspeed"].ToString()),
													float.Parse(dataByLevel["attackpower"].ToString()),
													dataByLevel["name"].ToString() ,
													int.Parse(dataByLevel["abillitylvl"].ToString()),
													int.Parse(dataByLevel["upgradecost"].ToString()),
													acc_xp);
        }
        
        GameStats.mainCharacterDatas[MainCharacterType.Rama] = ramas;

		Resources.UnloadAsset(textAsset);
		
		// Reached only after every table above has been registered. It passes TimerAlarm.LazyTimer
		// the value 1.0f and a callback that loads the "Title" scene through
		// Application.LoadLevel.
		TimerAlarm.LazyTimer( 1.0f , delegate {
		Application.LoadLevel ("Title");
		} ,false);
    }

}
