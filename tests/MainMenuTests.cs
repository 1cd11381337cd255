/*
 * Drives the main menu scene through the shared GameTest helpers and checks what the player sees
 * and what gets saved in PlayerPrefs. Each test calls Start for a fresh menu, then feeds scripted
 * steps such as taps, waits and key presses to Do. Results are read back from visible objects,
 * saved keys, the scene number, or the text returned by Said. A few tests call purchase callbacks
 * or set AdsManager statics directly to stand in for outside events the menu only reacts to.
 */
using System;
using Sdkbox;
using UnityEngine;
using Xunit;

public class MainMenuTests : GameTest
{
    [Fact]
    public void FirstRunSavesDefaultsAndShowsTheSplashOncePerRun()
    {
        Start();
        Assert.True(PlayerPrefs.HasKey("signTime"));
        // On a first run the defaults are saved as traction 1 and 0 for both sound and music. The
        // next line shows that 0 means on.
        Assert.Equal(new[] { 1, 0, 0 }, new[] { PlayerPrefs.GetInt("traction"), PlayerPrefs.GetInt("sound"), PlayerPrefs.GetInt("music") });
        Assert.True(Shown("TAuto") && Shown("soundOn") && Shown("musicOn"));
        Assert.False(Shown("TManual") || Shown("soundOff") || Shown("musicOff"));
        Assert.True(Shown("splash"));
        // The splash stays up for less than 2.5 seconds.
        Do("wait 2.5");
        Assert.False(Shown("splash"));

        // Playing, then pressing Escape on the next screen, comes back to the menu. The splash
        // must not return, so it shows only once per run and not once per menu load.
        Do("tap PlayClicked PlayBtn", "wait 1.2", "key Escape", "wait 0.1");
        Assert.Equal(0, Engine.scene);
        Assert.False(Shown("splash"));
    }

    [Fact]
    public void SignHintRunsOnlyWhenTheLastSignIsAnEarlierDay()
    {
        Start();
        Animator hint = Find<MainMenuScipt>().signBtn.GetComponent<Animator>();
        // Uses the date part of the current time string, split at the first space, to match the
        // saved sign time. The 0.4 second waits give the menu time to check it again.
        PlayerPrefs.SetString("signTime", DateTime.Now.ToString().Split(' ')[0]);
        Do("wait 0.4");
        Assert.False(hint.enabled);
        PlayerPrefs.SetString("signTime", DateTime.Now.AddDays(-1).ToString().Split(' ')[0]);
        Do("wait 0.4");
        Assert.True(hint.enabled);

        Do("tap SignOpen");
        Assert.True(Shown("signPanel"));
        Do("tap SignClose", "wait 1");
        Assert.False(Shown("signPanel"));
    }

    [Fact]
    public void SettingsSwitchAndSaveAndSilenceTheSounds()
    {
        Start();
        Assert.Contains("sound: clickSound", Said("tap SettingBtn"));
        Assert.True(Shown("SettingDialoge"));
        Do("tap TransmissionNext", "tap SoundBtn", "tap MusicBtn");
        // One tap on each control moves traction from 1 to 2 and sets sound and music to 1, which
        // means off.
        Assert.Equal(new[] { 2, 1, 1 }, new[] { PlayerPrefs.GetInt("traction"), PlayerPrefs.GetInt("sound"), PlayerPrefs.GetInt("music") });
        Assert.True(Shown("TManual") && Shown("soundOff") && Shown("musicOff"));
        Assert.True(Find<SoundManager>().backGroundMusicSource.mute);
        // With sound off, a tap that normally plays a click produces no sound line.
        Assert.DoesNotContain("sound:", Said("tap MoreApps MoreAppsBtn"));

        Do("tap TransmissionNext", "tap MusicBtn", "tap SettingDialogeClose", "wait 1");
        // A second TransmissionNext wraps traction from 2 back to 1. The second music tap turns
        // music on again, so the source is no longer muted.
        Assert.Equal(1, PlayerPrefs.GetInt("traction"));
        Assert.False(Find<SoundManager>().backGroundMusicSource.mute);
        Assert.False(Shown("SettingDialoge"));
    }

    [Fact]
    public void ShopAnswersUnpaidAndOnlyAStoreSuccessRemovesAds()
    {
        Start();
        Do("tap shopOpen");
        Assert.True(Shown("shopPanel"));
        // Said gathers the output of every step. None of these store calls completes a purchase,
        // so remove_ads stays unset.
        string said = Said("tap Purchase remove_ads", "tap getProducts", "tap Refresh", "tap Restore");
        Assert.Contains("Failed to purchase item : remove_ads", said);
        Assert.Contains("Product : remove_ads", said);
        Assert.Contains("Retore completed", said);
        Assert.NotEqual(1, PlayerPrefs.GetInt("remove_ads"));
        Assert.True(Shown("RemoveAdsBtn") && Shown("ShopRemoveAdsBtn"));

        // Calling the success callback directly stands in for a completed store purchase. It is
        // the only path here that saves remove_ads.
        Find<PurchaseHandler>().onSuccess(new Product { name = "remove_ads", id = "remove_ads" });
        Assert.Equal(1, PlayerPrefs.GetInt("remove_ads"));
        Assert.False(Shown("RemoveAdsBtn") || Shown("ShopRemoveAdsBtn"));
        Do("tap shopClose", "wait 1");
        Assert.False(Shown("shopPanel"));
    }

    [Fact]
    public void SavedRemoveAdsOrARestoreHidesTheRemoveAdButtons()
    {
        PlayerPrefs.SetInt("remove_ads", 1);
        Start();
        Assert.False(Shown("RemoveAdsBtn"));

        PlayerPrefs.DeleteAll();
        Load(0);
        Assert.True(Shown("RemoveAdsBtn"));
        // A restore sets remove_ads even for a product named "other", so any restored product
        // hides the buttons.
        Find<PurchaseHandler>().onRestored(new Product { name = "other", id = "other" });
        Assert.Equal(1, PlayerPrefs.GetInt("remove_ads"));
        Assert.False(Shown("RemoveAdsBtn"));
    }

    [Fact]
    public void WatchedVideosPayIntoTheMoneyTheMenuShows()
    {
        Start();
        Assert.True(Shown("addCoins2") && Shown("addMoney3"));
        Do("tap VideoAd 1", "tap VideoAd 2", "wait 0.4");
        Assert.Equal(300, PlayerPrefs.GetInt(AdsManager.Money));
        Assert.Equal("300", TextOf("moneytext"));
    }

    [Fact]
    public void PlayOpensTheModeScreenAfterTheOutAnimation()
    {
        Start();
        Do("tap PlayClicked PlayBtn");
        // The out flag is set right away. The scene changes only once the animation time has
        // passed: still scene 0 at 1 second, scene 1 by 1.2 seconds.
        Assert.True(Find<MainMenuScipt>().GetComponent<Animator>().GetBool("out"));
        Do("wait 1");
        Assert.Equal(0, Engine.scene);
        Do("wait 0.2");
        Assert.Equal(1, Engine.scene);
    }

    [Fact]
    public void EscapeClosesAPanelFirstThenOpensTheExitDialog()
    {
        Start();
        // The first Escape only closes the open sign panel. The exit dialog needs a second press.
        Do("tap SignOpen", "key Escape");
        Assert.False(Shown("signPanel") || Shown("ExitDialoge"));
        Do("key Escape");
        Assert.True(Shown("ExitDialoge"));
        Do("tap ExitNo");
        Assert.False(Shown("ExitDialoge"));
        Do("tap ExitBtn");
        Assert.True(Shown("ExitDialoge"));
        Assert.Contains("quit", Said("tap ExitYes"));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void LinksOpenTheirPagesAndButtonsScaleWhenPressed()
    {
        Start();
        string said = Said("tap ProLink", "tap OpenOtherLink https://games.example/other", "tap moreGameClick", "tap yinsizhengce");
        Assert.Contains("open url: https://apps.example/app/", said);
        Assert.Contains("open url: https://games.example/other", said);
        Assert.Contains("open url: https://games.example/more", said);
        Assert.Contains("open url: https://games.example/privacy", said);
        Assert.True(Shown("moreGame"));
        // Clearing moreType while the menu runs hides moreGame within one short wait, so the menu
        // checks this flag again while it runs.
        AdsManager.moreType = 0;
        Do("wait 0.1");
        Assert.False(Shown("moreGame"));

        Do("tap feedBack FeedbackBtn");
        // Pressing scales the button to 0.8 and releasing it restores 1.
        Assert.Equal(0.8f, ScaleOf("FeedbackBtn"));
        Do("tap buttonUnPress FeedbackBtn");
        Assert.Equal(1f, ScaleOf("FeedbackBtn"));
    }
}
