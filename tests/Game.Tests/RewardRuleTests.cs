/*
 * Checks reward rules at their edges: lucky-draw and floating-reward videos while offline or
 * cooling down, the summer background earned by sharing, daily sign-in on a full board or with the
 * ornaments not loaded, and daily task progress, payout and reset. Each test starts in test mode,
 * finishes the tutorial and merges a new cat through the PlayerGameTest helpers. It then drives
 * the game with host commands, or writes saved state and restarts. SignedInYesterday is the only
 * helper defined here.
 */
using System;
using System.Linq;
using Xunit;

public class RewardRuleTests : PlayerGameTest
{
    /// <summary>
    /// Saves the sign-in as claimed up to the given day, yesterday, and starts the game again.
    /// </summary>
    void SignedInYesterday(int day)
    {
        // The claim time is stored as DateTimeUtil seconds for a moment one day back, so the
        // restart loads the last claim as yesterday's.
        PlayerPrefsManager.DailySign = UnityEngine.JsonUtility.ToJson(new HDailySignState { day = day, time = DateTimeUtil.FromDateTime(DateTime.Now.AddDays(-1)) });
        Restart(testMode: true);
    }

    [Fact]
    public void LuckyDrawVideoGivesNoSpinOfflineNorDuringItsCooldown()
    {
        Start(testMode: true);
        FinishTutorial();
        MergeNewCat(6);
        // The first spin is the free one, so the dial spins below are the video ones.
        Run("tap ButtonLuckyDraw", "wait 1", "tap ButtonFree", "wait 9", "tap ButtonDraw", "wait 1");
        // While offline the video never completes: no prize appears to draw.
        Run("offline", "tap ButtonLuckyDraw", "wait 1", "tap ButtonDial", "wait 9");
        Assert.DoesNotContain("ButtonDraw", Host.Show());
        // The saved video time stays 0, so no cooldown was started by the failed attempt.
        Assert.Equal(0, PlayerPrefsManager.LuckyDrawVideoTime);
        // Back online, the video spin succeeds and its prize is collected, which starts the
        // cooldown checked next.
        Run("online", "tap PopupLuckyDraw/ButtonClose", "tap ButtonLuckyDraw", "wait 1", "tap ButtonDial", "wait 9", "tap ButtonDraw", "wait 1");
        // A dial tap during that cooldown spins to nothing that can be drawn.
        Run("tap ButtonLuckyDraw", "wait 1", "tap ButtonDial", "wait 9");
        Assert.DoesNotContain("ButtonDraw", Host.Show());
    }

    [Fact]
    public void FloatingRewardGivesNothingOffline()
    {
        Start(testMode: true);
        FinishTutorial();
        MergeNewCat(3);
        TapFloatingButton();
        float coins = GameInfo.Instance.Money;
        // Offline, the play button gives nothing, and the offer popup stays open.
        Run("offline", "tap _btnPlay", "wait 1");
        Assert.Contains("[PopupFloatingReward]", Host.Show());
        // The range allows up to 1.1 s of ordinary earnings from the one-second wait, but none of
        // the offer's coins.
        Assert.InRange(GameInfo.Instance.Money - coins, 0, 1.1f * GameInfo.Instance.MoneyEarn);
    }

    [Fact]
    public void SummerBackgroundIsGotBySharingOnlyWhenThePlayerComesBackLater()
    {
        Start(testMode: true);
        FinishTutorial();
        MergeNewCat(5);
        // Coming back after only one second does not count the share, so the summer button is
        // still offered.
        Run("tap _btnSummer", "tap _btnShare", "wait 1", "away 1");
        Assert.Contains("_btnSummer", Host.Show());
        // A share followed by 30 seconds away unlocks the background, so the replace button takes
        // the summer button's place.
        Run("tap _btnShare", "away 30");
        Assert.Contains("_btnReplaceBG", Host.Show());
        Assert.DoesNotContain("_btnSummer", Host.Show());
    }

    [Fact]
    public void SignInRewardThreeGivesTwoBoxesEvenBeforeAnythingAskedForTheOrnaments()
    {
        Start(testMode: true);
        FinishTutorial();
        MergeNewCat(7);
        SignedInYesterday(6);
        // As on a launch where nothing has read the ornaments yet.
        Singleton<OrnamentManager>.Instance = null;
        // The reward is claimed straight through the manager, without the popup.
        HDailySignManager.Instance.ReceiveReward();
        // Only boxes with a positive type count, and sorting makes the check independent of which
        // stands they landed on.
        var boxes = Enumerable.Range(1, 12).Select(Host.BoxOn).Where(box => box != null && box.Type > 0).Select(box => box.Type);
        Assert.Equal(new[] { 1, 3 }, boxes.OrderBy(t => t));
    }

    [Fact]
    public void SignInOnAFullBoardKeepsTheDayAndAfterDaySevenStartsAgain()
    {
        Start(testMode: true);
        FinishTutorial();
        MergeNewCat(7);
        SignedInYesterday(7);
        Run("type InputFieldLv 1");
        // The loop ends once no stand is empty, that is, once every unlocked stand holds a spawned
        // box or a cat.
        while (SpawnBox.Instance.CheckStandHasEmpty())
        {
            Run("tap ButtonSpawnCat");
        }
        Run("tap _btnDailySign", "wait 1", "tap _btnReceive");
        // On the full board the claim is refused with the not-enough-land popup.
        Assert.Contains("[PopupNotEnoughLandScript]", Host.Show());
        // Merging stand 1 into stand 3 frees stand 1, so the retried claim has room.
        Run("tap PopupNotEnoughLandScript/ButtonClose", "open 1", "open 3", "drag 1 3", "tap _btnReceive", "wait 1");
        Assert.Equal(1, Host.BoxOn(1).Type);
        // The day after day 7 was claimed is day 1 again, so once it is claimed the next sign day
        // is 2.
        Assert.Equal(2, HDailySignManager.Instance.GetNextSignDay());
    }

    [Fact]
    public void DailyTaskReceivedWithoutTheVideoPaysOnceAndMovesToItsNextLevel()
    {
        Start(testMode: true);
        FinishTutorial();
        MergeNewCat(7);
        // Ten box openings fill the OpenBox task's first level (2/10 in the test below shows a
        // target of 10).
        for (int i = 0; i < 10; i++)
        {
            HDailyTaskManager.Instance.IncProgress(HDailyTaskManager.Type.OpenBox);
        }
        Run("tap _btnDailyTask", "wait 1");
        // The reward is read before receiving, because receiving moves the task to its next level.
        float reward = HDailyTaskManager.Instance.GetState(HDailyTaskManager.Type.OpenBox).reward;
        float coins = GameInfo.Instance.Money;
        // Closing the double-reward popup without a video pays the single reward. The range allows
        // one second of earnings on top.
        Run("tap btnReceive", "tap PopupDoubleReward/_btnClose");
        Assert.InRange(GameInfo.Instance.Money - coins, reward, reward + GameInfo.Instance.MoneyEarn);
        // The row now shows the task's next level, starting from 0 with a target of 20.
        Assert.Contains("\"打开20个猫箱\" \"0/20\"", Host.Show());
    }

    [Fact]
    public void EachDailyTaskCountsItsOwnActionOnceTheTasksAreOpen()
    {
        Start(testMode: true);
        FinishTutorial();
        MergeNewCat(7);
        Restart(testMode: true);
        // These coins are enough for the shop buy below.
        GameInfo.Instance.Money = 100000;
        // The task popup is opened once before the actions whose counts are checked.
        Run("tap _btnDailyTask", "wait 1", "tap _btnClose");
        MergeNewCat(8);
        Run("tap ButtonShop", "tap ButtonBuy", "tap PopupShop/ButtonClose", "tap _btnDailyTask", "wait 1");
        // MergeNewCat spawned, opened and merged two boxes, and one cat was bought in the shop.
        // The rows below count these actions.
        string shown = Host.Show();
        Assert.Contains("\"购买3只猫咪\" \"1/3\"", shown);
        Assert.Contains("\"打开10个猫箱\" \"2/10\"", shown);
        Assert.Contains("\"解锁1块新地块\" \"2/1\"", shown);
        Assert.Contains("\"合成出更高等级的猫咪\" \"1/1\"", shown);
    }

    [Fact]
    public void DailyTasksStartAfreshOnANewDay()
    {
        Start(testMode: true);
        FinishTutorial();
        MergeNewCat(7);
        Run("tap ButtonAddLevel", "tap _btnDailyTask", "wait 1");
        Assert.Contains("\"解锁1块新地块\" \"1/1\"", Host.Show());
        var saved = UnityEngine.JsonUtility.FromJson<HAllDailyTaskState>(PlayerPrefsManager.DailyTask);
        // Moving the saved refresh time back 86400 seconds makes the restart treat the progress as
        // from the previous day.
        saved.refreshTime -= 24 * 3600;
        PlayerPrefsManager.DailyTask = UnityEngine.JsonUtility.ToJson(saved);
        Restart(testMode: true);
        Run("tap _btnDailyTask", "wait 1");
        Assert.Contains("\"解锁1块新地块\" \"0/1\"", Host.Show());
    }
}
