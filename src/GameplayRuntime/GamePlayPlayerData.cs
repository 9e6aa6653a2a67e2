using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stats of one run: coins, the score parts, kills, pickups, the zone's star conditions and the
/// loot. The static instance and result outlive the Gameplay scene, so the Map scene can read the
/// result and the kill count; the next run's instance replaces them.
/// </summary>
public class GamePlayPlayerData : MonoBehaviour {

	public enum scoreType {
		minions,
		lineBonus,
		boss,
		stage
	}

	/// <summary>
	/// Stage score per unit of distance run.
	/// </summary>
	private const int PARAM_STAGE_SCORE_PER_DISTANCE = 1;

	public static GamePlayPlayerData instance;

	/// <summary>
	/// Result of the last finished run, for the result screen on the map.
	/// </summary>
	public static GamePlayResultData gameplayResultData;

	public int playerCoins;
	public int stageScore;
	public int minionScore;
	public int bossScore;
	public int lineBonusScore;
	public int numberKilledBosses;
	public int numberEnemiesKilled;
	public int companiensCollected;
	public int totalCompaniensCollected;
	public int collectedSpiritOrb;
	public int dashMarbleCollected;
	public bool addStarForBoss = true;
	public bool addStarForEnemies = true;

	private List<Entity> _loots = new List<Entity>();
	private int _lastShownScore = -1;

	void Awake() {
		// The previous run's data stayed readable for the map; this run takes over.
		instance = this;
		gameplayResultData = null;
	}

	void Update() {
		GamePlayMapManager map = GamePlayMapManager.instance;
		if (map == null || GamePlayMapManager.lvl_isGameEnd) {
			return;
		}
		int distanceScore = Mathf.Max(0, map.totalDistance) * PARAM_STAGE_SCORE_PER_DISTANCE;
		if (distanceScore > stageScore) {
			stageScore = distanceScore;
		}
		ShowScore();
	}

	public void AddCoins(int amount) {
		playerCoins += amount;
		if (GameplayHUDController.instance != null && GameplayHUDController.instance.coinsLabel != null) {
			GameplayHUDController.instance.coinsLabel.SetCoinsAmount(playerCoins);
		}
	}

	public void AddScore(scoreType type, int amount) {
		switch (type) {
			case scoreType.minions: minionScore += amount; break;
			case scoreType.lineBonus: lineBonusScore += amount; break;
			case scoreType.boss: bossScore += amount; break;
			case scoreType.stage: stageScore += amount; break;
		}
		ShowScore();
	}

	/// <summary>
	/// The run's total: stage, minion, star-line bonus and boss score.
	/// </summary>
	public int GetScore() {
		return stageScore + minionScore + lineBonusScore + bossScore;
	}

	void ShowScore() {
		int score = GetScore();
		if (score == _lastShownScore) {
			return;
		}
		_lastShownScore = score;
		if (GameplayHUDController.instance != null && GameplayHUDController.instance.scoreLabel != null) {
			GameplayHUDController.instance.scoreLabel.SetValueAmount(0, score);
		}
	}

	public void AddLoot(List<Entity> loots) {
		if (loots != null) {
			_loots.AddRange(loots);
		}
	}

	public List<Entity> GetLoots() {
		return _loots;
	}

	public static void SetResultData(int coins, int totalScore, int stageScore, int minionScore, int bossScore, int maximumCombo, int currentWorld, int numberKilledBosses, List<Entity> loots) {
		gameplayResultData = new GamePlayResultData(coins, totalScore, stageScore, minionScore, bossScore, maximumCombo, currentWorld, numberKilledBosses, loots);
	}
}
