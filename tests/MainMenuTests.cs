/*
 * Exercises the main menu scene: opening each mode through the loading scene, buying the snow map
 * with coins, rewarded videos, volume sliders, links and the privacy panel, quitting and in-app
 * purchases. The tests read back the active scene name, saved PlayerPrefs, the ad manager's shown
 * list, the host's opened links and log, and the state of named objects.
 */
using System.IO;
using SIS;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : GameTest
{
    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void ModesOpenThroughTheLoadingScene()
    {
        Start("MainMenu");
        Run("click GameStart.PlayLevel");
        // Play itself shows interstitial 0 and plays the button sound.
        Assert.Equal(new[] { "interstitial 0" }, ConsoliAds.Instance.shown);
        Assert.Equal("ButtonSound", Get<AudioSource>("AudioPlayer").played[^1].clip);
        // Each menu button maps to a scene; Stunts opens the Platform scene, and the chosen name
        // is saved as SceneName.
        foreach (var (member, scene) in new[] { ("Jungle", "Jungle"), ("Farm", "Farm"), ("FreeMode", "FreeMode"), ("Stunts", "Platform"), ("Multiplayer", "Multiplayer") })
        {
            Run("click GameStart." + member, "wait 1");
            Assert.Equal(scene, Scene);
            Assert.Equal(scene, PlayerPrefs.GetString("SceneName"));
            Run("load MainMenu");
        }
        // Each mode passes through the Loading scene first, and the fifth entry is interstitial 4.
        Assert.Contains("Scene Loading loaded", Host.Log);
        Assert.Contains("interstitial 4", ConsoliAds.Instance.shown);
    }

    [Fact]
    public void SnowIsBoughtOnlyWithEnoughCoinsAndStaysBought()
    {
        string file = Path.GetTempFileName();
        try
        {
            Start("MainMenu", file);
            // Snow is not yet bought, so its button leaves the menu loaded and shows the purchase
            // button.
            Run("wait 0.1", "click GameStart.Snow", "wait 1");
            Assert.Equal("MainMenu", Scene);
            Assert.True(Active("btnSnowPurchase"));
            GlobalValue.TotalCoins = 9999;
            // 9999 coins is not enough: nothing is spent and Snow stays 0.
            Run("wait 0.1", "click GameStart.PurchaseSnowScene", "wait 0.1");
            Assert.Equal(9999, GlobalValue.TotalCoins);
            Assert.Equal(0, PlayerPrefs.GetInt("Snow"));
            Assert.True(Active("btnSnowPurchase"));

            GlobalValue.TotalCoins = 10200;
            Run("wait 0.1", "click GameStart.PurchaseSnowScene", "wait 0.1");
            // From 10200 the purchase leaves 200, so it costs 10000; the coin text updates and the
            // purchase button hides.
            Assert.Equal(200, GlobalValue.TotalCoins);
            Assert.Equal("200", Get<Text>("txtCoins").text);
            Assert.False(Active("btnSnowPurchase"));

            Host.Reset();
            // After the restart from the same file, Snow opens directly and the coin total is
            // kept.
            Start("MainMenu", file);
            Run("click GameStart.Snow", "wait 1");
            Assert.Equal("Snow", Scene);
            Assert.Equal(200, GlobalValue.TotalCoins);
        }
        finally { File.Delete(file); }
    }

    [Fact]
    public void VideoPaysOnceAndAPendingRewardWaitsForTheNextAd()
    {
        Start("MainMenu");
        // The rewarded video for zone 3 becomes available between 4.9 and 5.1 seconds after start.
        Run("wait 4.9");
        Assert.False(ConsoliAds.Instance.IsRewardedVideoAvailable(3));
        Run("wait 0.2");
        Assert.True(ConsoliAds.Instance.IsRewardedVideoAvailable(3));
        Run("click GameStart.WatchVideo1", "wait 0.1");
        Assert.Equal(new[] { "rewarded 3" }, ConsoliAds.Instance.shown);
        Assert.Equal(500, GlobalValue.TotalCoins);
        Assert.Equal("500", Get<Text>("txtCoins").text);

        // A second click with no video ready shows interstitial 2 and pays nothing; the reward
        // stays pending until the next rewarded video, which pays another 500.
        Run("click GameStart.WatchVideo1", "wait 0.1");
        Assert.Equal("interstitial 2", ConsoliAds.Instance.shown[^1]);
        Assert.Equal(500, GlobalValue.TotalCoins);
        Run("wait 5");
        ConsoliAds.Instance.ShowRewardedVideo(3);
        Run("wait 0.1");
        Assert.Equal(1000, GlobalValue.TotalCoins);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SlidersSetMusicAndSoundVolume()
    {
        Start("MainMenu");
        Run("set MusicSlider 0.5", "set SoundSlider 0.25", "click GameStart.PlaySound");
        var settings = (GameSettings)Resources.Load("GameSettings", typeof(GameSettings));
        Assert.Equal(0.5f, settings.MusicVolume);
        // The music source gets 0.4 rather than the slider's 0.5, so the value is scaled before it
        // reaches that source.
        Assert.Equal(0.4f, Get<AudioSource>("Music").volume, 4);
        // A sound slider of 0.25 scales the button sound's one-shot volume.
        Assert.Equal(("ButtonSound", 0.25f), Get<AudioSource>("AudioPlayer").played[^1]);
        Run("load MainMenu");
        // After a reload, the sliders show the saved volumes.
        Assert.Equal(0.5f, Get<Slider>("MusicSlider").value);
        Assert.Equal(0.25f, Get<Slider>("SoundSlider").value);
    }

    [Fact]
    public void LinksPolicyAndQuit()
    {
        Start("MainMenu");
        Run("wait 0.1", "click GameStart.Rate", "click GameStart.More", "click privacy.link");
        // Rate, More and the privacy link each open an address; the third one is also logged.
        Assert.Equal(3, Host.OpenedUrls.Count);
        Assert.Contains("OpenURL " + Host.OpenedUrls[2], Host.Log);
        Assert.True(Active("priv_Policy"));
        Run("click privacy.Agree");
        Assert.False(Active("priv_Policy"));
        Run("load MainMenu", "wait 0.1");
        // Once agreed, the privacy panel stays hidden after a reload.
        Assert.False(Active("priv_Policy"));
        Assert.False(Host.QuitRequested);
        // Escape on the menu requests quit.
        Run("key Escape");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void PurchaseShowsPriceThenBillingFailure()
    {
        Start("MainMenu");
        Run("wait 0.1", "click PurchaseItemIAP.OpenPurchase");
        Assert.True(Active("pnlOverlay"));
        Assert.Equal("no_ads icon", Get<Image>("imgIcon").sprite.name);
        // Opening the purchase shows the no_ads icon and its price.
        Assert.Equal("$1.99", Get<Text>("txtPrice").text);
        Run("click PurchaseItemIAP.PuchaseItem");
        // In this run billing fails, so the purchase panel gives way to the result panel with a
        // not-purchased message, and the open button stays.
        Assert.False(Active("pnlPurchase"));
        Assert.True(Active("pnlPurchaseResult"));
        Assert.Contains("not purchased", Get<Text>("txtMsg").text);
        Assert.True(Active("btnOpenPurchase"));
    }

    [Fact]
    public void NoAdsPurchaseHidesAdsAndTheBuyButton()
    {
        Start("MainMenu");
        Run("wait 0.1");
        Assert.True(Get<Button>("btnGetCoins").interactable);
        // Marking no_ads as bought shows the thanks message; a frame later the coins button is
        // disabled and ads are hidden.
        IAPManager.MarkPurchasedByTest("no_ads");
        Assert.Equal("All ads removed. Thank you!", Get<Text>("txtMsg").text);
        Run("wait 0.1");
        Assert.False(Get<Button>("btnGetCoins").interactable);
        Assert.Contains("Ad: all ads hidden", Host.Log);
        var oldButton = Host.Find("btnOpenPurchase");
        Run("click PurchaseItemIAP.ReloadScene", "wait 0.1");
        // ReloadScene rebuilds the scene with new objects, and the buy button stays hidden.
        Assert.NotSame(oldButton, Host.Find("btnOpenPurchase"));
        Assert.False(Active("btnOpenPurchase"));
        Assert.Empty(Host.Errors);
    }
}
