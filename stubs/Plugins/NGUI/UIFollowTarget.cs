// Stand-in for the HUDText add-on's UIFollowTarget (keeps a UI object over a world object); see README.
using UnityEngine;

/// <summary>
/// Each frame puts this object at target's world position. (The add-on maps the point through the game
/// and UI cameras; with nothing rendered here the plain position is used.)
/// </summary>
public class UIFollowTarget : MonoBehaviour
{
	public Transform target;

	protected void LateUpdate()
	{
		if (target != null) transform.position = target.position;
	}
}
