/*
 * Boss action for taking off: it hands itself to the BossController singleton and ends after a
 * fixed delay. When isWaitUntilFly is set, that delay only starts once the fly wait is over.
 * Coroutines are started by name so that BreakAction can stop whichever one is running.
 */
using System;
using System.Collections;
using UnityEngine;
namespace SequenceSystem
{
	public class FlyStart : BossAction
	{
		[Header("Action setting"),Tooltip("Will show the ritual before flying")]
		public bool isShowRitual;
		[Tooltip("Next action won't be execute until fly animation is done")]
		public bool isWaitUntilFly;
		[Tooltip("Duration that the ritual image will be shown")]
		public float ritualTime;
		[Tooltip("Duration that will take to fly")]
		public float flyDuration = 1;
		[Tooltip("Delay after the fly complete (Or after animation start if the 'isWaitUntilFly' is not toggle)")]
		public float delayAfterFly;

		public override void StartAction(System.Object sender, System.EventArgs e)
		{
			BossController.GetInstance().DoAction(this);
		}

		public override void DoAction(System.EventArgs eventArgs)
		{
			// With isWaitUntilFly the action takes at least flyDuration plus delayAfterFly, for
			// example 1 + 0.5 = 1.5 s; without it, only delayAfterFly.
			if(isWaitUntilFly)
			{
				Action afterFlying = delegate() {
					StartCoroutine("DelayAfterFlying",delayAfterFly);
				};
				StartCoroutine("WaitUntilFlying",afterFlying);
			}
			else
			{
				StartCoroutine("DelayAfterFlying",delayAfterFly);
			}
		}

		public override void BreakAction()
		{
			StopCoroutine("WaitUntilFlying");
			StopCoroutine("DelayAfterFlying");
		}

		/// <summary>
		/// Logs an error instead of raising the event when no listener is attached.
		/// </summary>
		public void CallEndActionEvent()
		{
			if(OnEndActionEvent == null)
				LogError("End Action event on " + this + " is null");
			else
				OnEndActionEvent(this, null);
		}

		/// <summary>
		/// After flyDuration seconds it also polls inFlyAnimation each frame until the controller
		/// reports the animation has ended, then runs the callback.
		/// </summary>
		IEnumerator WaitUntilFlying(Action afterFlying)
		{
			BossController bossController = BossController.GetInstance();
			yield return new WaitForSeconds(flyDuration);
			while(bossController.inFlyAnimation)
				yield return 0;
			if(afterFlying != null)
				afterFlying();
		}
		IEnumerator DelayAfterFlying(float flyingDelay)
		{
			yield return new WaitForSeconds(flyingDelay);
			CallEndActionEvent();
		}
	}
}
