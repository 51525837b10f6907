// Stand-in for the ad services (Google ads and RevMob ads): banners show and hide locally with
// no network; interstitials are only logged and counted.
using System;
using UnityEngine;

public class AdNetworkStandIn : MonoBehaviour
{
    public Action onBannerLoaded;
    public Action onBannerFailed;

    public bool bannerVisible;
    public int interstitialsShown;

    public void ShowBanner()
    {
        bannerVisible = true;
        if (onBannerLoaded != null)
            onBannerLoaded();
    }

    public void HideBanner()
    {
        bannerVisible = false;
    }

    public void ShowInterstitial()
    {
        Debug.Log(GetType().Name + ": ShowInterstitial");
        interstitialsShown++;
    }
}

public class GoogleAds : AdNetworkStandIn
{
    public Action onInterstitialFailed;
}

public class RevMobAds : AdNetworkStandIn { }
