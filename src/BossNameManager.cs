/*
 * Shows a boss name by fading its label and two side signs in, holding, then fading out, through a
 * coroutine that each SetBossName call restarts. A static Instance points to the live component
 * from Awake until OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class BossNameManager : UIContent 
{
	public static BossNameManager Instance = null;

	[HideInInspector]
	public UIEasingController easingController;

	public UILabel bossLabel;
	public UISprite signLeft;
	public UISprite signRight;

	public float fadeInDuration = 2f;
	public float fadeOutDuration = 0.5f;
	public float delayBeforeFadeOut = 1.5f;

	private void Awake()
	{
		Instance = this;
		easingController = transform.GetOrAddComponent<UIEasingController>();
	}
	
	// Use this for initialization
	void Start () 
	{
		// Replaces any inspector-assigned label with the first UILabel found on this object or its
		// children.
		bossLabel = GetComponentInChildren<UILabel>();
	}
	
	void OnDestroy()
	{
		Instance = null;
	}

	public void SetBossName(string _bossName)
	{
		bossLabel.text = _bossName;

		// Stopping by name first means a new name restarts the fade from zero instead of running
		// two fades at once.
		StopCoroutine("SetAlpha");
		StartCoroutine("SetAlpha");
	}

	IEnumerator SetAlpha()
	{
		float timer = 0f;
		float alphaFadeOut = 0f;

		/* Fade in . . . */
		while(timer < 1f)
		{
			timer += Time.deltaTime / fadeInDuration;

			bossLabel.alpha = timer;
			signLeft.alpha = timer;
			signRight.alpha = timer;

			yield return 0;
		}

		// Wait for fade out 
		yield return new WaitForSeconds(delayBeforeFadeOut);

		/* Fade out . . . */
		timer = 0f;
		while(timer < 1f)
		{
			alphaFadeOut = (1f - timer <= 0f) ? 0f : (1f - timer);

			timer += Time.deltaTime / fadeOutDuration;

			bossLabel.alpha = alphaFadeOut;
			signLeft.alpha = alphaFadeOut;
			signRight.alpha = alphaFadeOut;

			yield return 0;
		}

		// Set alpha to 0
		bossLabel.alpha = 0f;
		signLeft.alpha = 0f;
		signRight.alpha = 0f;
	}
}
