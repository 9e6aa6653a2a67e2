using UnityEngine;
using RestAPI.Module;
using SceneLoader;

/// <summary>
/// Drives the title scene to the map: after a Facebook or guest login it loads the user's data from
/// the server, applies it, reads the server time, restores bought products and loads the Map scene.
/// </summary>
public class TitleSceneController : MonoBehaviour
{
	public static TitleSceneController instance;

	public NGUI_Button guestLoginButton;

	private string _fbID = string.Empty;
	private string _fbName = string.Empty;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// The guest path is InitUserInfo with no Facebook id: the device id is the account.
		if (guestLoginButton != null)
		{
			guestLoginButton.buttonClickedDelegate = GuestLogin;
		}
	}

	void OnDestroy()
	{
		instance = null;
	}

	public void GuestLogin()
	{
		FBmanager.instance.ShowLoginButtons(false);
		InitPlayer(string.Empty, string.Empty);
	}

	public void InitPlayer(string fbID, string fbName)
	{
		_fbID = fbID;
		_fbName = fbName;
		RestAPIController.instance.InitUserInfo(fbID, fbName, OnUserDataLoaded, OnConnectionFailed);
	}

	private void OnUserDataLoaded(string userData)
	{
		RestAPIController.SaveUserData(userData);
		// The hero table may have been read before the server's copy arrived.
		HeroData.instance.Load();
		Tutorial.TutorialModuleManager.instance.Init(string.IsNullOrEmpty(userData) ? string.Empty : RestAPIController.instance.GetTutorialString(userData));

		RestAPIController.instance.RetrievingServerTime(delegate(string serverTime)
		{
			PrimeIAPManager.RestoreProduct(LoadMapScene, delegate(string error)
			{
				LoadMapScene();
			});
		}, OnConnectionFailed);
	}

	private void LoadMapScene()
	{
		DataCenterConnectionPopup.Hide();
		AsyncSceneLoader.instance.LoadLevel(Scene.Map, true);
	}

	private void OnConnectionFailed(string error)
	{
		Debug.LogError(error);
		DataCenterConnectionPopup.Show(DataCenterConnectionPopup.PopUpText.Failed, true, delegate()
		{
			DataCenterConnectionPopup.Show(DataCenterConnectionPopup.PopUpText.Connecting, false);
			InitPlayer(_fbID, _fbName);
		});
	}
}
