/*
 * Counts passes through UpgradeProgression and is valid only once the count exceeds loopAmount,
 * after the second pass for loopAmount 1; a loopAmount of 0 never becomes valid.
 */
using UnityEngine;

namespace SequenceSystem
{
	/*
	 * Loop the Sequence for a certain amount of time
	 */
	public class LoopForCertainTimes : SequenceCondition {

		public int loopAmount = 1;
		private int _currentLoop = 0;

		public override bool IsValid ()
        {
            if (loopAmount == 0)
            {
                return false;
            }

			return _currentLoop > loopAmount;
		}

		public override void UpgradeProgression (params object[] _objs)
		{
			_currentLoop++;
		}
	}
}
