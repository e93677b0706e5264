/*
 * Plays the board's main jobs through the host's tap, drag, open and wait commands, then reads the
 * results back from Host.Show(), BoxOn, CatOn and the game singletons. Every test except the first
 * calls FinishTutorial first. That leaves a level-2 cat on stand 6 with stands 1-6 open, so the
 * counts below start from that board. CloneBox puts boxes of the given types on the free stands in
 * order, which is why "open 1", "open 2" and so on find them.
 */
using System.Linq;
using UnityEngine.UI;
using Xunit;

public class BoardJobTests : GameTest
{
    /// <summary>
    /// Counts the boxes on all twelve stands; BoxOn gives null for a stand without one.
    /// </summary>
    int Boxes()
    {
        return Enumerable.Range(1, 12).Count(n => Host.BoxOn(n) != null);
    }

    string Text(string name)
    {
        return Host.Find(name).GetComponent<Text>().text;
    }

    [Fact]
    public void TutorialLeadsFromTheFirstBoxToTheSpawnButtonAndEndsForGood()
    {
        // Until the tutorial ends the board reports "(stopped)". The steps then tap through the
        // tutorial as FinishTutorial does, checking the box on stand 5 and the two level-1 cats it
        // leaves on 5 and 6.
        Assert.Contains("(stopped)", Host.Show());
        Run("tap ButtonNext", "wait 1");
        Assert.Equal(1, Host.BoxOn(5).SpawnLevel);
        Run("tap ImageClickStep2", "wait 1", "tap ImageClickStep3", "wait 1");
        Assert.Equal(1, Host.CatOn(5).Level);
        Assert.Equal(1, Host.CatOn(6).Level);
        Run("drag 5 6");
        Assert.Contains("[PopupNewCat]", Host.Show());
        Run("tap ButtonClose", "wait 1", "tap ImageClickStep5", "wait 1");
        string shown = Host.Show();
        Assert.DoesNotContain("[PopupTutorial]", shown);
        Assert.DoesNotContain("(stopped)", shown);
        Assert.Contains("ButtonOptions", shown);
        // Restart quits and reloads from the same save folder, so the finished tutorial must not
        // come back.
        Restart();
        Assert.DoesNotContain("[PopupTutorial]", Host.Show());
    }

    [Fact]
    public void SpawnTimerDropsBoxesOnFreeStandsATapTakesASecondOffAndAFullBoardWaits()
    {
        FinishTutorial();
        float timer = SpawnBox.Instance.SpawnTimer;
        // One tap on the spawn button takes a second off the timer, within 0.05.
        Run("tap ButtonSpawnBox");
        Assert.Equal(timer - 1, SpawnBox.Instance.SpawnTimer, 0.05f);
        Run("wait 10");
        Assert.Equal(1, Boxes());
        // Stands 1-6 are open and the tutorial's cat holds stand 6, so five boxes fill the board.
        // "spawn full" then shows, and 30 more seconds add no sixth box and leave the cat at level
        // 2.
        Run("wait 60");
        Assert.Contains("spawn full", Host.Show());
        Run("wait 30");
        Assert.Equal(5, Boxes());
        Assert.Equal(2, Host.CatOn(6).Level);
    }

    [Fact]
    public void BoxesOpenIntoCatsASurpriseBoxSpinsAgainAfterAVideoAndAnOrnamentBoxGivesOrnaments()
    {
        FinishTutorial();
        SpawnBox.Instance.CloneBox(0, 1, 3);
        // Box types 0, 1 and 3 sit on stands 1-3: a plain box, a surprise box that opens a
        // spinning popup, and an ornament box.
        Run("open 1");
        Assert.Equal(1, Host.CatOn(1).Level);
        Run("open 2", "wait 2");
        string first = Text("PopupSlotBox/TextCatName");
        // While the video's spin runs the close button is gone. Afterwards the cat kept on stand 2
        // is one or two levels above the name first shown.
        Run("tap PopupSlotBox/ButtonUpgrade", "wait 1");
        Assert.Null(Host.Find("PopupSlotBox/ButtonClose"));
        Run("wait 2", "tap PopupSlotBox/ButtonClose");
        int level = Host.CatOn(2).Level;
        Assert.Contains(first, new[] { CatManager.Instance.Name(level - 1, 1), CatManager.Instance.Name(level - 2, 1) });
        Assert.Null(Host.BoxOn(2));
        Run("open 3", "wait 2");
        string ornament = Text("_txtName");
        Run("tap _btnClose");
        Assert.Null(Host.BoxOn(3));
        OrnamentManager ornaments = OrnamentManager.Instance;
        // The ornament named in the popup is now owned exactly once.
        Assert.Contains(ornaments.ornamentIds, id => ornaments.GetOrnament(id).name == ornament && ornaments.GetOwnedOrnament(id)?.totalCount == 1);
    }

    [Fact]
    public void DraggingACatOntoAnEqualCatMakesTheNextLevelAndANewLevelIsAnnounced()
    {
        FinishTutorial();
        SpawnBox.Instance.CloneBox(0, 0);
        Run("open 1", "open 2");
        float exp = GameInfo.Instance.Exp;
        // Two level-1 cats merge into a level 2 on the target stand and add that level's exp.
        // Level 2 is already known from the tutorial, so nothing is announced.
        Run("drag 1 2");
        Assert.Null(Host.CatOn(1));
        Assert.Equal(2, Host.CatOn(2).Level);
        Assert.Equal(exp + CatManager.Instance.Exp(2, 1), GameInfo.Instance.Exp);
        Assert.DoesNotContain("[PopupNewCat]", Host.Show());
        // Dropping this level 2 on the tutorial's level 2 on stand 6 makes a level 3, which is
        // new. The earnings are then that one cat's.
        Run("drag 2 6");
        Assert.Equal(3, Host.CatOn(6).Level);
        Assert.Contains("[PopupNewCat]", Host.Show());
        Assert.Equal(CatManager.Instance.Earn(3, 1), GameInfo.Instance.MoneyEarn);
    }

    [Fact]
    public void CoinsGrowByTheCatsEarningsAndEnoughExpRaisesTheLevelWhichOpensAStand()
    {
        FinishTutorial();
        SpawnBox.Instance.CloneBox(0, 0, 0, 0, 0);
        Run("open 1", "open 2", "open 3", "open 4", "open 5");
        Assert.Equal(1, GameInfo.Instance.Level);
        // Before the merge stands 7-12 are locked. The merge's exp raises the player to level 2,
        // which opens stand 7 and shows its popup.
        Assert.Contains("7-12 locked", Host.Show());
        Run("drag 1 2");
        Assert.Equal(2, GameInfo.Instance.Level);
        string shown = Host.Show();
        Assert.Contains("7 empty | 8-12 locked", shown);
        Assert.Contains("[PopupNewLandScript]", shown);
        // After the merge the cats earn 7 coins a second in all, so ten seconds add 70, within
        // 0.5.
        Assert.Equal(7f, GameInfo.Instance.MoneyEarn);
        float coins = GameInfo.Instance.Money;
        Run("wait 10");
        Assert.Equal(coins + 70, GameInfo.Instance.Money, 0.5f);
    }
}
