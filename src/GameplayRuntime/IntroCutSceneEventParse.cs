using UnityEngine;

/// <summary>
/// One warrior of the intro cut scene; IntroCutSceneManager starts their animations one by one.
/// </summary>
public class IntroCutSceneEventParse : MonoBehaviour {

	public Animator animator;

	public void EnableAnimation() {
		if (animator != null) {
			animator.enabled = true;
		}
	}
}
