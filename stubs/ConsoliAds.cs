// Stand-in for the ConsoliAds ad service, which is not here: it shows no ad, it prints what it would show
// and keeps the list. A rewarded video counts as watched to its end at once.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConsoliAds
{
    public static ConsoliAds Instance = new ConsoliAds();
    public static event Action onRewardedVideoAdCompletedEvent;
    public bool hideAds;
    public bool bannerHidden;
    public List<string> shown = new List<string>();

    public void HideBanner()
    {
        bannerHidden = true;
        Debug.Log("Ads: banner hidden");
    }

    public void ShowInterstitial(int sceneIndex)
    {
        if (!hideAds)
        {
            Show("interstitial " + sceneIndex);
        }
    }

    public void ShowRewardedVideo(int sceneIndex)
    {
        Show("rewarded video " + sceneIndex);
        onRewardedVideoAdCompletedEvent?.Invoke();
    }

    void Show(string ad)
    {
        shown.Add(ad);
        Debug.Log("Ads: shows " + ad);
    }
}
