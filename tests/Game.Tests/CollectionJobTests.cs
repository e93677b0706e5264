/*
 * Walks the album's three pages, achievements, photo book and ornament book, as a player taps
 * through them after the tutorial.
 */
using System.IO;
using Xunit;

public class CollectionJobTests : PlayerGameTest
{
    [Fact]
    public void AchievementsShowTheSixCountersAndClaimAReachedTiersOrnament()
    {
        FinishTutorial();
        // Level 3 completes the first tier of the level row, whose reward is ornament 100102.
        // After claiming it, the row shows the next tier's 3/6.
        GameInfo.Instance.Level = 3;
        Run("tap ButtonAlbum", "tap AchievementButton", "wait 1");
        string rows = Host.Show();
        // Taps, player level, cats bought, boxes opened, merges, highest cat, as the tutorial left them.
        foreach (string progress in new[] { "0/50", "3/3", "0/10", "2/50", "1/30", "2/10" })
        {
            Assert.Contains("\"" + progress + "\"", rows);
        }
        Run("tap AchievementElementList1/ButtonReward");
        Assert.Equal(1, OrnamentManager.Instance.GetOwnedOrnament(100102).totalCount);
        Assert.Contains("\"3/6\"", Host.Show());
    }

    [Fact]
    public void PhotoBookOpensADiscoveredCatsPageAndSharesItAsAScreenshot()
    {
        FinishTutorial();
        Run("tap ButtonAlbum", "tap ElementBack#3");
        // Cat level 3 has not been reached, so its page does not open; level 2's page does and
        // shows that cat's name.
        Assert.DoesNotContain("[PopupSharePhoto]", Host.Show());
        Run("tap ElementBack#2", "wait 1");
        Assert.Contains("[PopupSharePhoto] \"" + CatManager.Instance.Name(2, 1) + "\"", Host.Show());
        string log = Log("tap PopupSharePhoto/ButtonShare", "wait 1");
        // Sharing writes ScreenShot.png into the save folder before the share is logged.
        Assert.Contains("share image " + Path.Combine(DataDir, "ScreenShot.png") + " (file exists)", log);
        Run("tap PopupPhotoBook/ButtonNext");
        Assert.Contains("\"11\"", Host.Show());
    }

    [Fact]
    public void OrnamentBookListsTheOrnamentsAndOpensAnOrnamentsPage()
    {
        FinishTutorial();
        // Two copies of 100101 show as collected, while a locked ornament's row shows its unlock
        // text. Tapping the owned one opens its info page.
        OrnamentManager.Instance.ReceiveOrnament(100101, 2);
        Run("tap ButtonAlbum", "tap _btnOrnamentTag", "wait 1");
        string book = Host.Show();
        Assert.Contains("\"小铃铛\" \"已收集 2 个\"", book);
        Assert.Contains("\"小草帽\" \"猫咪达到 8 级解锁\"", book);
        Run("tap Ornament100101");
        Assert.Contains("[PopupOrnamentInfo] \"小铃铛\" \"挂在脖子上，走一步响一声。\" \"已收集 2 个\"", Host.Show());
    }
}
