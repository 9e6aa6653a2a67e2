using UnityEngine;

/// <summary>
/// Moves the object along a path at a constant speed in world units per second, facing along the
/// path normal.
/// </summary>
public class FollowMotionPath : MonoBehaviour
{
	public MotionPath motionPath;
	public float startPosition;
	public float speed;
	public bool loop;
	
	private float uv;
	
	void Start ()
	{
		uv = startPosition;

		// Without a path the component disables itself, so FixedUpdate never runs.
		if(motionPath == null){
			enabled = false;
		}
	}

	void FixedUpdate ()
	{
		// uv is a 0 to 1 fraction of the path, so speed divided by length converts units per
		// second into fraction per second.
		uv += speed / motionPath.length *Time.fixedDeltaTime;
		
		if(loop){
			// Wraps uv into the 0 to 1 range in both directions; negative speed runs the path
			// backwards.
			uv = ((uv < 0) ? 1+uv : uv) % 1f;
		}
		else if(uv > 1 || uv < 0){
			// Without looping the object stops past either end, but this step still uses uv outside 0 to 1.
			enabled = false;
		}
		
		Vector3 position = motionPath.PointOnNormalizedPath(uv);
		Vector3 normal = motionPath.NormalOnNormalizedPath(uv);
		
		this.transform.position = position;
		transform.forward = speed > 0 ? normal : -normal;
	}
}
