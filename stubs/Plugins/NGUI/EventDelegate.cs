// Stand-in for the NGUI library's EventDelegate (callback lists such as a tween's onFinished); see README.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback mCallback;

	public EventDelegate(Callback callback)
	{
		mCallback = callback;
	}

	public void Execute()
	{
		if (mCallback != null) mCallback();
	}

	/// <summary>Replaces the list's contents with the one callback.</summary>
	public static void Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return;
		list.Clear();
		if (callback != null) list.Add(new EventDelegate(callback));
	}

	/// <summary>Runs every callback in order. A callback may change the list, so a copy is run.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		EventDelegate[] copy = list.ToArray();
		for (int i = 0; i < copy.Length; i++)
			if (copy[i] != null) copy[i].Execute();
	}
}
