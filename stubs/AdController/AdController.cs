// Stand-in for the Android side of the ad network that AppUtils reaches through JNI (its
// AdController class). It keeps which placement ids are loaded: loadVideo, loadInterstitial and
// loadBanner load one, showVideo and showInterstitial use it up, and isVideoLoaded,
// isInterstitialLoaded and isBannerLoaded answer from that. Each show and hide is logged with its
// id. The network's answers (AppUtils.OnRewarded, OnRewardedVideoAdClosed, OnAdLoaded, OnError)
// are not made here: they come from the host's input or a test, as the player watches or closes
// the ad.
using System.Collections.Generic;
using UnityEngine;

public static class AdController
{
    static readonly HashSet<string> loaded = new HashSet<string>();

    /// <summary>Answers the Java calls to the ad class from now on, with nothing loaded.</summary>
    public static void Install()
    {
        loaded.Clear();
        AndroidJavaObject.StandIn = (className, method, args) => className.EndsWith(".AdController") ? Answer(method, (string)args[0]) : null;
    }

    static object Answer(string method, string placementId)
    {
        switch (method)
        {
            case "loadVideo": case "loadInterstitial": case "loadBanner":
                loaded.Add(placementId);
                return null;
            case "isVideoLoaded": case "isInterstitialLoaded": case "isBannerLoaded":
                return loaded.Contains(placementId);
            case "showVideo": case "showInterstitial":
                loaded.Remove(placementId);
                break;
        }
        Host.Write("AdController." + method + " " + placementId);
        return null;
    }
}
