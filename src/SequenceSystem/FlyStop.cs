/*
 * Boss action for landing, built like FlyStart: it hands itself to the BossController singleton
 * and ends after delayAfterLanding. When isWaitUntilLanding is set, the delay starts only once the
 * landing wait is over. BreakAction stops both named coroutines, because either may be running.
 */
using System;
using System.Collections;
using UnityEngine;
namespace SequenceSystem
{
	public class FlyStop : BossAction
	{
		[Header("Action setting"), Tooltip("Next action won't be execute until landing animation is done")]
		public bool isWaitUntilLanding;
		[Tooltip("Time that will take to landing")]
		public float landingDuration = 1;
		[Tooltip("Delay after the complete landing (Or after animation start if the 'isWaitUntilLanding' is not toggle)")]
		public float delayAfterLanding;

		public override void StartAction(System.Object sender, System.EventArgs e)
		{
			BossController.GetInstance().DoAction(this);
		}

		public override void DoAction(System.EventArgs eventArgs)
		{
			// With isWaitUntilLanding the action takes at least landingDuration plus
			// delayAfterLanding, for example 1 + 0.5 = 1.5 s.
			if(isWaitUntilLanding)
			{
				Action flyAfterFallDown = delegate() {
					StartCoroutine("DelayBeforeLanding", delayAfterLanding);
				};
				StartCoroutine("WaitUntilLanding", flyAfterFallDown);
			}
			else
			{
				StartCoroutine("DelayBeforeLanding", delayAfterLanding);
			}
		}

		public override void BreakAction()
		{
			StopCoroutine("WaitUntilLanding");
			StopCoroutine("DelayBeforeLanding");
		}

		public void CallEndActionEvent()
		{
			if(OnEndActionEvent == null)
				LogError("End Action event on " + this + " is null");
			else
				OnEndActionEvent(this, null);
		}

		/// <summary>
		/// After landingDuration seconds it keeps polling isOnAir each frame until the boss is
		/// grounded, then runs the callback.
		/// </summary>
		IEnumerator WaitUntilLanding(Action afterLanding)
		{
			BossController bossController = BossController.GetInstance();
			yield return new WaitForSeconds(landingDuration);
			while(bossController.isOnAir)
				yield return 0;
			if(afterLanding != null)
				afterLanding();
		}
		IEnumerator DelayBeforeLanding(float landingDelay)
		{
			yield return new WaitForSeconds(landingDelay);
			CallEndActionEvent();
		}
	}
}
