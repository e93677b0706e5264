/*
 * Checks the rules behind achievements and ornaments by calling the game's public methods directly
 * and reading the UI or saved prefs back. The exclamation mark appears on a newly reached tier,
 * and claims persist across Restart. Each counter's update method refreshes its row. Ornaments
 * take copies up to a cap that depends on their rarity and on the highest cat reached.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CollectionRuleTests : PlayerGameTest
{
    [Fact]
    public void AReachedTierShowsTheExclamationOnceAndStaysClaimedAfterARestart()
    {
        FinishTutorial();
        Assert.Null(Host.Find("ImageExclamationAchievement"));
        // Two level-5 cats' exp: player level 3, the first tier of the level achievement.
        GameInfo.Instance.DoFlyExp(4, Vector3.zero);
        GameInfo.Instance.DoFlyExp(4, Vector3.zero);
        Assert.NotNull(Host.Find("ImageExclamationAchievement"));
        // Hidden as the achievement menu button does; reaching no new tier does not bring it back.
        PageClick.Instance.HideExclamationAchievement();
        // Claiming the reached tier does not bring the mark back.
        Run("tap ButtonAlbum", "tap AchievementButton", "tap AchievementElementList1/ButtonReward");
        Assert.Null(Host.Find("ImageExclamationAchievement"));
        Restart();
        // After a restart, row 1's saved state reads 2, and a second claim adds no copy of the
        // reward.
        Assert.Equal(2, PlayerPrefsManager.AchievementGetState[1].Get1);
        Assert.Equal(1, OrnamentManager.Instance.GetOwnedOrnament(100102).totalCount);
        Run("tap ButtonAlbum", "tap AchievementButton", "tap AchievementElementList1/ButtonReward");
        Assert.Equal(1, OrnamentManager.Instance.GetOwnedOrnament(100102).totalCount);
    }

    [Fact]
    public void EachAchievementCounterRefreshesItsOwnRow()
    {
        FinishTutorial();
        Run("tap ButtonAlbum", "tap AchievementButton");
        PopupAchievement achievements = PopupAchievement.Instance;
        PlayerPrefsManager.TapBox = 7;
        // The prefs are set and each update is called, and the rows show the results in order. The
        // tutorial's two opened boxes and one merge each go up by one, to 3/50 and 2/30.
        achievements.AddTapBox();
        GameInfo.Instance.Level = 2;
        achievements.UpdateReachLevel();
        achievements.AddBuyCatTimes();
        achievements.AddOpenBoxes();
        achievements.AddFuseTimes();
        PlayerPrefsManager.MaxLevel = 4;
        achievements.UpdateReachCatLevel();
        string[] rows = { "7/50", "2/3", "1/10", "3/50", "2/30", "4/10" };
        for (int i = 0; i < rows.Length; i++)
        {
            Assert.Equal(rows[i], Host.Find("AchievementElementList" + i + "/TextProgress").GetComponent<Text>().text);
        }
    }

    [Fact]
    public void OrnamentsTakeCopiesOnceTheirCatIsReachedAndUpToTheCapOfTheirRarity()
    {
        FinishTutorial();
        OrnamentManager ornaments = OrnamentManager.Instance;
        // Ornament 100103 cannot take copies yet.
        Assert.False(ornaments.CanUpgrade(100103));
        // A common ornament has five levels (1 + 2 + 3 + 4 + 5 copies), a rare one three (1 + 2 + 3).
        ornaments.ReceiveOrnament(100101, 14);
        Assert.True(ornaments.CanUpgrade(100101));
        // The fifteenth copy of 100101 fills its 1+2+3+4+5 cap. That leaves 100102 as the only one
        // RandomCanUpgradeOrnament picks, and once 100102 is full too it returns 0.
        ornaments.ReceiveOrnament(100101, 1);
        Assert.False(ornaments.CanUpgrade(100101));
        Assert.Equal(100102, ornaments.RandomCanUpgradeOrnament());
        ornaments.ReceiveOrnament(100102, 15);
        Assert.False(ornaments.IsCanUpgradeOrnaments());
        Assert.Equal(0, ornaments.RandomCanUpgradeOrnament());
        PlayerPrefsManager.MaxLevel = 6;
        // With cat level 6 reached, the rare 100301 takes 5 copies and is full at the sixth,
        // 1+2+3.
        ornaments.ReceiveOrnament(100301, 5);
        Assert.True(ornaments.CanUpgrade(100301));
        ornaments.ReceiveOrnament(100301, 1);
        Assert.False(ornaments.CanUpgrade(100301));
        // A locked ornament's row does not open its page.
        Run("tap ButtonAlbum", "tap _btnOrnamentTag", "tap Ornament100201");
        Assert.DoesNotContain("[PopupOrnamentInfo]", Host.Show());
    }
}
