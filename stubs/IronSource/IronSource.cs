// Stand-in for the IronSource ads SDK (IronSource.Agent and IronSourceEvents). No ad network is
// reachable here: init, load and show only record and log what was asked (Calls and the counter
// below, for the host to read), and an ad is available only when the environment variable
// IRONSOURCE_ADS_AVAILABLE is "1" or "true" (read at each call; off by default). A shown rewarded
// video stays open until the host says it was watched to its end (WatchRewardedVideoToTheEnd),
// which raises IronSourceEvents.onRewardedVideoAdRewardedEvent; one closed early reports nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IronSource
{
    /// <summary>Name of the environment variable that makes ads available ("1" or "true").</summary>
    public const string AdsAvailableVariable = "IRONSOURCE_ADS_AVAILABLE";

    private static readonly IronSource s_Agent = new IronSource();

    public static IronSource Agent
    {
        get { return s_Agent; }
    }

    /// <summary>Every call made, in order: "init:KEY", "loadInterstitial", "showInterstitial", "showRewardedVideo".</summary>
    public static readonly List<string> Calls = new List<string>();
    public static int ShowRewardedVideoCount;

    public static bool AdsAvailable
    {
        get
        {
            string value = Environment.GetEnvironmentVariable(AdsAvailableVariable);
            return value != null && (value.Trim() == "1" || value.Trim().Equals("true", StringComparison.OrdinalIgnoreCase));
        }
    }

    public void init(string appKey)
    {
        Record("init:" + appKey);
    }

    public void loadInterstitial()
    {
        Record("loadInterstitial");
    }

    public bool isInterstitialReady()
    {
        return AdsAvailable;
    }

    public void showInterstitial()
    {
        Record("showInterstitial");
    }

    public bool isRewardedVideoAvailable()
    {
        return AdsAvailable;
    }

    public void showRewardedVideo()
    {
        ShowRewardedVideoCount++;
        s_RewardedVideoOpen = true;
        Record("showRewardedVideo");
    }

    private static bool s_RewardedVideoOpen;

    /// <summary>The host's entry: the player watches the open rewarded video to its end.</summary>
    public static void WatchRewardedVideoToTheEnd()
    {
        if (!s_RewardedVideoOpen) return;
        s_RewardedVideoOpen = false;
        IronSourceEvents.RewardedVideoAdRewarded(new IronSourcePlacement());
    }

    private static void Record(string call)
    {
        Calls.Add(call);
        Debug.Log("IronSource: " + call);
    }
}

public static class IronSourceEvents
{
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;

    internal static void RewardedVideoAdRewarded(IronSourcePlacement placement)
    {
        Action<IronSourcePlacement> handler = onRewardedVideoAdRewardedEvent;
        if (handler != null) handler(placement);
    }
}

/// <summary>The placement a reward was earned in; the game reads nothing of it.</summary>
public class IronSourcePlacement
{
}
