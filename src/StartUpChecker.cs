/*
 * Checks at startup that a remote version file can be fetched and that its version does not exceed
 * the built-in versionNumber, and drives the no-internet popup from the result. Start configures
 * RestAPIController with the test or production header set. CheckInternetSilent and
 * ReCheckInternet both start GetRemoteString, then poll internetResponse for up to five seconds.
 * On success the caller's action runs; otherwise the popup shows a retry or an update prompt.
 * GetRemoteString also reads a bundled Flurry key file and starts FlurryController with the
 * Android test or production key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

using RestAPI.Module;

using System;
using Flurry;

public class StartUpChecker : MonoBehaviour
{
    public static StartUpChecker instance;
    
    /// <summary>
    /// GetRemoteString expects the response to be a JSON object whose PARAM_VERSION_KEY entry
    /// parses as an integer.
    /// </summary>
    private const string PARAM_IP_CHECK_ADDRESS = "https://updates.example/game/version_android.txt";
    private const string PARAM_VERSION_KEY = "version";

    private const string PARAM_FLURRY_ANDROID_TEST_KEY = "flurry_android_test";
    private const string PARAM_FLURRY_ANDROID_PRODCTION_KEY = "flurry_android_production";
    private const string PARAM_FLURRY_IOS_TEST_KEY = "flurry_ios_test";
    private const string PARAM_FLURRY_IOS_PRODCTION_KEY = "flurry_ios_production";

    
    // For production
    private const string HEADER_VALUE_APPLICATION_ID = "YOUR_APPLICATION_ID";
    private const string HEADER_VALUE_REST_API_KEY = "YOUR_REST_API_KEY";
    private const string HEADER_VALUE_MASTER_KEY = "YOUR_MASTER_KEY";

    // For test & development
    private const string HEADER_VALUE_APPLICATION_ID_TEST = "YOUR_TEST_APPLICATION_ID";
    private const string HEADER_VALUE_REST_API_KEY_TEST = "YOUR_TEST_REST_API_KEY";
    private const string HEADER_VALUE_MASTER_TEST = "YOUR_TEST_MASTER_KEY";

    /// <summary>
    /// Stored by CheckInternetSilent when its check ends negative, and invoked by ReCheckInternet
    /// once a retry succeeds. A retry therefore relies on an earlier negative CheckInternetSilent
    /// having set it.
    /// </summary>
    public System.Action methodToCallWhenGetInternet;
    public InternetResponse internetResponse;
    /// <summary>
    /// Compared with the remote version in ContinueToGame: a remote value up to this number counts
    /// as positive, and a higher one as wrongVersion.
    /// </summary>
    public int versionNumber = 3;
    public TextAsset flurryData;
    public Transform noInternetPopup;
    public Transform checkInternetLoader;
    public Transform checkInternetButton;

    public UILabel parseTestLabel;
    public UILabel flurryTestLabel;
    public UILabel checkInternetLabel;
    public UILabel retryLabel;
    public UILabel objectIdLabel;

    [HideInInspector] 
    public bool haveInternet;

    /// <summary>
    /// These flags choose the Flurry key and the RestAPI header set; isTestParse also shows the
    /// test labels and the object id.
    /// </summary>
    public bool isTestFlurry = true;
    public bool isTestParse = true;

    /// <summary>
    /// checking is set before each fetch; GetRemoteString replaces it with negative, or through
    /// ContinueToGame with positive or wrongVersion.
    /// </summary>
    public enum InternetResponse 
    {
        negative,
        positive,
        checking, 
        wrongVersion
    }    

	void Awake()
    {
        instance = this;
    }
	
    void Start()
    {
        parseTestLabel.enabled = isTestParse;
        flurryTestLabel.enabled = isTestFlurry;
        objectIdLabel.enabled = isTestParse;

        if (isTestParse)
        {
            objectIdLabel.text = RestAPIController.instance.GetObjectID();
            RestAPIController.instance.InitModule(HEADER_VALUE_APPLICATION_ID_TEST, HEADER_VALUE_REST_API_KEY_TEST, HEADER_VALUE_MASTER_TEST);
        }
        else
        {
            RestAPIController.instance.InitModule(HEADER_VALUE_APPLICATION_ID, HEADER_VALUE_REST_API_KEY, HEADER_VALUE_MASTER_KEY);
        }
    }

    public IEnumerator CheckInternetSilent(System.Action method)
    {
        internetResponse = InternetResponse.checking;
        float startTime = Time.time;
        // Started by name so that StopCoroutine with the same name can end it, because the string
        // form of StopCoroutine only stops coroutines that were started with a string.
        StartCoroutine("GetRemoteString");
        // Polls every 0.1 seconds and gives up after 5 seconds. A fetch still running at that
        // point is stopped, internetResponse stays checking, and the final branch treats that as
        // no internet.
        while (Time.time < startTime + 5f && internetResponse == InternetResponse.checking)
        {
            yield return new WaitForSeconds(0.1f);
        }
        StopCoroutine("GetRemoteString");

        if (internetResponse == InternetResponse.positive)
        {
            haveInternet = true;
            method();
        }
        else if (internetResponse == InternetResponse.wrongVersion) 
        {
            checkInternetLoader.gameObject.SetActive(false);
            checkInternetButton.gameObject.SetActive(true);
            retryLabel.text = Language.Get("CHECK_VERSION_BUTTON");
            ShowNoInternetPopUp(true);
            haveInternet = false;
        }
        else
        {
            
            // Wraps the caller's action so that ReCheckInternet can run it after a later
            // successful retry.
            methodToCallWhenGetInternet = new System.Action ( method );
            ShowNoInternetPopUp ( false );
            haveInternet = false;
        }
    }

    public IEnumerator ReCheckInternet()
    {
        checkInternetLoader.gameObject.SetActive(true);
        checkInternetButton.gameObject.SetActive(false);
        checkInternetLabel.text = Language.Get( "NoInternetChecking" );
        // Waits half a second with the checking text shown before starting a new request.
        yield return new WaitForSeconds(0.5f);

        internetResponse = InternetResponse.checking;
        float startTime = Time.time;
        StartCoroutine("GetRemoteString");
        while (Time.time < startTime + 5f && internetResponse == InternetResponse.checking)
        {
            yield return new WaitForSeconds(0.1f);
        }
        StopCoroutine("GetRemoteString");

        if (internetResponse == InternetResponse.positive)
        {
            CloseInternetPopUp();
            haveInternet = true;
            methodToCallWhenGetInternet();
        }
        else if (internetResponse == InternetResponse.wrongVersion)
        {
            checkInternetLoader.gameObject.SetActive ( false );
            checkInternetButton.gameObject.SetActive ( true );
            checkInternetLabel.text = Language.Get ( "CHECK_VERSION_DESCRIPTION" );
            retryLabel.text = Language.Get ( "CHECK_VERSION_BUTTON" );
        }
        else
        {            
            checkInternetLoader.gameObject.SetActive ( false );
            checkInternetButton.gameObject.SetActive ( true );
            checkInternetLabel.text = Language.Get ( "NoInternetAvailable" );
        }

    }

    /// <summary>
    /// Applies a response to the popup the same way the end of ReCheckInternet does.
    /// </summary>
    private void ExecuteInternetResponse ( InternetResponse response )
    {
        if ( response == InternetResponse.positive )
        {
            CloseInternetPopUp ();
            haveInternet = true;
            methodToCallWhenGetInternet ();
        }
        else if ( internetResponse == InternetResponse.wrongVersion )
        {
            checkInternetLoader.gameObject.SetActive ( false );
            checkInternetButton.gameObject.SetActive ( true );
            checkInternetLabel.text = Language.Get ( "CHECK_VERSION_DESCRIPTION" );
            retryLabel.text = Language.Get ( "CHECK_VERSION_BUTTON" );
        }
        else
        {
            checkInternetLoader.gameObject.SetActive ( false );
            checkInternetButton.gameObject.SetActive ( true );
            checkInternetLabel.text = Language.Get ( "NoInternetAvailable" );
        }
    }

    private void ShowNoInternetPopUp(bool isWrongVersion)
    {
        checkInternetLoader.gameObject.SetActive(false);
        checkInternetButton.gameObject.SetActive(true);
        checkInternetLabel.text = isWrongVersion ? Language.Get("CHECK_VERSION_DESCRIPTION") : Language.Get("NoInternetAvailable");
        noInternetPopup.gameObject.SetActive(true);        
    }

    private void CloseInternetPopUp()
    {
        noInternetPopup.gameObject.SetActive(false);
    }

    private IEnumerator GetRemoteString()
    {
        // Yielding the WWW object resumes this coroutine once the download completes or fails.
        WWW w = new WWW(PARAM_IP_CHECK_ADDRESS);
        yield return w;
        if (!string.IsNullOrEmpty(w.error))
        {
            internetResponse = InternetResponse.negative;
        }
        else
        {
            var versionData = Json.Deserialize(w.text) as Dictionary<string, object>;
            // A body that does not parse as a JSON object counts as no internet, and the button
            // stays a plain retry.
            if (versionData == null)
            {
                GuiButton guiButton = checkInternetButton.GetComponent<GuiButton>();
                guiButton.buttonType = GuiButton.ButtonType.NoInternetRetry;
                internetResponse = InternetResponse.negative;
            }
            // The Flurry step runs on every successful download, even when versionData is null. It
            // requires all four keys to be present, although only the Android keys are used here.
            var flurryDictionary = Json.Deserialize(flurryData.text) as Dictionary<string, object>;
            if ( flurryDictionary.ContainsKey( PARAM_FLURRY_ANDROID_TEST_KEY ) &&
                 flurryDictionary.ContainsKey ( PARAM_FLURRY_ANDROID_PRODCTION_KEY ) &&
                 flurryDictionary.ContainsKey ( PARAM_FLURRY_IOS_TEST_KEY ) &&
                 flurryDictionary.ContainsKey ( PARAM_FLURRY_IOS_PRODCTION_KEY ) )
            {                
                FlurryController.instance.Init ( isTestFlurry ? flurryDictionary[PARAM_FLURRY_ANDROID_TEST_KEY].ToString () : flurryDictionary[PARAM_FLURRY_ANDROID_PRODCTION_KEY].ToString() );
            }
            if (versionData != null)
                ContinueToGame(versionData);
        }
    }

    private void ContinueToGame(Dictionary<string, object> _versionData)
    {
        // ToString followed by int.Parse accepts whatever numeric object the JSON parser produced.
        // For example, a remote 3 with versionNumber 3 is positive, and a remote 4 is
        // wrongVersion.
        int checkOnlineVersion = int.Parse(_versionData[PARAM_VERSION_KEY].ToString());
        if (checkOnlineVersion <= versionNumber)
        {
            GuiButton guiButton = checkInternetButton.GetComponent<GuiButton>();
            guiButton.buttonType = GuiButton.ButtonType.NoInternetRetry;
            internetResponse = InternetResponse.positive;
        }

        else
        {
            GuiButton guiButton = checkInternetButton.GetComponent<GuiButton>();
            // The same button now proceeds to an update instead of retrying.
            guiButton.buttonType = GuiButton.ButtonType.ProceedUpdate;
            internetResponse = InternetResponse.wrongVersion;
        }
    }
}
