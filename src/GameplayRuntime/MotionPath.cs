using UnityEngine;

/// <summary>
/// A path through control points (world positions of the children set in controlPoints), walked
/// by a normalized parameter from 0 (first point) to 1 (last point) at even speed along its
/// length. Used for the route on the world map.
/// </summary>
public class MotionPath : MonoBehaviour {

	public Transform[] controlPoints;

	public float length {
		get {
			float total = 0f;
			for (int i = 1; i < controlPoints.Length; i++) {
				total += Vector3.Distance(controlPoints[i - 1].position, controlPoints[i].position);
			}
			return total;
		}
	}

	public Vector3 PointOnNormalizedPath(float t) {
		int segment;
		float segmentT;
		Locate(t, out segment, out segmentT);
		if (segment < 0) {
			return controlPoints.Length > 0 ? controlPoints[0].position : transform.position;
		}
		return Vector3.Lerp(controlPoints[segment].position, controlPoints[segment + 1].position, segmentT);
	}

	/// <summary>
	/// The path's normal in the map plane (its direction turned a quarter to the left).
	/// </summary>
	public Vector3 NormalOnNormalizedPath(float t) {
		int segment;
		float segmentT;
		Locate(t, out segment, out segmentT);
		if (segment < 0) {
			return Vector3.up;
		}
		Vector3 tangent = (controlPoints[segment + 1].position - controlPoints[segment].position).normalized;
		return new Vector3(-tangent.y, tangent.x, 0f);
	}

	/// <summary>
	/// Finds the segment holding the point at t of the length, and the point's place in it.
	/// </summary>
	void Locate(float t, out int segment, out float segmentT) {
		segment = -1;
		segmentT = 0f;
		if (controlPoints == null || controlPoints.Length < 2) {
			return;
		}
		float distance = Mathf.Clamp01(t) * length;
		for (int i = 1; i < controlPoints.Length; i++) {
			float part = Vector3.Distance(controlPoints[i - 1].position, controlPoints[i].position);
			if (distance <= part || i == controlPoints.Length - 1) {
				segment = i - 1;
				segmentT = part > 0f ? Mathf.Clamp01(distance / part) : 0f;
				return;
			}
			distance -= part;
		}
	}
}
