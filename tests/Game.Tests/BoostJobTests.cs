/*
 * Checks the boosts bought with videos or coins and the earnings paid for time away. The tutorial
 * leaves one cat earning 2 coins a second, so most expected sums are that rate times seconds times
 * a share. AwayEarnings uses the host's away command, which moves the clock that UnbiasedTime
 * reads. The last test turns the network off and checks that the video boosts change nothing.
 */
using Xunit;

public class BoostJobTests : GameTest
{
    float Coins => GameInfo.Instance.Money;

    /// <summary>
    /// Coins paid for S seconds away: the return's sums run 0.1 s after coming back.
    /// </summary>
    float AwayEarnings(int seconds)
    {
        float coins = Coins;
        Run("away " + seconds, "wait 0.2");
        return Coins - coins;
    }

    [Fact]
    public void DoubleMoneyVideoDoublesEarningsFor120SecondsWithItsTimerShown()
    {
        FinishTutorial();
        Run("tap ButtonDoubleMoney", "tap PopupDoubleMoney/ButtonDoIt", "wait 1");
        Assert.Contains("[Popup2XMoneyActiveScript]", Host.Show());
        Run("tap ButtonDoubleMoney");
        // One second into the 120-second boost the popup shows 0:01:59 left.
        Assert.Contains("[PopupDoubleMoney] \"0:01:59\"", Host.Show());
        float coins = Coins;
        Run("wait 10");
        // Doubled, ten seconds pay 2 × 2 × 10 = 40 coins. Once the 120 s run out, ten seconds pay
        // 20 again.
        Assert.Equal(coins + 2 * 2 * 10, Coins, 0.5f);
        Run("wait 110");
        coins = Coins;
        Run("wait 10");
        Assert.Equal(coins + 2 * 10, Coins, 0.5f);
    }

    [Fact]
    public void ComingBackAfterAnHourPaysAFifthOfTheEarningsAndAVideoPaysThemAgain()
    {
        FinishTutorial();
        // An hour away at 2 coins a second pays a fifth: 3600 × 2 × 0.2 = 1440.
        Assert.Equal(3600 * 2 * 0.2f, AwayEarnings(3600), 1f);
        Assert.Contains("[PopupBackEarn]", Host.Show());
        float coins = Coins;
        Run("wait 1", "tap ButtonWatch", "wait 1");
        // The video pays the 1440 again. The two waits add two seconds' earnings of 4 coins, and
        // then the tips popup shows.
        Assert.Equal(coins + 1440 + 2 * 2, Coins, 0.5f);
        Assert.Contains("[PopupBackEarnDoubleTips]", Host.Show());
    }

    [Fact]
    public void OfflineEarningsPayNothingForAMinuteStopAtTwoHoursAndPayFortyPercentWhileDoubleMoneyLasted()
    {
        FinishTutorial();
        // A minute away pays nothing. Ten hours away stop at two: 7200 × 2 × 0.2 = 2880.
        Assert.Equal(0f, AwayEarnings(60), 1f);
        Assert.Equal(7200 * 2 * 0.2f, AwayEarnings(36000), 1f);
        Run("tap ButtonDoubleMoney", "tap PopupDoubleMoney/ButtonDoIt", "wait 1");
        // Double money had 119 s left. Those seconds pay 40 percent and the rest pay 20: 3481 ×
        // 0.4 + 119 × 0.8 = 1487.6. The boost has ended on return.
        Assert.Equal((3600 - 119) * 2 * 0.2f + 119 * 2 * 0.4f, AwayEarnings(3600), 1f);
        Assert.DoesNotContain("x2", Host.Show());
        // The same when the game was closed for that hour.
        Run("tap ButtonDoubleMoney", "tap PopupDoubleMoney/ButtonDoIt", "wait 1", "quit");
        // Moving both saved times an hour back and saving makes the next Start count that hour as
        // spent closed. Money is read from the save because the game is not running.
        PlayerPrefsManager.LeaveTime = PlayerPrefsManager.CloseTime = PlayerPrefsManager.LeaveTime.AddSeconds(-3600);
        UnityEngine.PlayerPrefs.Save();
        float coins = PlayerPrefsManager.Money;
        Start();
        Assert.Equal(coins + (3600 - 119) * 2 * 0.2f + 119 * 2 * 0.4f, Coins, 1f);
    }

    [Fact]
    public void UpgradeRaisesTheSpawnLevelWithCoinsAndTheSpeedVideoShortensTheWaitFor120Seconds()
    {
        FinishTutorial();
        GameInfo.Instance.Money = 600;
        Run("tap ButtonUpgrade", "tap ButtonCoin1");
        // The coin upgrade costs 500 of the 600 coins and raises the spawned cats to level 2.
        Assert.Equal(100f, Coins, 0.5f);
        Assert.Contains("cats lv2-2", Host.Show());
        Run("tap ButtonVideo2", "wait 1");
        // The speed video halves the saved spawn time from 10 to 5 for 120 s. After that, the next
        // box comes at level 2.
        Assert.True(SpawnBox.Instance.SpawnTimer <= 5);
        Assert.Equal(5, PlayerPrefsManager.SpawnTime);
        Run("wait 120");
        Assert.Equal(10, PlayerPrefsManager.SpawnTime);
        Run("wait 10");
        Assert.Contains("box normal 2", Host.Show());
    }

    [Fact]
    public void ShortOfCoinsTheUpgradeIsOfferedForAVideoInstead()
    {
        FinishTutorial();
        Run("tap ButtonUpgrade");
        // The leading space keeps _btnVideoHackButtonCoin1 from matching, so this checks only that
        // the coin button is absent. The video button then does the upgrade, and a second of
        // earnings adds 2 coins.
        Assert.DoesNotContain(" ButtonCoin1", Host.Show());
        float coins = Coins;
        Run("tap _btnVideoHackButtonCoin1", "wait 1");
        Assert.Contains("cats lv2-2", Host.Show());
        Assert.Equal(coins + 2, Coins, 0.5f);
    }

    [Fact]
    public void AutoCombineVideoMakesEqualCatsMergeByThemselves()
    {
        FinishTutorial();
        SpawnBox.Instance.CloneBox(0, 0);
        Run("open 1", "open 2", "tap _btnCombine", "tap PopupAutoCombine/ButtonDoIt", "wait 1");
        // The two level-1 cats and the tutorial's level 2 are on the board. Within a second they
        // merge to a level 2 and then, with stand 6's cat, to a level 3 on stand 1, with 0:02:59
        // left.
        Assert.Contains("auto-combine 0:02:59", Host.Show());
        Run("wait 1");
        Assert.Equal(3, Host.CatOn(1).Level);
        Assert.Null(Host.CatOn(2));
        Assert.Null(Host.CatOn(6));
    }

    [Fact]
    public void OfflineTheBoostVideosAreNotShownAndGiveNothing()
    {
        FinishTutorial();
        SpawnBox.Instance.CloneBox(0, 0);
        Run("open 1", "open 2", "offline");
        Run("tap ButtonDoubleMoney", "tap PopupDoubleMoney/ButtonDoIt", "wait 1", "tap PopupDoubleMoney/ButtonClose");
        Run("tap _btnCombine", "tap PopupAutoCombine/ButtonDoIt", "wait 1", "tap PopupAutoCombine/ButtonClose");
        Run("tap ButtonUpgrade", "tap ButtonVideo2", "wait 1", "tap PopupUpgradeBox/ButtonClose");
        // None of the three videos took effect offline: no double money, no auto-combine, no
        // merge, and the spawn time is still 10.
        string shown = Host.Show();
        Assert.DoesNotContain("x2", shown);
        Assert.DoesNotContain("auto-combine", shown);
        Assert.Equal(1, Host.CatOn(1).Level);
        Assert.Equal(10, PlayerPrefsManager.SpawnTime);
        AwayEarnings(3600);
        float coins = Coins;
        Run("wait 1", "tap ButtonWatch", "wait 1");
        // Offline the watch button pays no away earnings. Only the two seconds' earnings arrive,
        // and the back-earn popup stays open.
        Assert.Equal(coins + 2 * 4, Coins, 0.5f);
        Assert.Contains("[PopupBackEarn]", Host.Show());
    }
}
