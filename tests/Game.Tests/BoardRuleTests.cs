/*
 * Checks the board's rules by building exact boards: PutCat places cats of any level directly, and
 * Stands() reads the one-line summary of all twelve stands. A drop that cannot merge sends the cat
 * back. A merge past the highest level so far is announced. Auto-combine takes the lowest pair
 * first, and a board with no move left is cleared of its lowest cats. Restart checks what the save
 * keeps, and the offline command checks that video rewards give nothing.
 */
using System.Linq;
using UnityEngine.UI;
using Xunit;

public class BoardRuleTests : GameTest
{
    /// <summary>
    /// A cat of this level on stand n, made as the game makes one (no exp, nothing announced).
    /// </summary>
    void PutCat(int n, int level)
    {
        CatStand stand = Host.Stand(n);
        UnityEngine.Object.Instantiate(CatObjectGroup.Instance.CatPrefab).GetComponent<Cat>().SetCatData(level, stand.CatSit, stand.BoxSit);
        // Saving the group keeps the placed cat in the state that Restart reloads, which the
        // saved-board test relies on.
        CatObjectGroup.Instance.SaveGroupState();
    }

    string Stands()
    {
        // The second line of Show() is the stands line; the asserts compare it whole.
        return Host.Show().Split('\n')[1];
    }

    string Text(string name)
    {
        return Host.Find(name).GetComponent<Text>().text;
    }

    [Fact]
    public void ACatDroppedOnAnEmptyStandMovesAndOnAnotherLevelABoxALockedStandOrAtTheTopLevelGoesBack()
    {
        FinishTutorial();
        SpawnBox.Instance.CloneBox(0, 0);
        Run("open 1", "drag 1 3");
        Assert.Null(Host.CatOn(1));
        Assert.Equal(1, Host.CatOn(3).Level);
        // The level-1 cat on stand 3 is dropped onto a level-2 cat, then onto a box, then onto
        // locked stand 7. Each drop leaves it on stand 3.
        Run("drag 3 6", "drag 3 2", "drag 3 7");
        Assert.Equal("stands: 1 empty | 2 box normal 1 | 3 cat 1 | 4 empty | 5 empty | 6 cat 2 | 7-12 locked", Stands());
        // A rejected drop puts the cat back at its seat's local origin.
        Assert.Equal(UnityEngine.Vector3.zero, Host.CatOn(3).transform.localPosition);
        PutCat(4, 44);
        PutCat(5, 44);
        // Level 44 is the top level, so two of them do not merge and both stay.
        Run("drag 4 5");
        Assert.Equal(44, Host.CatOn(4).Level);
        Assert.Equal(44, Host.CatOn(5).Level);
    }

    [Fact]
    public void AMergePastTheHighestLevelSoFarIsAnnouncedAndTheFifthOpensTheShop()
    {
        FinishTutorial();
        PutCat(1, 4);
        PutCat(2, 4);
        // Two level-4 cats make a level 5, higher than any so far. That shows PopupNewCat and
        // widens the shown range to lv1-5.
        Run("drag 1 2");
        Assert.Contains("[PopupNewCat]", Host.Show());
        Assert.Contains("cats lv1-5", Host.Show());
        Run("tap PopupNewCat/ButtonClose");
        string shown = Host.Show();
        Assert.Contains("[PopupShopTips]", shown);
        // Closing the popup shows the shop tips and enables the shop button. The optional "#digit"
        // in the pattern covers numbered duplicate names.
        Assert.DoesNotMatch(@"ButtonShop(#\d)?\(off\)", shown);
        Run("tap PageClick/ButtonShop");
        Assert.Contains("ButtonBuy", Host.Show());
    }

    [Fact]
    public void AutoCombineMergesTheLowestPairFirstAndStopsWhenItsTimeIsOut()
    {
        FinishTutorial();
        PutCat(1, 3);
        PutCat(2, 3);
        PutCat(3, 1);
        PutCat(4, 1);
        Run("tap _btnCombine", "tap PopupAutoCombine/ButtonDoIt");
        // Waits in 0.03 s steps, at most 30 of them, until the video has started the auto-combine
        // timer.
        for (int frames = 0; GameSystem.Instance.AutoCombineTime == 0 && frames < 30; frames++)
        {
            Run("wait 0.03");
        }
        // Only the first merge has run: the level-1 pair on stands 3 and 4 became a level 2 on 3,
        // while the level-3 pair on 1 and 2 waits.
        Assert.Equal("stands: 1 cat 3 | 2 cat 3 | 3 cat 2 | 4 empty | 5 empty | 6 cat 2 | 7-12 locked", Stands());
        // After 180 s the auto-combine is over. Two new boxes opened into level-1 cats therefore
        // stay unmerged.
        Run("wait 180");
        Assert.DoesNotContain("auto-combine", Host.Show());
        int[] boxes = Enumerable.Range(1, 6).Where(n => Host.BoxOn(n) != null).Take(2).ToArray();
        Run("open " + boxes[0], "open " + boxes[1], "wait 2");
        Assert.Equal(1, Host.CatOn(boxes[0]).Level);
        Assert.Equal(1, Host.CatOn(boxes[1]).Level);
    }

    [Fact]
    public void WithNoMoveLeftTheTipsRemoveTheFiveLowestCats()
    {
        FinishTutorial();
        PutCat(1, 3);
        PutCat(2, 4);
        PutCat(3, 5);
        PutCat(4, 6);
        SpawnBox.Instance.CloneBox(0);
        Run("open 5");
        // Levels 3, 4, 5, 6, 1 and 2 now fill stands 1-6 with no equal pair and no free stand, so
        // the no-move popup shows.
        Assert.Contains("[PopupNoMoreMoveScript]", Host.Show());
        Run("tap PopupNoMoreMoveScript/ButtonClose");
        // Closing it removes the five lowest cats, levels 1 to 5. Only the level 6 on stand 4 is
        // left, and the earnings become that cat's.
        Assert.Equal("stands: 1 empty | 2 empty | 3 empty | 4 cat 6 | 5 empty | 6 empty | 7-12 locked", Stands());
        Assert.Equal(CatManager.Instance.Earn(6, 1), GameInfo.Instance.MoneyEarn);
    }

    [Fact]
    public void ASavedBoardComesBackWithItsCatsAndEachBoxWithItsTypeAndLevel()
    {
        FinishTutorial();
        SpawnBox.Instance.CloneBox(0, 1, 2, 3);
        PutCat(5, 7);
        string stands = Stands();
        Restart();
        // Boxes of types 0-3 on stands 1-4 and a level-7 cat on stand 5 come back exactly. The
        // ornament box opened on stand 4 stays gone after the next restart.
        Assert.Equal(stands, Stands());
        Run("open 4", "wait 2", "tap _btnClose");
        Restart();
        Assert.Null(Host.BoxOn(4));
    }

    [Fact]
    public void EarningsAreDoubledByDoubleMoneyAndMultipliedByTheFloatingReward()
    {
        FinishTutorial();
        HFloatingManager.Instance.ApplyReward(HFloatingManager.Type.Duration);
        float coins = GameInfo.Instance.Money;
        Run("wait 1");
        // The Duration reward makes the base 2 coins a second five times as much. Double money
        // doubles that again, to 20 a second, while the shown per-second figure stays at 2.00.
        Assert.Equal(coins + 2 * 5, GameInfo.Instance.Money, 0.1f);
        Run("tap ButtonDoubleMoney", "tap PopupDoubleMoney/ButtonDoIt", "wait 1");
        coins = GameInfo.Instance.Money;
        Run("wait 1");
        Assert.Equal(coins + 2 * 2 * 5, GameInfo.Instance.Money, 0.1f);
        Assert.Contains("(+2.00/s)", Host.Show());
    }

    [Fact]
    public void LevelUpsOpenOneStandEachUpToAllTwelve()
    {
        FinishTutorial();
        GameInfo.Instance.Level = 8;
        // Stands 1-6 are open at level 1 and each level opens one more. So level 7 reaches twelve,
        // and level 8 has none left to open.
        Assert.Equal(12, CatObjectGroup.Instance.CatStandList.Count);
        Assert.EndsWith("11 empty | 12 empty", Stands());
        Assert.Contains("[PopupNewLandScript]", Host.Show());
    }

    [Fact]
    public void OfflineTheBoxVideosAreNotShownAndGiveNothing()
    {
        FinishTutorial();
        SpawnBox.Instance.CloneBox(1, 3);
        // With a surprise box on stand 1 and an ornament box on stand 2, the game goes offline.
        // The upgrade video then leaves the cat at the level first shown, and the play button adds
        // no ornament beyond the box's own one.
        Run("open 1", "wait 2", "offline");
        string first = Text("PopupSlotBox/TextCatName");
        Run("tap PopupSlotBox/ButtonUpgrade", "wait 3", "tap PopupSlotBox/ButtonClose");
        Assert.Equal(first, CatManager.Instance.Name(Host.CatOn(1).Level, 1));
        Run("open 2", "wait 2", "tap _btnPlay", "wait 3", "tap _btnClose");
        OrnamentManager ornaments = OrnamentManager.Instance;
        Assert.Equal(1, ornaments.ornamentIds.Sum(id => ornaments.GetOwnedOrnament(id)?.totalCount ?? 0));
    }
}
