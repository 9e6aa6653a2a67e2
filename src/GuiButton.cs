/*
 * Handles a click on a UI button by switching on the buttonType chosen in the inspector: Facebook
 * login or logout, re-running the startup internet check, skipping the no-internet screen, or
 * opening the store page. Logout also deletes all saved prefs and reloads the title scene.
 */
using UnityEngine;

public class GuiButton : MonoBehaviour
{
	
	public enum ButtonType {FBLogin,NoInternetRetry,NoInternetSkip,ProceedUpdate,FBLogout};
	public GuiButton.ButtonType buttonType;
	
	/// <summary>
	/// Counts clicks on this instance only; the skip button loads the map on the fifth click and on
	/// every click after it.
	/// </summary>
	private int counter =0;
	
	private void OnClick(){

		switch (buttonType)
		{
			case ButtonType.FBLogin:
			// Login runs only when not already logged in and the startup check has found a
			// connection; the analytics event is logged only in that case.
			if( !FB.IsLoggedIn && StartUpChecker.instance.haveInternet){
			FBmanager.instance.LoginToFB();
				Flurry.FlurryController.instance.LogEvent("TITLE_CLICK_FACEBOOK");
			}
			break;	
			
			case ButtonType.FBLogout:
			if(FB.IsLoggedIn) {
			FB.Logout();
			
			GarnoviaPrefs.DeleteAll();
			SceneLoader.AsyncSceneLoader.instance.LoadLevel(SceneLoader.Scene.Title, true, true, 1, null, null, null, null);
			// The logout button is hidden only when the parent object carries a SettingPopup.
			if(transform.parent.transform.gameObject.GetComponent<SettingPopup>()!=null)
				transform.parent.transform.gameObject.GetComponent<SettingPopup>().FBlogoutButton.gameObject.SetActive(false);
			}
			break;
			
			case ButtonType.NoInternetRetry:
			print ("recheck internet");
			StartUpChecker.instance.StartCoroutine(StartUpChecker.instance.ReCheckInternet());
			break;	
			
			case ButtonType.NoInternetSkip:
			counter++;
			
			if(counter>=5){
				SceneLoader.AsyncSceneLoader.instance.LoadLevel(SceneLoader.Scene.Map, true, true, 1, null, null, null, null);

			}
			break;	
			
			case ButtonType.ProceedUpdate:
			Application.OpenURL("market://details?id=com.garnovia.RamaRun");
			break;	
			
			default:
			break;	
		}	
	}
}
