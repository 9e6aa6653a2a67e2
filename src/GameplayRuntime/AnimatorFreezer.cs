using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Freezes and unfreezes the animated objects of the run (hero death and revive). Objects register
/// themselves in freezeAbleObject while shown; those with a Freeze(bool) method get it called, a
/// fireball has its Animator switched.
/// </summary>
public class AnimatorFreezer : MonoBehaviour {

	public static AnimatorFreezer controller;

	public List<GameObject> freezeAbleObject = new List<GameObject>();

	void Awake() {
		controller = this;
	}

	public void SetAnimatorActive(bool isActive) {
		freezeAbleObject.RemoveAll(item => item == null);
		foreach (GameObject item in freezeAbleObject.ToArray()) {
			if (item.GetComponent<FireballMover>() != null) {
				item.GetComponent<Animator>().enabled = isActive;
			} else {
				item.SendMessage("Freeze", isActive, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
