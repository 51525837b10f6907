/*
 * Picks between two ad providers at runtime. When ads are allowed, Awake adds both provider
 * components and wires their load and failure callbacks back here. Those callbacks record in
 * isRevMob which provider last produced a banner, and the static methods send show and hide
 * requests through the stored instance to that provider. A failed banner or interstitial from the
 * first provider falls back to the second one.
 */
using UnityEngine;

public class AdController : MonoBehaviour {
    public GoogleAds googleAds;
    public RevMobAds revMobAds;

    private static AdController instance;

    /// <summary>
    /// Set to true when the second provider loads a banner, and set back to false when the first
    /// provider loads or the second fails, so banner calls return to the first provider.
    /// </summary>
    private bool isRevMob;

    private void Awake() {
        instance = this;
        DontDestroyOnLoad(gameObject);

        if (ShouldShowAds()) {
            googleAds = gameObject.AddComponent<GoogleAds>();
            googleAds.onBannerLoaded = OnGoogleAdsBannerLoaded;
            googleAds.onBannerFailed = OnGoogleAdsBannerFailed;
            googleAds.onInterstitialFailed = OnGoogleAdsInterstitialFailed;

            revMobAds = gameObject.AddComponent<RevMobAds>();
            revMobAds.onBannerLoaded = OnRevMobAdsBannerLoaded;
            revMobAds.onBannerFailed = OnRevMobAdsBannerFailed;
        }
    }

    public static void ShowInterstitial() {
        if (ShouldShowAds() && instance) {
            instance.googleAds.ShowInterstitial();
        }
    }

    public static bool ShouldShowAds() {
        // A missing key reads as 0, so ads show by default until OnBuyNoAds stores 1.
        return PlayerPrefs.GetInt("SHOW_ADS") == 0;
    }

    public static void OnBuyNoAds() {
        // Runs before the flag is set because HideBanner does nothing once ShouldShowAds returns
        // false.
        HideBanner();
        PlayerPrefs.SetInt("SHOW_ADS", 1);
    }

    public static void ShowBanner() {
        if (ShouldShowAds()) {
            Debug.Log("Debug: ShowBanner");
            if (instance.isRevMob) {
                instance.revMobAds.ShowBanner();
                Debug.Log("Debug: ShowBanner revMobAds");
            } else {
                instance.googleAds.ShowBanner();
                Debug.Log("Debug: ShowBanner googleAds");
            }
        }
    }

    public static void HideBanner() {
        if (ShouldShowAds()) {
            Debug.Log("Debug: HideBanner");
            if (instance.isRevMob) {
                Debug.Log("Debug: HideBanner revMobAds");
                instance.revMobAds.HideBanner();
            } else {
                Debug.Log("Debug: HideBanner googleAds");
                instance.googleAds.HideBanner();
            }
            Debug.Log("Debug: No Banner on Screen");
        }
    }

    public void OnGoogleAdsBannerLoaded() {
        Debug.Log("Debug: OnGoogleAdsBannerLoaded");
        this.isRevMob = false;
    }

    public void OnGoogleAdsBannerFailed() {
        Debug.Log("Debug: OnGoogleAdsBannerFailed");
        revMobAds.ShowBanner();
    }

    public void OnGoogleAdsInterstitialFailed() {
        Debug.Log("Debug: OnGoogleAdsInterstitialFailed");
        revMobAds.ShowInterstitial();
    }

    public void OnRevMobAdsBannerLoaded() {
        Debug.Log("Debug: OnRevMobAdsBannerLoaded");
        this.isRevMob = true;
    }

    public void OnRevMobAdsBannerFailed() {
        Debug.Log("Debug: OnRevMobAdsBannerFailed");
        this.isRevMob = false;
    }
}
