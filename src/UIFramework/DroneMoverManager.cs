using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flies "drones" (plain objects wrapping a transform) to their targets; one hidden manager
/// object moves them all every frame.
/// </summary>
public class DroneMoverManager : MonoBehaviour
{
	public delegate void ReachTargetDelegate(string tag);

	private static DroneMoverManager sInstance;
	private readonly List<DroneObject> drones = new List<DroneObject>();

	private static void Register(DroneObject drone)
	{
		if (sInstance == null)
		{
			sInstance = new GameObject("DroneMoverManager").AddComponent<DroneMoverManager>();
		}
		sInstance.drones.Add(drone);
	}

	private void Update()
	{
		for (int i = drones.Count - 1; i >= 0; i--)
		{
			if (i >= drones.Count) continue;
			DroneObject drone = drones[i];
			if (drone.Move())
			{
				drones.Remove(drone);
				if (drone.reachTargetDelegate != null) drone.reachTargetDelegate(drone.tag);
			}
		}
	}

	private void OnDestroy()
	{
		if (sInstance == this) sInstance = null;
	}

	/// <summary>
	/// Moves tran to target at speed (units per second in tran's parent space). Without a seed the
	/// path is straight; GenerateSeed bends it sideways by a random share of the distance. When it
	/// arrives, reachTargetDelegate(tag) is called; the caller hides the object itself.
	/// </summary>
	public class DroneObject
	{
		public Transform tran;
		public Transform target;
		public float speed;
		public string tag;
		public bool isIgnoreTimeScale;
		public ReachTargetDelegate reachTargetDelegate;

		private Vector3 startPos;
		private float bend;
		private float progress;

		public DroneObject(Transform _tran, Transform _target, float _speed, int _id = 0, string _tag = null, bool _isIgnoreTimeScale = true)
		{
			tran = _tran;
			target = _target;
			speed = _speed;
			tag = _tag;
			isIgnoreTimeScale = _isIgnoreTimeScale;
			startPos = tran.localPosition;
			Register(this);
		}

		public void GenerateSeed()
		{
			GenerateSeed(0.1f, 0.5f);
		}

		public void GenerateSeed(float min, float max)
		{
			bend = Random.Range(min, max) * (Random.value < 0.5f ? -1f : 1f);
		}

		/// <summary>
		/// One frame of flight; true on arrival (or when the objects are gone).
		/// </summary>
		public bool Move()
		{
			if (tran == null || target == null) return true;
			Vector3 endPos = tran.parent == null ? target.position : tran.parent.InverseTransformPoint(target.position);
			Vector3 line = endPos - startPos;
			float length = line.magnitude;
			float dt = isIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
			progress = length <= 0f ? 1f : Mathf.Min(1f, progress + speed * dt / length);

			// Quadratic curve whose control point sits beside the middle of the line.
			Vector3 side = new Vector3(-line.y, line.x, 0f) * bend;
			Vector3 control = startPos + line * 0.5f + side;
			float t = progress;
			tran.localPosition = startPos * ((1f - t) * (1f - t)) + control * (2f * (1f - t) * t) + endPos * (t * t);
			return progress >= 1f;
		}
	}
}
