/*
 * Exposes a public method that disables this object's Animation component.
 */
using UnityEngine;

public class FxEvents : MonoBehaviour {

	public void DisableAnimationComponent()
	{
		animation.enabled = false;
	}
}
