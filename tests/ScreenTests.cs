/*
 * Checks the mode screen (scene 1) and the level screen (scene 2) through the same GameTest
 * helpers, which use Open to start straight on a given scene. Tests cover the luck bonus and level
 * unlocks earned by watching videos, the progress written to PlayerPrefs, and navigation between
 * scenes. The last test shows that setting AdsManager.ggType to 0 turns off every ad-based button
 * and reward.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : GameTest
{
    [Fact]
    public void LuckBonusCountsThreeWatchedVideosThenHidesForGood()
    {
        Open(1);
        Assert.True(Shown("luck"));
        Do("tap unluckClick");
        Assert.True(Shown("luckPanel"));
        // The counter starts at 0 of 3 watched videos.
        Assert.Equal("剩余次数:0/3", TextOf("popText"));
        Do("tap unLuckNo");
        Assert.False(Shown("luckPanel"));

        Do("tap unluckClick", "tap unLuckYes", "tap unLuckYes");
        // Two watched videos move the counter to 2/3. The bonus stays available until the third.
        Assert.Equal("剩余次数:2/3", TextOf("popText"));
        Assert.True(Shown("luck"));
        Do("tap unLuckYes", "tap popClose");
        // The third video saves luckStrr as 3. Reloading the scene keeps the bonus hidden, so the
        // saved count is what hides it.
        Assert.Equal(3, PlayerPrefs.GetInt("luckStrr"));
        Assert.False(Shown("luck") || Shown("luckPanel"));
        Load(1);
        Assert.False(Shown("luck"));
    }

    [Fact]
    public void CareerOpensTheLevelScreenAndFreeOpensALevelAfterLoading()
    {
        Open(1);
        Do("tap Career", "tap Play", "wait 1.1");
        Assert.Equal(2, Engine.scene);

        Load(1);
        Do("tap Free", "tap Play", "wait 1");
        Assert.True(Shown("loading"));
        // One second after Play in free mode the loading bar is part filled and the scene has not
        // changed yet.
        Assert.InRange(GameObject.Find("loadingbar").GetComponent<Image>().fillAmount, 0.1f, 0.9f);
        Assert.Equal(1, Engine.scene);
        Do("wait 3");
        Assert.Equal(3, Engine.scene);
        // About 3 seconds later the level scene (3) opens with levelno saved as 31.
        Assert.Equal(31, PlayerPrefs.GetInt("levelno"));
    }

    [Fact]
    public void ModeScreenShowsTheMoneyAndGoesBackToTheMenu()
    {
        PlayerPrefs.SetInt(AdsManager.Money, 50);
        Open(1);
        Assert.Equal("50", TextOf("moneyText"));
        Do("key Escape", "wait 0.1");
        Assert.Equal(0, Engine.scene);
        Load(1);
        Do("tap Back", "wait 0.1");
        Assert.Equal(0, Engine.scene);
    }

    [Fact]
    public void FirstRunOpensLevelZeroAndLocksTheRest()
    {
        Open(2);
        // A first run saves unlocklevelno as 1: level 0 is open and levels 1 to 9 keep their lock
        // buttons active.
        Assert.Equal(1, PlayerPrefs.GetInt("unlocklevelno"));
        Assert.False(Shown("lock0"));
        for (int i = 1; i < 10; i++)
        {
            Assert.True(GameObject.Find("lock" + i).GetComponent<Button>().enabled);
        }
    }

    [Fact]
    public void ThreeWatchedVideosOpenTheNextLockedLevel()
    {
        Open(2);
        Do("tap openUnlockPop");
        Assert.True(Shown("UnLockPop"));
        Assert.Equal("剩余次数:0/3", TextOf("unLockNum"));
        Do("tap UnlockClickByGG", "tap UnlockClickByGG");
        // Each watched video counts toward the next locked level under unLockOfGG1. Two views give
        // 2, and the popup closes after each view.
        Assert.Equal(2, PlayerPrefs.GetInt("unLockOfGG1"));
        Assert.False(Shown("UnLockPop"));
        Assert.True(Shown("lock1"));
        Do("tap UnlockClickByGG");
        // The third view raises unlocklevelno from 1 to 2, removes lock1 and leaves lock2 in
        // place.
        Assert.Equal(2, PlayerPrefs.GetInt("unlocklevelno"));
        Assert.False(Shown("lock1"));
        Assert.True(Shown("lock2"));

        // The next level counts from 0 under its own key.
        Do("tap openUnlockPop");
        Assert.Equal("剩余次数:0/3", TextOf("unLockNum"));
        Do("tap UnlockClickByGG");
        Assert.Equal(1, PlayerPrefs.GetInt("unLockOfGG2"));
    }

    [Fact]
    public void LevelSelectSavesTheLevelAndBackReturnsToTheModeScreen()
    {
        Open(2);
        Do("tap LevelSelect 4");
        // Choosing level 4 saves it as levelno and opens scene 3 right away.
        Assert.Equal(4, PlayerPrefs.GetInt("levelno"));
        Assert.Equal(3, Engine.scene);

        Load(2);
        Do("tap BackClicked BackBtn", "wait 0.1");
        Assert.Equal(1, Engine.scene);
        Load(2);
        Do("key Escape", "wait 0.1");
        Assert.Equal(1, Engine.scene);

        Load(2);
        Find<LevelSelectionScript>().lockDialog.SetActive(true);
        Do("tap LockDialogeOkBtn OkBtn");
        Assert.False(Shown("lockDialog"));
        Do("tap Start LevelBtn");
        Assert.Equal(0.8f, ScaleOf("LevelBtn"));
        Do("tap ButtonReleased LevelBtn");
        Assert.Equal(1f, ScaleOf("LevelBtn"));
    }

    [Fact]
    public void AdsOffHidesTheAdButtonsAndBonuses()
    {
        // Set before Start so every scene loads with ads off.
        AdsManager.ggType = 0;
        Start();
        Do("wait 0.4");
        Assert.False(Shown("addCoins1") || Shown("addMoney1"));
        Load(1);
        Assert.False(Shown("luck") || Shown("addCoins"));
        Load(2);
        // With ads off the lock buttons cannot be used, and the unlock tap writes no progress key.
        Assert.False(GameObject.Find("lock1").GetComponent<Button>().enabled);
        Do("tap UnlockClickByGG");
        Assert.False(PlayerPrefs.HasKey("unLockOfGG1"));
    }
}
