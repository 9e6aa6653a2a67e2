using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The warriors that run with the hero. The back team (the player's five team slots) is spawned at
/// the start of the run; the front team fills up with warriors picked up on the way (at most five,
/// kept in CombatDataCenter.fronTeamCompanion). Also sets the pick-up chance from the free front
/// slots, revives the team, and sums attack power for the menus.
/// </summary>
public class CompanionManager : MonoBehaviour {

	public class FrontCompanionData {
		public WarriorType type;
		/// <summary>
		/// 1-based level over all stars (11 = star 2, level 1).
		/// </summary>
		public int level;
		/// <summary>
		/// The star, from 1.
		/// </summary>
		public int evolveState;
	}

	private const int PICKUP_CHANCE_PER_FREE_SLOT = 5;

	public static CompanionManager instance;

	/// <summary>
	/// The first shaman of the last team summed; its aura multiplies the team's attack.
	/// </summary>
	public static CombatDataCenter.CompanionUnit firstShaman;

	/// <summary>
	/// One companion prefab per warrior type (matched by Companion.warriorType).
	/// </summary>
	public Companion[] companionPrefabs;
	/// <summary>
	/// Parent of the back team; it must be named "back" (CompanienController tells the teams apart
	/// by the parent's name).
	/// </summary>
	public Transform backParent;
	public Transform frontParent;
	public Transform[] backSlots;
	public Transform[] frontSlots;

	[HideInInspector]
	public GameObject[] baseCompanions = new GameObject[CombatDataCenter.TEAM_SIZE];
	[HideInInspector]
	public bool[] BackCompanionActive = new bool[CombatDataCenter.TEAM_SIZE];

	private GameObject[] _frontCompanions = new GameObject[CombatDataCenter.TEAM_SIZE];

	void Awake() {
		instance = this;
	}

	void OnDestroy() {
		if (instance == this) {
			instance = null;
		}
	}

	#region Team in the run
	public void AddBackCompanion(int slot, WarriorType type, int level, int evolveState, bool isActive) {
		if (baseCompanions[slot] != null) {
			Destroy(baseCompanions[slot]);
		}
		baseCompanions[slot] = SpawnCompanion(type, level, backParent, backSlots[slot], slot);
		BackCompanionActive[slot] = isActive && baseCompanions[slot] != null;
	}

	/// <summary>
	/// A picked-up warrior joins the first free front slot; level is 1-based, evolveState the star.
	/// </summary>
	public void AddFrontCompanion(WarriorType type, int level, int evolveState) {
		var front = CombatDataCenter.instance.fronTeamCompanion;
		for (int i = 0; i < CombatDataCenter.TEAM_SIZE; i++) {
			if (front[i] != null && !front[i].type.Equals(WarriorType.None)) {
				continue;
			}
			front[i] = new CombatDataCenter.CompanionUnit(level - 1, type);
			_frontCompanions[i] = SpawnCompanion(type, level - 1, frontParent, frontSlots[i], i);

			GamePlayEventsUI.instance.ShowPickupIcon(new FrontCompanionData {
				type = type,
				level = level,
				evolveState = evolveState
			});
			CalculatePercentagePickupWarrior();
			return;
		}
	}

	GameObject SpawnCompanion(WarriorType type, int internalLevel, Transform parent, Transform target, int index) {
		Companion prefab = GetPrefab(type);
		if (prefab == null) {
			Debug.LogError("CompanionManager: no companion prefab for " + type);
			return null;
		}
		GameObject companion = Instantiate(prefab.gameObject, target.position, target.rotation) as GameObject;
		companion.transform.parent = parent;

		CompanienController controller = companion.GetComponent<CompanienController>();
		controller.teamIndexPosition = index;
		controller.level = internalLevel;
		controller.followingTarget = target;

		companion.GetComponent<Companion>().Init(GameStats.GetWarriorData(type, internalLevel));
		return companion;
	}

	Companion GetPrefab(WarriorType type) {
		for (int i = 0; i < companionPrefabs.Length; i++) {
			if (companionPrefabs[i] != null && companionPrefabs[i].warriorType.Equals(type)) {
				return companionPrefabs[i];
			}
		}
		return null;
	}

	/// <summary>
	/// The chance that a pickup is a warrior: PICKUP_CHANCE_PER_FREE_SLOT percent per free front
	/// slot, none when the front team is full.
	/// </summary>
	public void CalculatePercentagePickupWarrior() {
		var front = CombatDataCenter.instance.fronTeamCompanion;
		int freeSlots = 0;
		for (int i = 0; i < CombatDataCenter.TEAM_SIZE; i++) {
			if (front[i] == null || front[i].type.Equals(WarriorType.None)) {
				freeSlots++;
			}
		}
		GlobalData.WARRIOR_UP_PROBABILITY = freeSlots * PICKUP_CHANCE_PER_FREE_SLOT;
	}

	/// <summary>
	/// The hero died: the team stops shooting until it is revived.
	/// </summary>
	public void OnRamaDefeat() {
		foreach (GameObject companion in AllCompanions()) {
			companion.GetComponent<Companion>().StopShoot();
		}
	}

	/// <summary>
	/// Rebuilds both teams from the team data: fallen back-team warriors come back, the front team
	/// keeps the warriors still listed, and everyone starts shooting again.
	/// </summary>
	public void ReviveTeam() {
		List<CombatDataCenter.CompanionUnit> backTeam = CombatDataCenter.instance.backTeamCompanion;
		for (int i = 0; i < CombatDataCenter.TEAM_SIZE; i++) {
			if (baseCompanions[i] != null) {
				Destroy(baseCompanions[i]);
				baseCompanions[i] = null;
			}
			BackCompanionActive[i] = false;
			if (i < backTeam.Count && backTeam[i] != null && !backTeam[i].type.Equals(WarriorType.None)) {
				AddBackCompanion(i, backTeam[i].type, backTeam[i].level, backTeam[i].starLevel, true);
			}
		}

		var front = CombatDataCenter.instance.fronTeamCompanion;
		for (int i = 0; i < CombatDataCenter.TEAM_SIZE; i++) {
			if (_frontCompanions[i] != null) {
				Destroy(_frontCompanions[i]);
				_frontCompanions[i] = null;
			}
			if (front[i] != null && !front[i].type.Equals(WarriorType.None)) {
				_frontCompanions[i] = SpawnCompanion(front[i].type, front[i].level, frontParent, frontSlots[i], i);
			}
		}
		CalculatePercentagePickupWarrior();
	}

	List<GameObject> AllCompanions() {
		List<GameObject> result = new List<GameObject>();
		for (int i = 0; i < CombatDataCenter.TEAM_SIZE; i++) {
			if (baseCompanions[i] != null) result.Add(baseCompanions[i]);
			if (_frontCompanions[i] != null) result.Add(_frontCompanions[i]);
		}
		return result;
	}

	public void PreloadingAssets() {
		AssetGPULoader loader = AssetGPULoader.GetInstance();
		for (int i = 0; i < companionPrefabs.Length; i++) {
			if (companionPrefabs[i] != null) {
				loader.PreLoadObject(companionPrefabs[i].gameObject);
			}
		}
	}

	public QuestManager.QuestDataAttribute.WarriorAttribute[] GetFrontCompanions() {
		var front = CombatDataCenter.instance.fronTeamCompanion;
		var result = new QuestManager.QuestDataAttribute.WarriorAttribute[CombatDataCenter.TEAM_SIZE];
		for (int i = 0; i < CombatDataCenter.TEAM_SIZE; i++) {
			result[i] = ToAttribute(front[i]);
		}
		return result;
	}

	public QuestManager.QuestDataAttribute.WarriorAttribute[] GetBackCompanions() {
		List<CombatDataCenter.CompanionUnit> backTeam = CombatDataCenter.instance.backTeamCompanion;
		var result = new QuestManager.QuestDataAttribute.WarriorAttribute[CombatDataCenter.TEAM_SIZE];
		for (int i = 0; i < CombatDataCenter.TEAM_SIZE; i++) {
			result[i] = ToAttribute(i < backTeam.Count && BackCompanionActive[i] ? backTeam[i] : null);
		}
		return result;
	}

	static QuestManager.QuestDataAttribute.WarriorAttribute ToAttribute(CombatDataCenter.CompanionUnit unit) {
		var attribute = new QuestManager.QuestDataAttribute.WarriorAttribute();
		if (unit != null && !unit.type.Equals(WarriorType.None)) {
			attribute.type = unit.type;
			attribute.level = unit.level;
			attribute.star = unit.starLevel;
			attribute.element = unit.element;
		}
		return attribute;
	}
	#endregion

	#region Attack power
	/// <summary>
	/// Sum of the warriors' attack power, times the aura of the first shaman in the team.
	/// </summary>
	static float SumAttackPower(IList<CombatDataCenter.CompanionUnit> team, out float bonusMultiplier) {
		bonusMultiplier = 1f;
		firstShaman = null;
		float sum = 0f;
		if (team == null) {
			return sum;
		}
		for (int i = 0; i < team.Count; i++) {
			CombatDataCenter.CompanionUnit unit = team[i];
			if (unit == null || unit.type.Equals(WarriorType.None) || CombatDataCenter.IsSoulforce(unit.type)) {
				continue;
			}
			GameStats.WarriorStatus status = GameStats.GetWarriorData(unit.type, unit.level);
			sum += status.attackPower;
			if (firstShaman == null && status is GameStats.ShamanWarriorStatus) {
				firstShaman = unit;
				bonusMultiplier = status.GetBuffMultiplier();
			}
		}
		return sum * bonusMultiplier;
	}

	public static int GetBackTeamAttackPower(List<CombatDataCenter.CompanionUnit> team) {
		float bonusMultiplier;
		return Mathf.FloorToInt(SumAttackPower(team, out bonusMultiplier));
	}

	public static int GetBackTeamAttackPower() {
		return GetBackTeamAttackPower(CombatDataCenter.instance.backTeamCompanion);
	}

	public static float GetBackTeamAttackPower(out float bonusMultiplier) {
		return Mathf.Floor(SumAttackPower(CombatDataCenter.instance.backTeamCompanion, out bonusMultiplier));
	}

	public static int GetHeroAttackPower() {
		var hero = HeroData.instance.CurrentHero;
		return Mathf.FloorToInt(GameStats.GetMainChcracterData(hero.type, hero.level - 1).attack_power);
	}

	public static int GetBackTeamAndHeroAttackPower() {
		return GetBackTeamAttackPower() + GetHeroAttackPower();
	}

	/// <summary>
	/// Back team, picked-up front team and hero together.
	/// </summary>
	public static int GetTeamAttackPower() {
		float bonusMultiplier;
		int front = 0;
		var frontTeam = CombatDataCenter.instance.fronTeamCompanion;
		if (frontTeam != null) {
			var units = new List<CombatDataCenter.CompanionUnit>();
			for (int i = 0; i < CombatDataCenter.TEAM_SIZE; i++) {
				units.Add(frontTeam[i]);
			}
			front = Mathf.FloorToInt(SumAttackPower(units, out bonusMultiplier));
		}
		return GetBackTeamAttackPower() + front + GetHeroAttackPower();
	}

	public static int GetBackTeamWarriorAmount() {
		int amount = 0;
		foreach (CombatDataCenter.CompanionUnit unit in CombatDataCenter.instance.backTeamCompanion) {
			if (unit != null && !unit.type.Equals(WarriorType.None)) {
				amount++;
			}
		}
		return amount;
	}
	#endregion
}
