/*
 * Test action that bypasses BossController: StartAction wraps the sender in DebugEventArgs, and
 * the coroutine logs it, waits two seconds and raises OnEndActionEvent. BreakAction stops that
 * coroutine by name.
 */
using System;
using System.Collections;
using UnityEngine;

namespace SequenceSystem
{
	public class DebugAction : BossAction
	{
		public class DebugEventArgs : EventArgs
		{
			public System.Object sender;
			public DebugEventArgs(object _sender)
			{
				sender = _sender;
			}
		}
		public override void StartAction(System.Object sender, System.EventArgs e)
		{
			DoAction(new DebugEventArgs(sender));
		}

		public override void DoAction(System.EventArgs eventArgs)
		{
			StartCoroutine("StartActionThread", eventArgs as DebugEventArgs);
		}

		public override void BreakAction()
		{
			StopCoroutine("StartActionThread");
		}

		IEnumerator StartActionThread(DebugEventArgs debugEventArgs)
		{
			Log("StartAction: " + debugEventArgs.sender);
			yield return new WaitForSeconds(2);
			OnEndActionEvent(this, null);
		}
	}
}
