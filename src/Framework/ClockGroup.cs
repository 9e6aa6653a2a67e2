/*
 * Collects timers through Add, which returns the timer it was given, and StopAllClock stops each
 * one and then empties the list.
 */
using System.Collections.Generic;

/// <summary>A group of timers stopped together.</summary>
public class ClockGroup
{
	private readonly List<TimerObj> mClocks = new List<TimerObj>();

	public TimerObj Add(TimerObj clock)
	{
		mClocks.Add(clock);
		return clock;
	}

	public void StopAllClock()
	{
		for (int i = 0; i < mClocks.Count; i++)
		{
			mClocks[i].StopTimer();
		}
		mClocks.Clear();
	}
}
