/*
 * On click, once the tutorial has ended, shows the banner popup, logs the event and triggers the
 * shake animation.
 */
using UnityEngine;

public class FlagButton : MonoBehaviour {

	public Animator anim;

	void OnClick()
	{
		if(Tutorial.TutorialModuleManager.isEndTutorial){
			BannerPopup.Show();
			Flurry.FlurryController.instance.LogEvent("MAP_CLICK_BANNER");
			anim.SetTrigger("shake");
		}
	}
}
