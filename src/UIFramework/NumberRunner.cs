using System;
using UnityEngine;

/// <summary>
/// Counts a number up from 0 to a target on a host object, reporting each step. The run lives on
/// a component added to the host, so it stops when the host is destroyed or deactivated.
/// </summary>
public static class NumberRunner
{
	/// <summary>
	/// Read when a run starts; true lets the count go on while timeScale is 0.
	/// </summary>
	public static bool isIgnoreTimeScale = false;

	public static void RunNumber(GameObject host, int target, Action<int> onStep, Action onFinish, float duration = 1f, float interval = 0.05f)
	{
		Runner runner = host.GetComponent<Runner>();
		if (runner == null) runner = host.AddComponent<Runner>();
		runner.Begin(target, onStep, onFinish, duration, interval, isIgnoreTimeScale);
	}

	public class Runner : MonoBehaviour
	{
		private int target;
		private Action<int> onStep;
		private Action onFinish;
		private float duration;
		private float interval;
		private bool ignoreTimeScale;
		private float elapsed;
		private float sinceStep;
		private bool running;

		public void Begin(int _target, Action<int> _onStep, Action _onFinish, float _duration, float _interval, bool _ignoreTimeScale)
		{
			target = _target;
			onStep = _onStep;
			onFinish = _onFinish;
			duration = _duration;
			interval = _interval;
			ignoreTimeScale = _ignoreTimeScale;
			elapsed = 0f;
			sinceStep = 0f;
			running = true;
		}

		private void Update()
		{
			if (!running) return;
			float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
			elapsed += dt;
			sinceStep += dt;
			if (elapsed >= duration)
			{
				running = false;
				if (onStep != null) onStep(target);
				if (onFinish != null) onFinish();
				return;
			}
			if (sinceStep >= interval)
			{
				sinceStep = 0f;
				if (onStep != null) onStep(Mathf.RoundToInt(target * elapsed / duration));
			}
		}
	}
}
