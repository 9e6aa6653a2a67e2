/*
 * Boss action that waits and then raises OnEndActionEvent; BreakAction cancels the wait.
 */
using System;
using System.Collections;
using UnityEngine;

namespace SequenceSystem
{
	public class Idle : BossAction
	{
		public float timeWaitForSeconds;

		public override void StartAction(System.Object sender, System.EventArgs e)
		{
			BossController.GetInstance().DoAction(this);
		}
		public override void DoAction(System.EventArgs eventArgs)
		{
            StartCoroutine("WaitForIdle");
		}
        public IEnumerator WaitForIdle()
        {
            // The wait is timeWaitForSeconds * (3 - speedMultiplier): 2 s becomes 4 s at
            // multiplier 1 and 3 s at 1.5, so a higher multiplier shortens idling.
            yield return new WaitForSeconds(timeWaitForSeconds * (1 + (1 + (1 - BossController.speedMultiplier))));
            CallEndActionEvent();
        }
		public override void BreakAction()
		{
			StopCoroutine("WaitForIdle");
		}
		
		public void CallEndActionEvent()
		{
			if(OnEndActionEvent == null)
				LogError("End Action event on " + this + " is null");
			else
				OnEndActionEvent(this, null);
		}
	}
}
