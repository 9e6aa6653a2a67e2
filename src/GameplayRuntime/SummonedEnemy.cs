using UnityEngine;

/// <summary>
/// A minion carried by a SummonObjectMover column: it is spawned hidden and harmless, comes to life
/// when its column starts moving, and is handed back (hidden) to a parent when the column resets.
/// </summary>
public class SummonedEnemy : Enemy {

	/// <summary>
	/// Starts the minion's run animation while the column is still held back.
	/// </summary>
	public void StartAnimate() {
		animator.enabled = true;
		offsetAnimator.enabled = true;
	}

	/// <summary>
	/// The column is moving: the minion becomes visible, hittable and free to move.
	/// </summary>
	public void EnabledComponent() {
		characterRenderer.enabled = true;
		collider.enabled = true;
		isActive = true;
		isReadyToHit = true;
		stopMoving = false;
	}

	/// <summary>
	/// Hides a minion that is still alive and parks it under the given parent.
	/// </summary>
	public void HideMinion(Transform parent) {
		characterRenderer.enabled = false;
		collider.enabled = false;
		isActive = false;
		stopMoving = true;
		transform.parent = parent;
	}
}
