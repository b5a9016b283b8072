/*
 * Plays the splash, main menu, shop, options and level select through text commands passed to Do
 * (click, wait, key, focus, tilt, down, show), then checks the active scene, UI texts, which
 * objects are shown, the log and saved prefs. Some tests set static state before reaching the
 * menu, such as the new-version flag or the screen width. Two restart the host with
 * Host.Start(dataPath) to check that a subscription or a rating is remembered. The shop test
 * expects a purchase to be declined unless UnityPurchasing.ApproveNextPayment was called just
 * before it.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs of the splash and the main menu, played through the example host.</summary>
public class MenuTests : Player
{
    [Fact]
    public void SplashSpinsThenLoadsTheMainMenuAfterOneSecond()
    {
        Quaternion before = Host.Resolve("Canvas/Spinner").transform.rotation;
        // 0.9 s is still under the one-second splash, so the scene stays "splash" while the
        // spinner's z rotation has moved; the further 0.2 s brings the total to 1.1 s, past the
        // switch to "main".
        Do("wait 0.9");
        Assert.Equal("splash", Scene);
        Assert.NotEqual(before.z, Host.Resolve("Canvas/Spinner").transform.rotation.z);
        Do("wait 0.2");
        Assert.Equal("main", Scene);
    }

    [Fact]
    public void MainMenuShowsMoneyAndLivesAndPlayLoadsTheVehicles()
    {
        // With the three-lives purchase saved, the menu shows 5 lives, where the shop test sees 2
        // without it: 2 + 3 = 5.
        PlayerPrefs.SetInt("product_lives3_purchased", 1);
        PrefsHelper.SetMoney(700);
        ToMain();
        Assert.Equal("$700", Text("Canvas/Money"));
        Assert.Equal("5", Text("Canvas/Lives"));
        Do("click Canvas/Play");
        Assert.True(Shown("Canvas/LoadingPanel"));
        Do("wait 0.3");
        Assert.Equal("vehicle_select", Scene);
    }

    [Fact]
    public void WebMoreGamesAndUpdateOpenTheirPages()
    {
        // The static flag is set before ToMain so that the update panel is already open when the
        // menu starts and its Update button can be clicked.
        UpdateController.NEW_VERSION_AVAILABLE = true;
        ToMain();
        Do("click Canvas/Web", "click Canvas/MoreGames", "click Canvas/UpdatePanel/Update");
        Assert.Contains("OpenURL: http://ixmelix.example?os=android", Log);
        Assert.False(Shown("Canvas/MoreGames/Bubble"));
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", Log);
        Do("click Canvas/UpdatePanel/Close");
        Assert.False(Shown("Canvas/UpdatePanel"));
    }

    [Fact]
    public void GiftsPayWhenThePlayerComesBackAndSubscribingPaysOnce()
    {
        ToMain();
        // The test expects the reward after a focus event, as if the player came back from the
        // opened page: $1000 for subscribing, then $1500 after the video adds 500.
        Do("click Canvas/Gifts", "click Canvas/GiftsPanel/Subscribe", "focus", "focus");
        Assert.Contains("OpenURL: https://www.youtube.com/channel/", Log);
        Assert.Equal("$1000", Text("Canvas/Money"));
        Assert.Equal("Congrats! You claimed 1000 coins!", Text("Canvas/Message/Label"));
        Assert.Contains("not clickable", Do("click Canvas/GiftsPanel/Subscribe"));
        Do("click Canvas/GiftsPanel/Video", "focus");
        Assert.Equal("$1500", Text("Canvas/Money"));

        // After the restart the subscribe button is still not clickable, so the subscription was
        // saved and cannot pay twice.
        Host.Start(dataPath);
        ToMain();
        Do("click Canvas/Gifts");
        Assert.Contains("not clickable", Do("click Canvas/GiftsPanel/Subscribe"));
    }

    [Fact]
    public void EscapeClosesEachPanelInTurnThenQuits()
    {
        UpdateController.NEW_VERSION_AVAILABLE = true;
        ToMain();
        // With the update panel open from the flag, four panels are open; each Escape closes only
        // the most recent one in the order listed, and quitting is only requested once none is
        // left.
        Do("click Canvas/Gifts", "click Canvas/Shop", "click Canvas/Exit");
        foreach (string panel in new[] { "GiftsPanel", "UpdatePanel", "ShopPanel", "ExitPanel" })
        {
            Assert.True(Shown("Canvas/" + panel));
            Do("key Escape", "wait 0.05");
            Assert.False(Shown("Canvas/" + panel));
            Assert.False(Engine.QuitRequested);
        }
        Until(() => Log.Contains("WWW error"));
        Do("key Escape", "wait 0.05");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void ShopDeclinesUnpaidPurchasesAndAnApprovedOneUnlocksTheItem()
    {
        ToMain();
        Do("click Canvas/Shop", "wait 0.05");
        Assert.Equal("0.99 USD", Text("Canvas/ShopPanel/Dialog/Items/Lives3/Cost"));
        Assert.False(Shown("Canvas/ShopPanel/Dialog/Items/Lives3/Check"));
        Assert.False(Shown("Canvas/ShopPanel/Dialog/Items/Restore"));
        // Without an approved payment the purchase fails with PaymentDeclined, lives stay at 2,
        // and closing the shop does not bring up the loading overlay.
        Do("click Canvas/ShopPanel/Dialog/Items/Lives3", "click Canvas/ShopPanel/Dialog/Close");
        Assert.Contains("PaymentDeclined", Log);
        Assert.Equal("2", Text("Canvas/Lives"));
        Assert.False(Shown("Canvas/LoadingPanel"));

        // The approval covers only the next payment, so it is made again before the Bikes
        // purchase.
        UnityPurchasing.ApproveNextPayment();
        Do("click Canvas/Shop", "click Canvas/ShopPanel/Dialog/Items/Lives3");
        Assert.True(Shown("Canvas/ShopPanel/Dialog/Items/Lives3/Check"));
        Do("click Canvas/ShopPanel/Dialog/Close");
        // Lives read 5 only after the shop dialog is closed, while the check mark already showed
        // while it was open.
        Assert.Equal("5", Text("Canvas/Lives"));

        UnityPurchasing.ApproveNextPayment();
        // The bikes unlock shows in vehicle select: the next vehicle shows Next rather than Buy.
        Do("click Canvas/Shop", "click Canvas/ShopPanel/Dialog/Items/Bikes", "click Canvas/Play", "wait 0.3", "click Canvas/NextVehicle");
        Assert.True(Shown("Canvas/Next"));
        Assert.False(Shown("Canvas/Buy"));
    }

    [Fact]
    public void RatingPaysAndOpensTheStoreThenNeverShowsAgain()
    {
        ToMain();
        Do("click Canvas/RatingDialog/Rate");
        Assert.Equal("$500", Text("Canvas/Money"));
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", Log);
        Assert.False(Shown("Canvas/RatingDialog"));
        Host.Start(dataPath);
        ToMain();
        Assert.False(Shown("Canvas/RatingDialog"));
    }

    [Fact]
    public void SteeringOptionIsSavedShownWhenOpenedAndUsedByTheBike()
    {
        ToMain();
        Do("click Canvas/Options");
        // Tilting is the default steering until Arrows is chosen and saved.
        Assert.Contains("Canvas/OptionsPanel/Tilting [x]", Do("show"));
        Do("click Canvas/OptionsPanel/Arrows", "click Canvas/OptionsPanel/Save", "click Canvas/Options");
        Assert.Contains("Canvas/OptionsPanel/Arrows [x]", Do("show"));
        Assert.Contains("Canvas/OptionsPanel/Tilting [ ]", Do("show"));

        Do("click Canvas/OptionsPanel/Save");
        ToGame();
        // With arrow steering the tilt of -1 must not lean the bike; precision 1 compares to one
        // decimal place, and since eulerAngles.z lies in 0 to 360, a small lean either way (about
        // 2 or 358 degrees) fails the check.
        Do("wait 0.5", "click Canvas/Jump", "tilt -1", "wait 0.3");
        Assert.Equal(0, Bike.transform.eulerAngles.z, 1);
        Do("down Canvas/Left", "wait 0.2");
        // Holding Left for 0.2 s has to lean the bike between 30 and 180 degrees of z.
        Assert.InRange(Bike.transform.eulerAngles.z, 30, 180);
    }

    [Fact]
    public void MusicPlaysInMenusWithoutRestartingAndInTheGame()
    {
        ToMain();
        AudioSource music = Find<MusicController>().GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.Equal("menu music", music.clip.name);
        Assert.Equal(Find<Camera>().transform.position, Find<SoundEffects>().transform.position);
        // Turning loop off and finding it still off after the scene change shows the same
        // AudioSource kept playing rather than being created again.
        music.loop = false;
        Do("click Canvas/Play", "wait 0.3");
        Assert.False(music.loop);
        Do("click Canvas/Next", "wait 0.3", "click Canvas/Plates/Plate1", "click Canvas/Play", "wait 0.3");
        Assert.Equal("game music", music.clip.name);
        Do("click Canvas/Pause", "click Canvas/PausedDialog/Menu", "wait 0.1");
        Assert.Equal("main", Scene);
        Assert.Equal("menu music", music.clip.name);
    }

    [Fact]
    public void MessagesFadeOutAndTheLoadingOverlayCloses()
    {
        ToLevelSelect();
        Do("click Canvas/Play");
        Assert.Equal("Select level!", Text("Canvas/Message/Label"));
        CanvasGroup message = Host.Resolve("Canvas/Message").GetComponent<CanvasGroup>();
        // After 5 s the message is part way through fading; by 11 s in all it is hidden.
        Do("wait 5");
        Assert.InRange(message.alpha, 0.05f, 0.99f);
        Do("wait 6");
        Assert.False(Shown("Canvas/Message"));

        Do("click Canvas/Plates/Plate1", "click Canvas/Play");
        Assert.True(Shown("Canvas/LoadingPanel"));
        Do("wait 0.3");
        Assert.Equal("game", Scene);
        Assert.False(Shown("Canvas/LoadingPanel"));
    }

    [Fact]
    public void UiScalesWithTheScreenPanelsFadeInAndItemsSpin()
    {
        // At 640 pixels wide the UI scale is 640 / 1280 = 0.5; the static width is put back to
        // 1280 in finally so that later tests see the normal size even if the check fails.
        Screen.width = 640;
        try
        {
            ToMain();
            Assert.Equal(0.5f, Host.Resolve("Canvas/Play").transform.localScale.x, 3);
        }
        finally { Screen.width = 1280; }
        Do("click Canvas/Options");
        CanvasGroup panel = Host.Resolve("Canvas/OptionsPanel").GetComponent<CanvasGroup>();
        // Just after opening, the panel is still fading in with alpha below 0.5, and after 0.5 s
        // it is fully opaque.
        Assert.True(panel.alpha < 0.5f);
        Do("wait 0.5");
        Assert.Equal(1, panel.alpha);

        Do("click Canvas/Play", "wait 0.3");
        // The vehicles turn about y, so their angle changes across half a second.
        float turned = Host.Resolve("Vehicles").transform.eulerAngles.y;
        Do("wait 0.5");
        Assert.NotEqual(turned, Host.Resolve("Vehicles").transform.eulerAngles.y);
    }
}
