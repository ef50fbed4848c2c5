/*
 * Builds the main menu under one Canvas. A GameStart holds the volume sliders, the two map buttons
 * and the coin and watch-again UI. A privacy panel and a purchase flow for the product no_ads
 * follow. MenuEffects runs last to add the animal showcase.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void MainMenu()
    {
        Audio();
        MainCamera();
        var canvas = Canvas();

        var gs = Add<GameStart>("GameStart");
        gs.levelToLoad = "Loading";
        gs.musicSlider = VolumeSlider("MusicSlider", canvas, gs.ChangeMusisVolume);
        gs.soundSlider = VolumeSlider("SoundSlider", canvas, gs.ChangeSoundVolume);
        gs.Scene1 = Add<Button>("Jungle", canvas).gameObject;
        gs.Scene2 = Add<Button>("Snow", canvas).gameObject;
        gs._btnSnowPurchase = Add<Button>("btnSnowPurchase", canvas, false).gameObject;
        gs.pnlWatchAgain = Obj("pnlWatchAgain", canvas, false);
        Label("txtWatchAgain", gs.pnlWatchAgain.transform, "Watch another video for more coins?");
        var btnGetCoins = Add<Button>("btnGetCoins", canvas);
        // The adAvailable component goes on the coins button itself, which GameStart then holds as
        // btnGetCoins.
        btnGetCoins.gameObject.AddComponent<adAvailable>();
        gs.btnGetCoins = btnGetCoins.gameObject;
        gs.txtCoins = Label("txtCoins", canvas);

        var priv = Add<privacy>("Privacy", canvas);
        priv.priv_Policy = Obj("priv_Policy", canvas, false);
        Label("txtPolicy", priv.priv_Policy.transform, "Please read and accept our privacy policy.");

        var iap = Add<PurchaseItemIAP>("PurchaseNoAds", canvas);
        iap.productId = "no_ads";
        iap.btnOpenPurchase = Add<Button>("btnOpenPurchase", canvas).gameObject;
        iap.pnlOverlay = Obj("pnlOverlay", canvas, false);
        iap.pnlPurchase = Obj("pnlPurchase", canvas, false);
        // The icon and price sit inside the purchase panel, and the message inside the result
        // panel.
        iap.imgIcon = Add<Image>("imgIcon", iap.pnlPurchase.transform);
        iap.txtPrice = Label("txtPrice", iap.pnlPurchase.transform);
        iap.pnlPurchaseResult = Obj("pnlPurchaseResult", canvas, false);
        iap.txtMsg = Label("txtMsg", iap.pnlPurchaseResult.transform);

        MenuEffects();
    }
}
