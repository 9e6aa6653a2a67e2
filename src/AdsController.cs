/*
 * Shows full-screen interstitial ads from two networks, preferring AdMob and falling back to
 * Chartboost. Init subscribes the Chartboost handlers, asks Chartboost to cache an ad and starts
 * loading the first AdMob ad, so it must run before ShowAds, which reads the AdMob field. ShowAds
 * shows a loaded AdMob ad and at once loads a replacement into the same field. Otherwise
 * ShowChartboostAds stores the caller's callbacks, blocks buttons and shows a holder panel, which
 * the Chartboost close and click handlers undo before calling back. A failed Chartboost cache is
 * retried a bounded number of times.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class AdsController : GarnoviaMonoBehaviour
{
    public bool DontDetroyOnLoad = true;
    /// <summary>
    /// Cleared while a Chartboost interstitial is on screen, and set again by the close or click
    /// handler only when a callback of that kind was stored.
    /// </summary>
    public bool canClickButtons = true;

    const int PARAM_ADS_RETRY_LIMIT = 3;
    const string TOOLTIP_SECRET_KEY_IOS = "Secret key that needed for initialize for iOS";
    const string TOOLTIP_SECRET_KEY_ANDROID = "Secret key that needed for initialize for Android";

    const string LOG_INFO_INITIALIZE = "Info(AdsController.cs): Initialize plugin for \"{0}\" with {1}";
    const string LOG_WARNING_UNABLE_EDITOR_MODE = "Warning(AdsController.cs): Unable to perform method \"{0}\" in Editor mode";
    const string LOG_ERROR_UNABLE_TO_INIT = "ERROR(AdsController.cs): Unable to init data for";
    const string LOG_ERROR_PLATFORM_NOT_SUPPORT = "ERROR(AdsController.cs): Platfrom not support";
    const string LOG_ERROR_NO_ADS = "ERROR(AdsController.cs): No Ads to be shown";
    const string LOG_ERROR_NO_MORE_APPS = "ERROR(AdsController.cs): No more apps to be shown";

    AdsPlatform advertisementPlatform;
    /// <summary>
    /// Set in Awake, so this refers to the most recently awakened controller.
    /// </summary>
    public static AdsController instance;
    private InterstitialAd adMobInterstitial;
    /// <summary>
    /// Counts Chartboost cache retries since the last successful cache; DidCacheInterstitial resets
    /// it to zero.
    /// </summary>
    private int cacheRetryCount;

    /// <summary>
    /// Stored by ShowChartboostAds and invoked by the matching Chartboost handler; each stays set
    /// until the next successful ShowChartboostAds replaces it.
    /// </summary>
    private Action<ChartboostSDK.CBLocation> onCloseAdsCallback;
    private Action<ChartboostSDK.CBLocation> onClickedAdsCallback;
    /// <summary>
    /// Set by ShowAds just before an AdMob ad is shown, and invoked by CloseAdMobInterstitial.
    /// </summary>
    private Action onAdMobClosed;

    private const string ADMOB_UNIT_ID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        if (DontDetroyOnLoad)
        {
            DontDestroyOnLoad(this);
        }
    }

    #region GUI
    private void DidCacheInterstitial(ChartboostSDK.CBLocation location)
    {
        Log("Interstitial loaded!");
        cacheRetryCount = 0;
    }

    private void DidFailToLoadInterstitial(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
    {
        LogError("Fail to load interstitial: " + error);
        // The comparison uses the count before the increment, so retries happen while it was 0 to
        // 3. That gives four retries, after which further failures only log until a successful
        // cache resets the count.
        if (cacheRetryCount++ <= PARAM_ADS_RETRY_LIMIT)
        {
            // retry cache
            Log("Retrying cacge interstitial count: " + cacheRetryCount);
            ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
        }
    }

    private void DidCloseInterstitial(ChartboostSDK.CBLocation location)
    {
        // The button flag and the holder panel are restored only when ShowChartboostAds has stored
        // a close callback.
        if (onCloseAdsCallback != null)
        {
            canClickButtons = true;

            onCloseAdsCallback(location);
            if (GUIPrefabHolder.action != null)
            {
                // Hides the holder and its parent, which ShowChartboostAds activated while the ad
                // is shown.
                GUIPrefabHolder.action.chartboostHolder.parent.gameObject.SetActive(false);
                GUIPrefabHolder.action.chartboostHolder.gameObject.SetActive(false);
            }
        }
    }

    private void DidClickInterstitial(ChartboostSDK.CBLocation location)
    {
        if (onClickedAdsCallback != null)
        {
            canClickButtons = true;

            onClickedAdsCallback(location);
            if (GUIPrefabHolder.action != null)
            {
                GUIPrefabHolder.action.chartboostHolder.parent.gameObject.SetActive(false);
                GUIPrefabHolder.action.chartboostHolder.gameObject.SetActive(false);
            }
        }
    }

    public void CloseAdMobInterstitial(object sender, EventArgs args)
    {
        if (onAdMobClosed != null)
        {
            // The closed ad object (the event sender) is destroyed here, not the field, which
            // ShowAds has already replaced with a freshly loaded one.
            InterstitialAd closedAd = sender as InterstitialAd;
            if (closedAd != null)
            {
                closedAd.Destroy();
            }
            onAdMobClosed();
        }
    }

    public void ClickAdMobInterstitial(object sender, EventArgs args)
    {
        if (onAdMobClosed != null)
        {
        }
    }

    public void HandleAdLoaded(object sender, EventArgs args)
    {
        
    }
    #endregion

    /// <summary>
    /// Init class AdsController
    /// </summary>
    public void Init()
    {
        ChartboostSDK.Chartboost.didCacheInterstitial += DidCacheInterstitial;
        ChartboostSDK.Chartboost.didFailToLoadInterstitial += DidFailToLoadInterstitial;
        ChartboostSDK.Chartboost.didCloseInterstitial += DidCloseInterstitial;
        ChartboostSDK.Chartboost.didClickInterstitial += DidClickInterstitial;
        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);

        // Same AdMob setup as CacheAdMobAd: a new interstitial for the fixed unit ID, a default
        // request, then the close, load and open handlers.
        adMobInterstitial = new InterstitialAd(ADMOB_UNIT_ID);
        AdRequest request = new AdRequest.Builder().Build();
                // Load the interstitial with the request.
                adMobInterstitial.LoadAd(request);
        adMobInterstitial.AdClosed += CloseAdMobInterstitial;
        adMobInterstitial.AdLoaded += HandleAdLoaded;
        adMobInterstitial.AdOpened += ClickAdMobInterstitial;
    }

    private void CacheAdMobAd()
    {
        // Replaces the field with a fresh ad on each call. The previous ad keeps its own handlers,
        // and CloseAdMobInterstitial destroys it through the event sender when it closes.
        adMobInterstitial = new InterstitialAd(ADMOB_UNIT_ID);
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        adMobInterstitial.LoadAd(request);
        adMobInterstitial.AdClosed += CloseAdMobInterstitial;
        adMobInterstitial.AdLoaded += HandleAdLoaded;
        adMobInterstitial.AdOpened += ClickAdMobInterstitial;
    }

    /// <summary>
    /// Shows the chartboost GU.
    /// </summary>
    /// <param name="_onClickedCallback">On clicked callback.</param>
    /// <param name="_onClosedCallback">On closed callback.</param>
    /// <param name="_callbackWhenNoCache">If set to <c>true</c> calls the callback even when no ads cache.</param>
    public bool ShowChartboostAds(Action<ChartboostSDK.CBLocation> _onClickedCallback, Action<ChartboostSDK.CBLocation> _onClosedCallback, bool _callbackWhenNoCache = true)
    {
        // Returns true only when Chartboost has a cached interstitial for the default location and
        // shows it; the callbacks are stored only in that case.
        if (ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default))
        {
            onCloseAdsCallback = _onClosedCallback;
            onClickedAdsCallback = _onClickedCallback;

            canClickButtons = false;

            ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);

            if (GUIPrefabHolder.action != null)
            {
                GUIPrefabHolder.action.chartboostHolder.parent.gameObject.SetActive(true);
                GUIPrefabHolder.action.chartboostHolder.gameObject.SetActive(true);
            }

            return true;
        }
        else
        {
            LogError(LOG_ERROR_NO_ADS);
            if (_callbackWhenNoCache)
            {
                // With no cached ad, the close callback is called at once with a null location, so
                // _onClosedCallback must then be non-null. A new cache request follows so that a
                // later call can find an ad.
                _onClosedCallback(null);
            }
            ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
            return false;
        }
    }

    /// <summary>
    /// Sets the show ads.
    /// </summary>
    /// <param name="_platform">Platform.</param>
    public void SetShowAds(AdsPlatform _platform)
    {
        advertisementPlatform = _platform;
    }

    public void ShowAds(Action<ChartboostSDK.CBLocation> _onClickedCallback, Action<ChartboostSDK.CBLocation> _onClosedCallback, Action adMobDelegate)
    {
        // Requires Init to have created adMobInterstitial. Chartboost is used only when no AdMob
        // ad has finished loading.
        if (adMobInterstitial.IsLoaded())
        {
            onAdMobClosed = adMobDelegate;
            adMobInterstitial.Show();

            // Starts loading the next AdMob ad right after showing, so the field no longer refers
            // to the ad on screen.
            CacheAdMobAd();
        }
        else
        {
            bool isChartboostShown = ShowChartboostAds(_onClickedCallback, _onClosedCallback, true);
            if (isChartboostShown)
            {
                ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
            }
        }
    }
}
