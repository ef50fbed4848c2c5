// Stand-in for the ConsoliAds ad service (not rebuilt): no rewarded ad until LoadRewarded(slot) loads one
// (at once); ShowRewardedVideo uses it up and raises onVideoAdShownEvent, then onRewardedVideoAdCompletedEvent,
// on the next frame; interstitials are ready in every slot and ShowInterstitial prints its slot; after
// hideAllAds() nothing is available.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AD_TYPE { Startup }

public class ConsoliAds
{
    static ConsoliAds instance;
    public static ConsoliAds Instance => instance ?? (instance = new ConsoliAds());
    public static event Action onRewardedVideoAdCompletedEvent;
    public static event Action onVideoAdShownEvent;

    readonly HashSet<int> rewardedLoaded = new HashSet<int>();
    bool hidden;
    /// <summary>Every ad shown, as "interstitial SLOT" or "rewarded SLOT".</summary>
    public readonly List<string> shown = new List<string>();

    public bool IsRewardedVideoAvailable(int slot) => !hidden && rewardedLoaded.Contains(slot);
    public void LoadRewarded(int slot) { if (!hidden) rewardedLoaded.Add(slot); }
    public void ShowRewardedVideo(int slot)
    {
        if (!IsRewardedVideoAvailable(slot)) return;
        rewardedLoaded.Remove(slot);
        shown.Add("rewarded " + slot);
        Debug.Log("Ad: rewarded video " + slot);
        Host.NextFrame(() => { onVideoAdShownEvent?.Invoke(); onRewardedVideoAdCompletedEvent?.Invoke(); });
    }

    public bool IsInterstitialAvailable(int slot) => !hidden;
    public bool IsInterstitialAvailable(AD_TYPE type) => !hidden;
    public void ShowInterstitial(int slot)
    {
        if (hidden) return;
        shown.Add("interstitial " + slot);
        Debug.Log("Ad: interstitial " + slot);
    }
    public void ShowInterstitial(AD_TYPE type) => ShowInterstitial((int)type);

    public void hideAllAds()
    {
        hidden = true;
        rewardedLoaded.Clear();
        Debug.Log("Ad: all ads hidden");
    }

    internal static void Reset() { instance = null; onRewardedVideoAdCompletedEvent = null; onVideoAdShownEvent = null; }
}
