/*
 * Checks the services that persist across scenes: boot through Splash and LoadScene, ads and their
 * fallback, purchases and balances, localization, message dialogs, the version label and music.
 * Most tests begin with Play.Scene("Splash"), which resets static fields and the engine through
 * Fresh.Start and then runs one frame so the managers wake. Purchases are completed with Play.Pay,
 * which calls InAppManager.Finished with the product's bundle id, the same path the store takes
 * once a product is paid. The assertions cover visible state such as texts, banners and buttons,
 * and global state such as Time.timeScale and the active scene.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ServicesTests
{
    [Fact]
    public void J1_BootOpensTheTruckStoreThroughTheLoadScene()
    {
        Fresh.Start();
        List<string> loads = new List<string>();
        System.Action<string> record = name => loads.Add(name);
        // Every loaded scene name is recorded. The handler is detached in finally so that a failed
        // assertion does not leave it attached for later tests.
        EngineHost.SceneLoaded += record;
        try
        {
            EngineHost.LoadScene("Splash");
            EngineHost.RunSeconds(1);
            Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
            Assert.True(GameObject.Find("AdController").GetComponent<GoogleAds>().bannerVisible);
            Image fader = GameObject.Find("ScreenFader").GetComponent<Image>();
            Assert.False(fader.enabled); // the splash shows uncovered
            EngineHost.RunSeconds(1.1f);
            Assert.True(fader.enabled && fader.color.a > 0); // and then fades out
            // About ten seconds in all let Splash reach TruckStore, and the recorded order shows
            // the store is reached only through LoadScene.
            EngineHost.RunSeconds(8);
        }
        finally { EngineHost.SceneLoaded -= record; }
        Assert.Equal(new[] { "Splash", "LoadScene", "TruckStore" }, loads);
        Assert.Equal("TruckStore", SceneManager.GetActiveScene().name);
        // The managers must survive the scene changes while SplashController does not, and the
        // store opens on the Accelo truck.
        foreach (string manager in new[] { "AdController", "InAppManager", "LocalizationManager", "ScreenFader" })
            Assert.NotNull(GameObject.Find(manager));
        Assert.Null(GameObject.Find("SplashController"));
        Assert.Equal("Accelo", Play.Find<Text>("TextTruckName").text);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void LoadScene_ShowsPercentAndWaitsForTheFadeBeforeActivating()
    {
        Play.Scene("Splash");
        PlayerPrefs.SetString("NEXT_SCENE_NAME", "TruckStore");
        EngineHost.LoadScene("LoadScene");
        List<string> percents = new List<string>();
        Text percent = Play.Find<Text>("TextPercent");
        // Frames are stepped one at a time, with a cap at frame 2000 so a load that never
        // activates ends the loop instead of hanging. The percent text is read only while `if
        // (percent)` finds the object not yet destroyed.
        while (SceneManager.GetActiveScene().name == "LoadScene" && Time.frameCount < 2000)
        {
            EngineHost.Frame();
            if (percent) percents.Add(percent.text);
        }
        Assert.Contains("90%", percents);
        Assert.True(percents.FindAll(p => p == "90%").Count > 10, "the scene waits for the fade out");
        Assert.Equal("TruckStore", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void J2_AdsFallBackToRevMobAndStopAfterRemoveAds()
    {
        Play.Scene("Splash");
        GameObject ads = GameObject.Find("AdController");
        GoogleAds google = ads.GetComponent<GoogleAds>();
        RevMobAds revMob = ads.GetComponent<RevMobAds>();
        AdController.ShowBanner();
        Assert.True(google.bannerVisible);
        // When Google's banner fails, RevMob shows it. After Google's interstitial fails, both
        // counters read 1, so the attempt on Google is counted and RevMob shows the fallback.
        google.onBannerFailed();
        Assert.True(revMob.bannerVisible);
        AdController.HideBanner();
        Assert.False(revMob.bannerVisible);
        AdController.ShowInterstitial();
        google.onInterstitialFailed();
        Assert.Equal(1, google.interstitialsShown);
        Assert.Equal(1, revMob.interstitialsShown);

        AdController.ShowBanner();
        // Buying no ads hides the fallback banner already showing, and later ShowBanner calls show
        // nothing.
        AdController.OnBuyNoAds();
        Assert.False(AdController.ShouldShowAds());
        Assert.False(revMob.bannerVisible);
        AdController.ShowBanner();
        Assert.False(revMob.bannerVisible);
    }

    [Fact]
    public void RemoveAds_PaidThroughTheStoreEndsAds()
    {
        Play.Scene("Splash");
        AdController.ShowBanner();
        // Paying removeads through the store path must end ads just as OnBuyNoAds does.
        Play.Pay("removeads");
        Assert.False(AdController.ShouldShowAds());
        AdController.ShowBanner();
        Assert.False(GameObject.Find("AdController").GetComponent<GoogleAds>().bannerVisible);
    }

    [Fact]
    public void J3_PurchasesStayUnpaidUntilTheStoreFinishes()
    {
        Play.Scene("Splash");
        Assert.Equal(10, UnityInAppController.storeController.products.all.Length);
        List<string> finished = new List<string>();
        InAppManager.Instance.onPurchaseFinished += id => finished.Add(id);

        // Starting a purchase grants nothing: both ownership and the onPurchaseFinished event wait
        // for Finished, which reports the bundle id once.
        InAppManager.StartPurchase("Atego");
        Assert.False(InAppManager.OwnProduct("atego"));
        Play.Pay("atego");
        Assert.True(InAppManager.OwnProduct("atego"));
        Assert.Equal(new[] { InAppManager.GetProductBundleId("atego") }, finished);

        string id = InAppManager.GetProductBundleId("axor");
        // The price is the store's localized price string for the product's bundle id and is never
        // empty here.
        Assert.Equal(UnityInAppController.storeController.products.WithID(id).metadata.localizedPriceString, InAppManager.GetProductPrice("axor"));
        Assert.NotEqual("", InAppManager.GetProductPrice("axor"));
        // Restoring does not grant axor, which was never paid.
        InAppManager.RestoreAllPurchases();
        Assert.False(InAppManager.OwnProduct("axor"));

        // 50 - 20 leaves 30, and debiting 100 from 30 stops at 0 instead of going negative.
        InAppManager.CreditBalance("COINS", 50);
        InAppManager.DebitBalance("COINS", 20);
        Assert.Equal(30, InAppManager.GetCurrencyBalance("COINS"));
        InAppManager.DebitBalance("COINS", 100);
        Assert.Equal(0, InAppManager.GetCurrencyBalance("COINS"));
    }

    [Fact]
    public void Ownership_FreeListAllinAndEveryProduct()
    {
        Play.Scene("Splash");
        // A product on the free list counts as owned without payment, and the lowercase query
        // still matches "Accelo".
        InAppManager.Instance.listOfFreeProducts = new[] { "Accelo" };
        Assert.True(InAppManager.OwnProduct("accelo"));
        Assert.False(InAppManager.OwnProduct("allin"));

        // Paying allin removes ads and makes every product in ProductList owned.
        Play.Pay("allin");
        Assert.False(AdController.ShouldShowAds() || GameObject.Find("AdController").GetComponent<GoogleAds>().bannerVisible);
        foreach (UnityInAppController.ProductList p in System.Enum.GetValues(typeof(UnityInAppController.ProductList)))
            Assert.True(InAppManager.OwnProduct(p.ToString()), p.ToString());

        // After a reset, buying every other product one by one also grants allin, which stays
        // unowned until the last of them is paid.
        Play.Scene("Splash");
        foreach (UnityInAppController.ProductList p in System.Enum.GetValues(typeof(UnityInAppController.ProductList)))
        {
            if (p == UnityInAppController.ProductList.allin) continue;
            Assert.False(InAppManager.OwnProduct("allin"));
            Play.Pay(p.ToString());
        }
        Assert.True(InAppManager.OwnProduct("allin"));
    }

    [Fact]
    public void J4_LocalizationByLanguageWithLineBreaksAndUnknownKeys()
    {
        // The UI culture is global to the thread, so it is saved and put back in finally for later
        // tests.
        CultureInfo before = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("en-US");
            Play.Scene("Splash");
            Assert.Equal("Price", LocalizationManager.GetText("PRICE"));
            // <br> markers become real line breaks, and an unknown key comes back wrapped in #.
            Assert.Contains("\n", LocalizationManager.GetText("JOB_RESUME"));
            Assert.DoesNotContain("<br>", LocalizationManager.GetText("JOB_RESUME"));
            Assert.Equal("#NOT_A_KEY#", LocalizationManager.GetText("NOT_A_KEY"));

            GameObject label = new GameObject("Label");
            Text text = label.AddComponent<Text>();
            EngineHost.Build(() => label.AddComponent<Localization>().key = "YES");
            Assert.Equal("Yes", text.text);

            // Changing the culture has no effect until LoadLocalization is called again.
            CultureInfo.CurrentUICulture = new CultureInfo("pt-BR");
            LocalizationManager.LoadLocalization();
            Assert.Equal("Preço", LocalizationManager.GetText("PRICE"));
        }
        finally { CultureInfo.CurrentUICulture = before; }
    }

    [Fact]
    public void J5_MessageDialogFormsShowTheirButtonsAndCallBack()
    {
        Play.Scene("Splash");
        // 1.2 is set first so that restoring the previous scale can be told apart from a reset to
        // 1.
        Time.timeScale = 1.2f;
        object got = null;
        bool no = false, closed = false;
        // The two-button form pauses time, hides Ok and Close, and hands the data "truck" to the
        // yes callback.
        MessageDialogCreator.ShowMessageDialog("T", "Buy?", "Yes", "No", data => got = data, () => no = true, "truck");
        MessageDialog dialog = Object.FindObjectOfType<MessageDialog>();
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Buy?", dialog.textMessage.text);
        Assert.Equal("No", dialog.textButtonConfirmationFalse.text);
        Assert.False(dialog.buttonOk.activeSelf || dialog.buttonClose.activeSelf);
        dialog.OnButtonConfirmationTrue();
        Assert.Equal("truck", got);
        Assert.Equal(1.2f, Time.timeScale);
        EngineHost.RunFrames(10);
        // Assert.False(dialog) relies on Unity's bool conversion, which is false once the dialog
        // has been destroyed.
        Assert.False(dialog);

        // The one-button form shows only Ok and passes its data, 7, to the callback.
        MessageDialogCreator.ShowMessageDialog("T", "Done", "Ok", data => got = data, 7);
        dialog = Object.FindObjectOfType<MessageDialog>();
        Assert.True(dialog.buttonOk.activeSelf);
        Assert.False(dialog.buttonConfirmationTrue.activeSelf || dialog.buttonConfirmationFalse.activeSelf || dialog.buttonClose.activeSelf);
        dialog.OnButtonOkClicked();
        Assert.Equal(7, got);
        EngineHost.RunFrames(10);

        // The close-only form runs just its close callback, and the earlier no callback is still
        // not called.
        MessageDialogCreator.ShowMessageDialog("T", "Bye", () => closed = true);
        dialog = Object.FindObjectOfType<MessageDialog>();
        Assert.True(dialog.buttonClose.activeSelf);
        Assert.False(dialog.buttonOk.activeSelf || dialog.buttonConfirmationTrue.activeSelf);
        dialog.OnButtonCloseClicked();
        Assert.True(closed);
        Assert.False(no);
        EngineHost.RunFrames(10);
        Assert.Empty(Object.FindObjectsOfType<MessageDialog>());

        // An ok callback that opens another dialog: time stays stopped until the last one closes.
        MessageDialogCreator.ShowMessageDialog("T", "Done", "Ok", data => MessageDialogCreator.ShowMessageDialog("T", "Again?", "Yes", "No", d => { }, null, null), null);
        Object.FindObjectOfType<MessageDialog>().OnButtonOkClicked();
        Assert.Equal(0, Time.timeScale);
        Object.FindObjectsOfType<MessageDialog>()[1].OnButtonConfirmationTrue();
        Assert.Equal(1.2f, Time.timeScale);
    }

    [Fact]
    public void J6_VersionShowsBundleVersionAndMusicPlaysOnce()
    {
        Play.Scene("Splash");
        EngineHost.RunFrames(1);
        Assert.Equal("v " + PlatformConfig.bundleCodeVersion, Play.Find<Text>("TextGameVersion").text);
        AudioSource audio = Play.Find<AudioSource>("GameMusicController");
        // The second call must not start playback again, so playCount stays 1.
        GameMusicController.PlayMusic();
        GameMusicController.PlayMusic();
        Assert.Equal(1, audio.playCount);
    }
}
