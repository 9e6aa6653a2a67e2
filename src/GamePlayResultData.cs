/*
 * Holds the totals of one finished run, each filled once by the constructor. The loots field takes
 * the passed list reference, so later changes to that list show here, and a null argument leaves
 * loots null.
 */
using System.Collections.Generic;

public class GamePlayResultData
{
	public int coins;
	public int totalScore;
	public int stageScore;
	public int minionScore;
	public int bossScore;
	public int maximumCombo;
	public int currentWorld;
	public int numberBossesKilled;
	public List<Entity> loots = new List<Entity>();

	public GamePlayResultData(int _coins, int _totalScore, int _stageScore, int _minionScore, int _bossScore, int _maximumCombo, int _currentWorld, int _numberKilledBosses, List<Entity> _loots)
	{
		coins = _coins;
		totalScore = _totalScore;
		stageScore = _stageScore;
		minionScore = _minionScore;
		bossScore = _bossScore;
		maximumCombo = _maximumCombo;
		currentWorld = _currentWorld;
		numberBossesKilled = _numberKilledBosses;
		loots = _loots;
	}
}
