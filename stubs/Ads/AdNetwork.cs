// Stand-in for the mobile ad network SDK (namespace Ads): every request is served at once; banners and
// interstitials are logged as shown, and a rewarded video reports it was watched.
using System;
using UnityEngine;

namespace Ads
{
    public static class AdNetwork
    {
        public static void Initialize(string appId)
        {
            Debug.Log("[Ads] initialized app " + appId);
        }

        public static void ShowBanner(string adUnitId)
        {
            Debug.Log("[Ads] banner shown: " + adUnitId);
        }

        public static void ShowInterstitial(string adUnitId)
        {
            Debug.Log("[Ads] interstitial shown: " + adUnitId);
        }

        public static void ShowRewardedVideo(string adUnitId, Action<bool> onFinished)
        {
            Debug.Log("[Ads] rewarded video watched: " + adUnitId);
            onFinished(true);
        }
    }
}
