/*
 * Boss action that shows a barrier through the BossController singleton, using the configured
 * shield elements, hp, duration and destructibility. It then ends at once without waiting for the
 * barrier.
 */
using System;
using UnityEngine;

namespace SequenceSystem
{
	public class CreateBarrier : BossAction
	{
		[SerializeField]
		public BarrierController.ShieldElementData[] ShieldElementData;
		public int hp;
		public float time;
		public bool isDestrucable;

		public override void StartAction(System.Object sender, System.EventArgs e)
		{
			BossController.GetInstance().DoAction(this);
		}

		public override void DoAction(System.EventArgs eventArgs)
		{
			BossController.GetInstance().ShowBarrier(ShieldElementData, hp, time, isDestrucable);

			if(OnEndActionEvent == null)
				LogError("End Action event on " + this + " is null");
			else
				OnEndActionEvent(this, null);
		}

		public override void BreakAction()
		{
		}
	}
}
