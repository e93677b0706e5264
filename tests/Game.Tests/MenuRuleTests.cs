/*
 * Checks menu rules through the shared player helpers: when the rate-us popup appears as new cats
 * are merged, and that declining the quit popup leaves the game running.
 */
using Xunit;

public class MenuRuleTests : PlayerGameTest
{
    [Fact]
    public void RateUsIsAskedOnlyAfterTheListedNewCatsAndNoMoreOnceRated()
    {
        Start(testMode: true);
        FinishTutorial();
        MergeNewCat(10);
        Assert.DoesNotContain("[PopupRateUs]", Host.Show());
        MergeNewCat(13);
        // Log captures the console output, so the store link shows that the rate-us answer was
        // taken.
        Assert.Contains("market://details", Log("tap ButtonSure"));
        MergeNewCat(16);
        Assert.DoesNotContain("[PopupRateUs]", Host.Show());
        Assert.Equal(16, PlayerPrefsManager.MaxLevel);
    }

    [Fact]
    public void QuitPopupsNoKeepsTheGameGoing()
    {
        FinishTutorial();
        Run("back", "tap ButtonNo", "wait 1");
        Assert.DoesNotContain("[PopupQuitGame]", Host.Show());
        Assert.True(Host.Execute("show"));
    }
}
