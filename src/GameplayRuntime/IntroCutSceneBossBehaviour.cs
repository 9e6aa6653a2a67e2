using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// The boss in the intro cut scene: Init starts its appearance once the scrolling content reaches
/// it.
/// </summary>
public class IntroCutSceneBossBehaviour : MonoBehaviour {

	private const string PARAM_TRIGGER_APPEAR = "Appear";

	public Animator animator;

	public void Init() {
		if (animator != null) {
			animator.enabled = true;
			animator.SetTrigger(PARAM_TRIGGER_APPEAR);
		}
		MasterAudio.PlaySound("SFX-Giant Footstep FX");
	}
}
