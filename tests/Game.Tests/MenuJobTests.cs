/*
 * Checks the options menu, the popups around the board, and the test panel that only test mode
 * shows.
 */
using System.IO;
using Xunit;

public class MenuJobTests : PlayerGameTest
{
    [Fact]
    public void OptionsRestorePurchasesAnswersThatThereIsNothingToRestore()
    {
        FinishTutorial();
        Run("tap ButtonOptions");
        string log = Log("tap ButtonRestorePurchase", "wait 1");
        // Restoring purchases logs a failure with nothing to restore and leaves the minimum level
        // and spawn time unchanged.
        Assert.Contains("ononRestoreFail", log);
        Assert.Contains("nothing to restore", log);
        Assert.Equal(1, PlayerPrefsManager.MinLevel);
        Assert.Equal(10, PlayerPrefsManager.SpawnTime);
    }

    [Fact]
    public void PopupsAroundTheBoardAskForARatingShareTheHomeScreenAndAskBeforeQuitting()
    {
        Start(testMode: true);
        FinishTutorial();
        MergeNewCat(9);
        Assert.Contains("[PopupRateUs]", Host.Show());
        // The back key first closes whatever is open.
        Run("back");
        // Back first closes the open popup. Pressed again with nothing open, it asks to quit, and
        // Yes ends the game, so the host runs no more commands.
        Assert.DoesNotContain("[Popup", Host.Show());
        string log = Log("tap LDButtonShare", "wait 1");
        Assert.Contains("share image " + Path.Combine(DataDir, "ScreenShot.png") + " (file exists)", log);
        Run("back");
        Assert.Contains("[PopupQuitGame]", Host.Show());
        Run("tap ButtonYes");
        Assert.False(Host.Execute("show"));
    }

    [Fact]
    public void TestPanelAddsALevelCoinsAndACatOfATypedLevel()
    {
        // Without test mode the panel's buttons are absent.
        Assert.Null(Host.Find("ButtonAddLevel"));
        Start(testMode: true);
        FinishTutorial();
        float coins = GameInfo.Instance.Money;
        Run("tap ButtonAddLevel", "type InputFieldCoin 5000", "tap ButtonAddMoney");
        Assert.Equal(2, GameInfo.Instance.Level);
        // AddLevel raises the player to level 2 and 5000 coins arrive; the range allows for
        // earnings made during the taps.
        Assert.InRange(GameInfo.Instance.Money - coins, 5000, 5001);
        Run("type InputFieldLv 9", "tap ButtonSpawnCat", "open 1");
        Assert.Equal(9, Host.CatOn(1).Level);
    }
}
