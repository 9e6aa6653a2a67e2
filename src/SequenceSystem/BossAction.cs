/*
 * Abstract base for boss actions: StartAction has EventHandler's signature, OnEndActionEvent
 * signals that the action is complete, and BreakAction stops work in progress.
 */
using System;
using UnityEngine;
namespace SequenceSystem
{
	public abstract class BossAction : GarnoviaMonoBehaviour
	{
		public enum ActionSpeed
		{
			VerySlow,
			Slow,
			Medium,
			Fast,
			VeryFast,
			FuckingFast,
			YOLO
		}
		public BossAction.ActionSpeed actionSpeed;
        public EventHandler OnEndActionEvent;
        public abstract void StartAction(object sender, EventArgs e);
		public abstract void DoAction(EventArgs eventArgs);
		public abstract void BreakAction();
	}
}
