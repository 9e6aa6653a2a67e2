// The game's own enums (warriors, elements, entities, worlds, shop, daily bonus).
// Values are fixed where the code casts them to int, indexes arrays by them or stores them.

/// <summary>
/// Companion types. 0..9 follow WarriorPossiblity's table order (stone, poison, bomb, shaman, ice,
/// healer, lightning, wind, fire, water); the ints go into sprite names ("Hero{n}_LV{star}") and
/// saves. A Soulforce type is 10 + its Element (BossDropController).
/// </summary>
public enum WarriorType
{
	None = -1,
	Stone = 0,
	Poison = 1,
	Bomb = 2,
	Shaman = 3,
	Ice = 4,
	Healer = 5,
	Lightning = 6,
	Wind = 7,
	Fire = 8,
	Water = 9,
	/// <summary>Only named by the element-icon switch of WarriorContent; no unit is ever a Rock.</summary>
	Rock = 10,
	SoulforceEarth = 11,
	SoulforceFire = 12,
	SoulforceWater = 13,
	SoulforceAir = 14
}

/// <summary>
/// Who landed a hit. Companion values equal the WarriorType of the same name (bullets cast their
/// WarriorType); heroes are negative, -1 indexing the first hero's last-hit data.
/// </summary>
public enum AttackerType
{
	None = -100,
	Rama = -1,
	Rock = 0,
	Poison = 1,
	Bomb = 2,
	Ice = 4,
	Lightning = 6,
	Wind = 7,
	Fire = 8,
	Water = 9
}

/// <summary>None is 0: quest filters treat a zero element as "any".</summary>
public enum Element
{
	None = 0,
	Earth = 1,
	Fire = 2,
	Water = 3,
	Wind = 4,
	Light = 5,
	Dark = 6
}

public enum Debuff
{
	None,
	Poison,
	Slow
}

public enum BuffType
{
	None,
	Attack,
	Revive
}

/// <summary>The int is the soulforce's star (loot value under 10, 20, above).</summary>
public enum SoulforceType
{
	Shard = 1,
	Minor = 2,
	Major = 3
}

/// <summary>Quest and loot actors/targets, parsed by name from the quest data.</summary>
public enum EntityType
{
	None,
	Player,
	Coin,
	Level,
	SpiritOrb,
	DashMarble,
	WarriorMarble,
	CompanionMarble,
	Warrior,
	Soulforce,
	Rama,
	Hanuman,
	Pipek,
	Tuk,
	RamaLevel,
	HanumanLevel,
	PipekLevel,
	AngadaLevel,
	Zone,
	World,
	Stars,
	/// <summary>Per-world star totals: GamePlayMapManager casts 21/22/23 for Forest/Desert/Tundra.</summary>
	ForestStar = 21,
	DesertStar = 22,
	TundraStar = 23,
	QuestState
}

/// <summary>The four heroes index HeroData's arrays 0..3.</summary>
public enum MainCharacterType
{
	None = -1,
	Rama = 0,
	Hanuman = 1,
	Pipek = 2,
	Angada = 3
}

/// <summary>Same values as SwitchWorld.WorldStage; also parsed by name from loot and quest data.</summary>
public enum WorldData
{
	None = -1,
	Forest = 0,
	Desert = 1,
	Tundra = 2
}

public enum WorldTheme
{
	FOREST,
	FORESTNIGHT,
	DESERT,
	DESERTNIGHT,
	TUNDRA,
	TUNDRANIGHT,
	CAVE,
	LAVA,
	TEMPLE
}

/// <summary>The name is the key inside PREF_PLAYER_WORLD_UNLOCK.</summary>
public enum UnlockAbleWorld
{
	Desert,
	Tundra
}

/// <summary>The name is the key inside PREF_PLAYER__SPECIAL_WARRIOR_UNLOCK.</summary>
public enum UnlockableWarrior
{
	Healer,
	Shaman
}

public enum UnlockType
{
	None,
	Healer,
	Shaman
}

/// <summary>Run boost charms; the value is the charm slot (Earth, Air, Fire as the shop lists them).</summary>
public enum CharmType
{
	Empty = -1,
	Earth = 0,
	Wind = 1,
	Fire = 2,
	Mable = 3
}

/// <summary>Node order of ShopSlotGridPanel.GridInit.</summary>
public enum NodeIndex
{
	LabelName = 0,
	LabelNameBonus = 1,
	LabelDesc = 2,
	LabelDescBonus = 3,
	LabelPrice = 4,
	SpritePrice = 5,
	LabelCurrency = 6,
	SpriteAmount = 7,
	LabelAmount = 8,
	SpriteItem = 9,
	boughtSprite = 10
}

/// <summary>Shop sections in ShopData.Section order; the value indexes the centering points.</summary>
public enum CenteringShopPoint
{
	Empty = -1,
	Charm = 0,
	Gold = 1,
	Gem = 2,
	Heart = 3
}

public enum EndingChoice
{
	None,
	Result
}

/// <summary>Star-line bonus grades, worth 100 / 150 / 300 score.</summary>
public enum StarLineBonusTyoe
{
	normal,
	good,
	excellent
}

public enum DailyBonusItemType
{
	Coins,
	Gems,
	Feather,
	Heart,
	Warrior,
	Soulforce
}

public enum DailyBonusItemElement
{
	Earth,
	Fire,
	Water,
	Wind,
	Sting,
	Bomber,
	Frost,
	Spark,
	Rocky,
	Blaze,
	Aqua,
	Whirlwind
}

/// <summary>Reward columns of the player-XP table, passed to PlayerXPData.GetRewardCode as ints.</summary>
public static class RewardType
{
	public const int Gems = 0;
	public const int Charm = 1;
}

namespace Stage
{
	/// <summary>Saved as its int under PREF_STAGE_STATUS, so the values must stay.</summary>
	public enum EntityStatus
	{
		Locked = 0,
		Unlock = 1,
		Current = 2,
		Complete = 3
	}

	/// <summary>Saved as its int under PREF_CHEST_STATUS, so the values must stay.</summary>
	public enum ChestStatus
	{
		None = 0,
		Locked = 1,
		Unlock = 2,
		Available = 3,
		Complete = 4
	}
}
