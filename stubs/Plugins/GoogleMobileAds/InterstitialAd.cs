// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api: InterstitialAd, AdRequest, AdRequest.Builder); see README.
// An ad loads at once, and Show prints it and closes it, raising AdLoaded, AdOpened and AdClosed.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool isLoaded;
        private bool isDestroyed;

        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<EventArgs> AdOpened;
        public event EventHandler<EventArgs> AdClosed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            if (isDestroyed) return;
            isLoaded = true;
            Raise(AdLoaded);
        }

        public bool IsLoaded()
        {
            return isLoaded && !isDestroyed;
        }

        /// <summary>
        /// AdOpened and AdClosed are both raised at once inside Show; the real plug-in displays a
        /// full-screen ad and raises AdClosed only after the user dismisses it.
        /// </summary>
        public void Show()
        {
            if (!IsLoaded()) return;
            isLoaded = false;
            Debug.Log("[Ads] interstitial shown (" + adUnitId + ")");
            Raise(AdOpened);
            Debug.Log("[Ads] interstitial closed");
            Raise(AdClosed);
        }

        public void Destroy()
        {
            isDestroyed = true;
        }

        private void Raise(EventHandler<EventArgs> handler)
        {
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }
}
