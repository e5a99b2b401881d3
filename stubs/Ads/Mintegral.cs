// Stand-in for the third ad network's API (Mintegral, MintegralManager): requests fill a frame later; a show ends as watched.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MTGInterstitialVideoInfo
{
    public string adUnitId;
}

public static class MintegralManager
{
    public class MTGRewardData
    {
        public bool converted;
    }

    // Plain delegate fields so that Mintegral can raise them.
    public static Action<MTGRewardData> onRewardedVideoClosedEvent;
    public static Action<string> onInterstitialVideoLoadedEvent;
    public static Action<string> onInterstitialVideoFailedEvent;
    public static Action<string> onInterstitialVideoShownFailedEvent;
    public static Action<string> onInterstitialVideoDismissedEvent;
}

public static class Mintegral
{
    // Set only by tests: every request fails (rewarded videos never get ready, interstitials fire the failed event).
    public static bool FailLoadsForTests;
    static readonly HashSet<string> s_Ready = new HashSet<string>();

    internal static void Forget()
    {
        FailLoadsForTests = false;
        s_Ready.Clear();
        MintegralManager.onRewardedVideoClosedEvent = null;
        MintegralManager.onInterstitialVideoLoadedEvent = null;
        MintegralManager.onInterstitialVideoFailedEvent = null;
        MintegralManager.onInterstitialVideoShownFailedEvent = null;
        MintegralManager.onInterstitialVideoDismissedEvent = null;
    }

    /// <summary>
    /// Empty in this stub; the Mintegral SDK initializes with this app id and key.
    /// </summary>
    public static void initMTGSDK(string appId, string appKey)
    {
    }

    public static void loadRewardedVideoPluginsForAdUnits(string[] adUnitIds)
    {
    }

    public static void requestRewardedVideo(string adUnitId)
    {
        StandInPlayer.Later(() =>
        {
            if (!FailLoadsForTests)
                s_Ready.Add(adUnitId);
        });
    }

    public static bool isVideoReadyToPlay(string adUnitId)
    {
        return s_Ready.Contains(adUnitId);
    }

    /// <summary>
    /// rewardId and userId are ignored in this stub, and the closed event it raises always reports
    /// converted, whether or not the SDK would.
    /// </summary>
    public static void showRewardedVideo(string adUnitId, string rewardId, string userId)
    {
        if (!s_Ready.Remove(adUnitId))
            return;
        StandInPlayer.Print("[ad] mintegral rewarded shown");
        StandInPlayer.Later(() => MintegralManager.onRewardedVideoClosedEvent?.Invoke(new MintegralManager.MTGRewardData { converted = true }));
    }

    public static void loadInterstitialVideoPluginsForAdUnits(MTGInterstitialVideoInfo[] infos)
    {
    }

    public static void requestInterstitialVideoAd(string adUnitId)
    {
        StandInPlayer.Later(() =>
        {
            if (FailLoadsForTests)
            {
                MintegralManager.onInterstitialVideoFailedEvent?.Invoke("no fill");
                return;
            }
            s_Ready.Add(adUnitId);
            MintegralManager.onInterstitialVideoLoadedEvent?.Invoke(adUnitId);
        });
    }

    public static void showInterstitialVideoAd(string adUnitId)
    {
        if (!s_Ready.Remove(adUnitId))
        {
            StandInPlayer.Later(() => MintegralManager.onInterstitialVideoShownFailedEvent?.Invoke(adUnitId));
            return;
        }
        StandInPlayer.Print("[ad] mintegral interstitial shown");
        StandInPlayer.Later(() => MintegralManager.onInterstitialVideoDismissedEvent?.Invoke(adUnitId));
    }
}
