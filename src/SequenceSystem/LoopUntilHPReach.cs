/*
 * Becomes valid once the boss's HP percentage, recomputed and rounded on each UpgradeProgression,
 * falls below percentage; until the first update it reads 100 and stays invalid.
 */
using UnityEngine;

namespace SequenceSystem
{
	public class LoopUntilHPReach : SequenceCondition {

		public int percentage = 50;
	    BossController _bossController;

	    int currentHPPercentage = 100;

	    private void Start()
	    {
	        _bossController = BossController.GetInstance();
	    }

	    public override bool IsValid ()
		{
	        return currentHPPercentage < percentage;
		}

		public override void UpgradeProgression (params object[] _objs)
		{
	        currentHPPercentage = Mathf.RoundToInt(_bossController.CurrentHP/_bossController._totalHP * 100f);
		}
	}
}
