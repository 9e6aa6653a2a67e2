// Stand-in for the Chartboost ads plug-in (ChartboostSDK: Chartboost, CBLocation, CBImpressionError); see README.
// An interstitial caches at once; showing prints it, and it closes on the next frame (so the caller's own
// "ad on screen" set-up, done after showInterstitial returns, is undone by the close), raising didCloseInterstitial.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");

        private readonly string name;

        private CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public enum CBImpressionError
    {
        NoAdFound
    }

    public static class Chartboost
    {
        private static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

        public static event Action<CBLocation> didCacheInterstitial;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation> didCloseInterstitial;
#pragma warning disable 0067 // nobody clicks the printed ad
        public static event Action<CBLocation> didClickInterstitial;
#pragma warning restore 0067

        public static void cacheInterstitial(CBLocation location)
        {
            cached.Add(location);
            if (didCacheInterstitial != null) didCacheInterstitial(location);
        }

        public static bool hasInterstitial(CBLocation location)
        {
            return cached.Contains(location);
        }

        public static void showInterstitial(CBLocation location)
        {
            if (!cached.Remove(location))
            {
                if (didFailToLoadInterstitial != null) didFailToLoadInterstitial(location, CBImpressionError.NoAdFound);
                return;
            }
            Debug.Log("[Ads] Chartboost interstitial shown (" + location + ")");
            var closer = new GameObject("Chartboost interstitial").AddComponent<ChartboostCloser>();
            closer.location = location;
        }

        internal static void Close(CBLocation location)
        {
            Debug.Log("[Ads] Chartboost interstitial closed (" + location + ")");
            if (didCloseInterstitial != null) didCloseInterstitial(location);
        }
    }

    /// <summary>Closes the shown interstitial on the frame after it was shown.</summary>
    internal class ChartboostCloser : MonoBehaviour
    {
        internal CBLocation location;

        private void Update()
        {
            Chartboost.Close(location);
            Destroy(gameObject);
        }
    }
}
