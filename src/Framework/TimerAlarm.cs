using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Timers on the engine's clock (scaled time, or unscaled when isIgnoreTimeScale). Callbacks run
/// from the Update of a hidden host in the current scene (a scene change ends them), never inside the
/// call that made the timer.
/// </summary>
public static class TimerAlarm
{
	private static readonly List<TimerObj> sTimers = new List<TimerObj>();
	private static TimerAlarmHost sHost;

	/// <summary>Calls the callback once, after the given seconds.</summary>
	public static TimerObj LazyTimer(float seconds, TimerObj.FinishTimerDelegate callback, bool isIgnoreTimeScale = false)
	{
		return AddTimer(new TimerObj(seconds, callback, false, isIgnoreTimeScale));
	}

	/// <summary>Calls the callback every interval until the timer is stopped.</summary>
	public static TimerObj LazyScheduleTimer(float interval, TimerObj.FinishTimerDelegate callback, bool isIgnoreTimeScale = false)
	{
		return AddTimer(new TimerObj(interval, callback, true, isIgnoreTimeScale));
	}

	private static TimerObj AddTimer(TimerObj timer)
	{
		if (sHost == null)
		{
			// The host belongs to the current scene: a scene change ends its timers with it.
			GameObject go = new GameObject("TimerAlarm");
			sHost = go.AddComponent<TimerAlarmHost>();
		}
		sTimers.Add(timer);
		return timer;
	}

	internal static void Clear()
	{
		sTimers.Clear();
	}

	internal static void Tick()
	{
		float scaled = Time.deltaTime;
		float unscaled = Time.unscaledDeltaTime;
		// Timers made by a callback wait for the next frame.
		TimerObj[] timers = sTimers.ToArray();
		for (int i = 0; i < timers.Length; i++)
		{
			try
			{
				timers[i].Tick(scaled, unscaled);
			}
			catch (Exception e)
			{
				Debug.LogError(e);
			}
		}
		sTimers.RemoveAll(t => t.isStopped);
	}
}

/// <summary>Hidden host that drives TimerAlarm.</summary>
public class TimerAlarmHost : MonoBehaviour
{
	void Update()
	{
		TimerAlarm.Tick();
	}

	void OnDestroy()
	{
		TimerAlarm.Clear();
	}
}
