/*
 * Drives the title screen's Facebook login. Online, Start hides the buttons behind an animated
 * loading label, checks the connection, then initialises the SDK and ads. A session that is
 * already logged in goes straight to the /me request; otherwise the login and guest buttons
 * appear. A successful /me reply passes the Facebook id and name to
 * TitleSceneController.InitPlayer. Offline mode shows only the guest button.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook;

public class FBmanager : MonoBehaviour {
	private const string GRAPH_REQUEST_ME = "/me?fields=id,name";

	private const string FB_ID_KEY = "id";
	private const string FB_NAME_KEY = "name";

	public static FBmanager instance;
	public Transform FBloginButton;
	public Transform GuestLoginButton;
	public Transform LoadingText;
	public UILabel loadingTextLabel;

	public bool isLoggingIn;

	void OnDestroy()
	{
		instance = null;
	}

	void Start () {
		instance = this;

		if(RestAPI.Module.RestAPIController.instance.isOfflineMode){
			GuestLoginButton.gameObject.SetActive(true);
			FBloginButton.gameObject.SetActive(false);
			LoadingText.gameObject.SetActive(false);
		}else{
			ShowLoginButtons(false);
			// The coroutine is started by name because StopCoroutine(string) in ShowLoginButtons
			// can only stop coroutines started that way.
			this.StartCoroutine("LoadingTextAnim");
			StartUpChecker.instance.StartCoroutine( StartUpChecker.instance.CheckInternetSilent(Init) );
		}
	}

	public void ShowLoginButtons(bool show)
	{
		FBloginButton.gameObject.SetActive(show);
		GuestLoginButton.gameObject.SetActive(show);
			LoadingText.gameObject.SetActive(!show);

			loadingTextLabel.text = Language.Get("LoadingScene_Loading");

			if(show == false){
				this.StartCoroutine("LoadingTextAnim");
			}else{
				this.StopCoroutine("LoadingTextAnim");
			}
	}

	private void Init()
	{
		FB.Init (InitCallback);
		AdsController.instance.Init();
	}

	private void InitCallback()
	{
		if (FB.IsLoggedIn)
		{
			ShowLoginButtons(false);
			OnLoggedIn();
		}
		else
		{
			ShowLoginButtons(true);
		}
	}

	private void OnLoggedIn()
	{
		FB.API (GRAPH_REQUEST_ME, HttpMethod.GET, GetFacebookIDAndNameHandler);
	}

	/// <summary>
	/// Sends the same /me request as OnLoggedIn, and the reply goes to GetFacebookIDAndNameHandler.
	/// </summary>
	public void GetFacebookIDAndName(Action<bool, string, string> _getFacebookDataCallback)
	{
		FB.API (GRAPH_REQUEST_ME, HttpMethod.GET, GetFacebookIDAndNameHandler);
	}

	protected void GetFacebookIDAndNameHandler(FBResult _result)
	{
		if(string.IsNullOrEmpty(_result.Error))
		{
			Dictionary<string, object> data = MiniJSONDecode.Json.Deserialize(_result.Text) as Dictionary<string, object>;

			string fbID = data[FB_ID_KEY].ToString();
			string fbName = data[FB_NAME_KEY].ToString();

			TitleSceneController.instance.InitPlayer(fbID, fbName);
		}else
		{
			// On failure with no session, the SDK is initialised again, and InitCallback then
			// shows the login buttons.
			if(FB.IsLoggedIn == false){
				FB.Init(InitCallback);
				isLoggingIn = false;
				ShowLoginButtons(false);
			}else{
				ShowLoginButtons(true);
			}
		}
	}

	public void LoginToFB()
	{
		Flurry.FlurryController.instance.flurryTimer = Time.time;//this is for detecting how long it took to login to facebook
		ShowLoginButtons(false);
		
		// isLoggingIn stops a second tap from opening another login dialog while one is pending.
		if (FB.IsLoggedIn == false && isLoggingIn == false) 
		{
			isLoggingIn = true;
			FB.Login ("email,publish_actions,user_friends", LoginCallback);
		}
	}

	private void LoginCallback(FBResult result)
	{
		if (result.Error != null) 
		{
			Flurry.FlurryController.instance.LogEvent("TITLE_EVENT_FACEBOOKFEEDBACK", new Dictionary<string, string>(){{"error_code", result.Error}});
			ShowLoginButtons(true);
		}
		else 
		{
			// A reply with no error but no session is logged as a cancel, and re-initialising
			// routes back through InitCallback to show the buttons.
			if(FB.IsLoggedIn == false)
			{
				Flurry.FlurryController.instance.LogEvent("TITLE_EVENT_FACEBOOKFEEDBACK", new Dictionary<string, string>(){{"error_code", "User cancled"}});
				FB.Init(InitCallback);
				isLoggingIn = false;
				ShowLoginButtons(false);
			}
			else 
			{
				ShowLoginButtons(false);
				OnLoggedIn();
			}
		}
	}
	
	/// <summary>
	/// Cycles the dots every 0.33 s through "", ".", ".." and "...", then back to "".
	/// </summary>
	IEnumerator LoadingTextAnim() {
		int counter = 0;
		while (true) {
			string dots = string.Empty;
			if (counter == 0) dots = string.Empty;
			if (counter == 1) dots = ".";
			if (counter == 2) dots = "..";
			if (counter == 3) dots = "...";
			
			counter++;
			if (counter > 3) counter = 0;
			
			loadingTextLabel.text = Language.Get ("LoadingScene_Loading") + " " + dots;
			yield return new WaitForSeconds (0.33f);
		}
	}
}
