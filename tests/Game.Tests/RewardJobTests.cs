using System.Linq;
using Xunit;

public class RewardJobTests : PlayerGameTest
{
    [Fact]
    public void LuckyDrawSpinsTheWheelGivesWhatItLandedOnAndThenHasAVideoCooldown()
    {
        Start(testMode: true);
        FinishTutorial();
        MergeNewCat(6);
        // The wheel shows its coin prizes' amounts; the first spin, the daily free one, lands on the gold collar.
        Run("tap ButtonLuckyDraw", "wait 1");
        Assert.Contains("\"" + SystemTools.ToUnitString((int)(PlayerPrefsManager.MoneyEarn * 600)) + "\"", Host.Show());
        Run("tap ButtonFree", "wait 8.2", "tap ButtonDraw", "wait 0.3");
        Assert.Equal(1, OrnamentManager.Instance.GetOwnedOrnament(100301).totalCount);
        float coins = GameInfo.Instance.Money;
        // The next spin's prize shows only once its own wheel has stopped.
        Run("tap ButtonLuckyDraw", "tap ButtonDial", "wait 1");
        Assert.DoesNotContain("ButtonDraw", Host.Show());
        Run("wait 8", "tap ButtonDraw", "wait 1");
        // The seeded video spin lands on the middle coins: 600 s of earnings.
        Assert.True(GameInfo.Instance.Money > coins + 600 * GameInfo.Instance.MoneyEarn);
        Run("tap ButtonLuckyDraw", "wait 1");
        Assert.Contains("\"0:19:5", Host.Show());
        // A day on, in the same run, the free spin's prize is collected too (two of the boxes
        // that came meanwhile merged, so a cat prize has a stand); tapping it again while the
        // wheel turns draws nothing new.
        Run("tap PopupLuckyDraw/ButtonClose", "away 90000", "wait 1");
        int[] boxes = Enumerable.Range(1, 12).Where(n => Host.BoxOn(n) != null).Take(2).ToArray();
        Run("open " + boxes[0], "open " + boxes[1], "drag " + boxes[0] + " " + boxes[1],
            "tap ButtonLuckyDraw", "wait 1", "tap ButtonFree", "wait 2");
        int drawn = PlayerPrefsManager.LuckyDrawNumber;
        Assert.NotEqual(0, drawn);
        Run("tap ButtonFree");
        Assert.Equal(drawn, PlayerPrefsManager.LuckyDrawNumber);
        Run("wait 7", "tap ButtonDraw", "wait 1");
        Assert.Equal(0, PlayerPrefsManager.LuckyDrawNumber);
    }

    [Fact]
    public void SummerBackgroundIsGotWithAVideoAndSwitchedBackAndForth()
    {
        Start(testMode: true);
        FinishTutorial();
        MergeNewCat(5);
        Run("tap _btnSummer", "tap _btnVideo", "wait 1", "tap _btnReplace");
        Assert.NotNull(Host.Find("_imgBackgroundSummer2"));
        Run("tap _btnReplaceBG");
        Assert.Null(Host.Find("_imgBackgroundSummer2"));
        Run("tap _btnReplaceBG");
        Assert.NotNull(Host.Find("_imgBackgroundSummer2"));
    }

    [Fact]
    public void DailySignInGivesTodaysBoxOnceADay()
    {
        Start(testMode: true);
        FinishTutorial();
        MergeNewCat(7);
        Run("tap _btnDailySign", "wait 1", "tap _btnReceive", "wait 1");
        Assert.Equal(1, Host.BoxOn(1).Type);
        Run("tap _btnReceive", "wait 1");
        Assert.Contains("_btnReceive(off)", Host.Show());
        Assert.Single(Enumerable.Range(1, 12), n => Host.BoxOn(n)?.Type == 1);
    }

    [Fact]
    public void DailyTaskShowsProgressAndPaysDoubleAfterAVideo()
    {
        Start(testMode: true);
        FinishTutorial();
        MergeNewCat(7);
        Run("tap _btnDailyTask", "wait 1", "tap ButtonAddLevel", "wait 1");
        Assert.Contains("\"解锁1块新地块\" \"1/1\"", Host.Show());
        float coins = GameInfo.Instance.Money;
        Run("tap btnReceive", "tap _btnVideo", "wait 1");
        Assert.InRange(GameInfo.Instance.Money - coins, 600 * GameInfo.Instance.MoneyEarn, 602 * GameInfo.Instance.MoneyEarn);
        Assert.DoesNotContain("btnReceive", Host.Show());
    }

    [Fact]
    public void FloatingRewardOffersFiveFoldEarningsOrDirectCoins()
    {
        Start(testMode: true);
        FinishTutorial();
        MergeNewCat(3);
        float earn = GameInfo.Instance.MoneyEarn;
        // The seeded offers: five-fold earnings first, then direct coins.
        TapFloatingButton();
        Assert.Contains("[PopupFloatingReward] \"5x\"", Host.Show());
        Run("tap _btnPlay", "wait 1");
        float coins = GameInfo.Instance.Money;
        Run("wait 10");
        Assert.InRange(GameInfo.Instance.Money - coins, 49.5f * earn, 50.5f * earn);
        TapFloatingButton();
        coins = GameInfo.Instance.Money;
        Run("tap _btnPlay");
        Assert.InRange(GameInfo.Instance.Money - coins, 120 * earn, 121 * earn);
    }
}
