/*
 * Checks that a first launch opens the tutorial, and that after Restart the saved cat, the coins
 * and the finished tutorial all come back.
 */
using Xunit;

public class LaunchJobTests : GameTest
{
    [Fact]
    public void FirstLaunchStartsTheTutorialAndASavedGameComesBack()
    {
        Assert.Contains("[PopupTutorial]", Host.Show());
        FinishTutorial();
        GameInfo.Instance.Money = 1234;
        Restart();
        Assert.Equal(2, Host.CatOn(6).Level);
        Assert.Equal(1234f, GameInfo.Instance.Money, 0.5f);
        Assert.DoesNotContain("[PopupTutorial]", Host.Show());
    }
}
