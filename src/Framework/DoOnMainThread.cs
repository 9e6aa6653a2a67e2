using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs callbacks queued from other threads (HTTP answers) on the main thread, in Update.
/// </summary>
public class DoOnMainThread : MonoBehaviour
{
	private static readonly object sLock = new object();
	private static List<Action> sQueue = new List<Action>();

	/// <summary>Thread-safe; the action runs in the next Update of a DoOnMainThread component.</summary>
	public static void Enqueue(Action action)
	{
		if (action == null)
		{
			return;
		}
		lock (sLock)
		{
			sQueue.Add(action);
		}
	}

	void Update()
	{
		List<Action> actions;
		lock (sLock)
		{
			if (sQueue.Count == 0)
			{
				return;
			}
			actions = sQueue;
			sQueue = new List<Action>();
		}
		for (int i = 0; i < actions.Count; i++)
		{
			try
			{
				actions[i]();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
			}
		}
	}
}
