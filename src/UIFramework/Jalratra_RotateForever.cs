using UnityEngine;

/// <summary>
/// Spins the object without end: rotateSpeed (degrees per second on each axis) moves toward
/// targetSpeed at the rate damping, so damping 0 keeps the current speed.
/// </summary>
public class Jalratra_RotateForever : MonoBehaviour
{
	public Vector3 rotateSpeed = Vector3.zero;
	public Vector3 targetSpeed = Vector3.zero;
	public float damping = 0f;

	private void Update()
	{
		float dt = Time.deltaTime;
		rotateSpeed = Vector3.Lerp(rotateSpeed, targetSpeed, Mathf.Clamp01(damping * dt));
		if (rotateSpeed != Vector3.zero)
		{
			transform.localEulerAngles = transform.localEulerAngles + rotateSpeed * dt;
		}
	}
}
