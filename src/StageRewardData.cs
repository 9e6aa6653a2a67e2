/*
 * Supplies a fixed table of coin rewards for finishing a stage with three stars, indexed by stage.
 * The table is built lazily on first access and shared statically.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageRewardData : BonSinglatonTemplate<StageRewardData> {

	/// <summary>
	/// The constructor does no work; the table lives in static state, so every instance sees the
	/// same list.
	/// </summary>
	public StageRewardData() {
		
	}

	static List<int> mCoinRewardList = null;
	/// <summary>
	/// Built on the first read and reused after that; index 0 holds 400 and index 49 holds 60000,
	/// so it covers 50 stages.
	/// </summary>
	public static List<int> coinRewardList
    {
        get
        {
			if(mCoinRewardList == null)
			{
				mCoinRewardList = new List<int>();
				mCoinRewardList.Add(400); // 0
				mCoinRewardList.Add(500); // 1
				mCoinRewardList.Add(600); // 2
				mCoinRewardList.Add(700); // 3
				mCoinRewardList.Add(800); // 4
				mCoinRewardList.Add(900); // 5
				mCoinRewardList.Add(1000); // 6
				mCoinRewardList.Add(1100); // 7
				mCoinRewardList.Add(1200); // 8
				mCoinRewardList.Add(1300); // 9
				mCoinRewardList.Add(1400); // 10
				mCoinRewardList.Add(1600); // 11
				mCoinRewardList.Add(1800); // 12
				mCoinRewardList.Add(2000); // 13
				mCoinRewardList.Add(2400); // 14
				mCoinRewardList.Add(2600); // 15
				mCoinRewardList.Add(2800); // 16
				mCoinRewardList.Add(3000); // 17
				mCoinRewardList.Add(3200); // 18
				mCoinRewardList.Add(3400); // 19
				mCoinRewardList.Add(3500); // 20
				mCoinRewardList.Add(4500); // 21
				mCoinRewardList.Add(5500); // 22
				mCoinRewardList.Add(6500); // 23
				mCoinRewardList.Add(7500); // 24
				mCoinRewardList.Add(8500); // 25
				mCoinRewardList.Add(9500); // 26
				mCoinRewardList.Add(10500); // 27
				mCoinRewardList.Add(11500); // 28
				mCoinRewardList.Add(12500); // 29
				mCoinRewardList.Add(12000); // 30
				mCoinRewardList.Add(14000); // 31
				mCoinRewardList.Add(16000); // 32
				mCoinRewardList.Add(18000); // 33
				mCoinRewardList.Add(20000); // 34
				mCoinRewardList.Add(22000); // 35
				mCoinRewardList.Add(24000); // 36
				mCoinRewardList.Add(26000); // 37
				mCoinRewardList.Add(28000); // 38
				mCoinRewardList.Add(30000); // 39
				mCoinRewardList.Add(33000); // 40
				mCoinRewardList.Add(36000); // 41
				mCoinRewardList.Add(39000); // 42
				mCoinRewardList.Add(42000); // 43
				mCoinRewardList.Add(45000); // 44
				mCoinRewardList.Add(48000); // 45
				mCoinRewardList.Add(51000); // 46
				mCoinRewardList.Add(54000); // 47
				mCoinRewardList.Add(57000); // 48
				mCoinRewardList.Add(60000); // 49
			}

            return mCoinRewardList;
        }
    }	

	/// <summary>
	/// Indices past the table's end return 0 instead of throwing: 3 gives 700, 49 gives 60000, and
	/// 50 or more gives 0.
	/// </summary>
	public static int GetCoinRewardAmountWhenFinishedThreeStar(int levelIndex) {
		// Reading coinRewardList here builds the table if no earlier read did.
		if(levelIndex < coinRewardList.Count) {
			return coinRewardList[levelIndex];
		}
		return 0;
	}
}
