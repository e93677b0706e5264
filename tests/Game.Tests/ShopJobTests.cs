/*
 * Checks the shop through host commands: buying cats at rising prices, the timed gift box and its
 * video shortcut, the discount video, refusals when coins or board space run short, and the videos
 * while offline. OpenShop sets up every test: it finishes the tutorial, saves max level 5 and
 * restarts, then sets the coins and opens the shop.
 */
using UnityEngine.UI;
using Xunit;

public class ShopJobTests : GameTest
{
    float Coins => GameInfo.Instance.Money;

    /// <summary>
    /// After the tutorial, with the fifth cat level reached (the shop's first row, level 2, is
    /// buyable) and the given coins.
    /// </summary>
    void OpenShop(float coins)
    {
        FinishTutorial();
        // The restart after saving MaxLevel makes the game start with the fifth level reached, so
        // the shop's level-2 row can be bought.
        PlayerPrefsManager.MaxLevel = 5;
        Restart();
        GameInfo.Instance.Money = coins;
        Run("tap ButtonShop");
    }

    [Fact]
    public void BuyingACatInTheShopPaysItsPricePlacesItAndRaisesTheNextPrice()
    {
        OpenShop(1000);
        Run("tap ButtonBuy");
        Assert.Equal(2, Host.CatOn(1).Level);
        // Coin amounts are floats, so they are compared to within half a coin.
        Assert.Equal(1000 - 220f, Coins, 0.5f);
        Run("tap ButtonBuy");
        Assert.Equal(2, Host.CatOn(2).Level);
        // The second cat costs 264, which is 1.2 times the first price of 220.
        Assert.Equal(1000 - 220 - 264f, Coins, 0.5f);
    }

    [Fact]
    public void TheDailyGiftBoxIsFreeThenWaitsTwoHoursWhichAVideoShortens()
    {
        OpenShop(0);
        Run("tap ButtonGift");
        Assert.Equal(2, Host.BoxOn(1).Type);
        // The free gift gives a type-2 box and starts a 2:00:00 wait.
        Assert.Equal("2:00:00", Host.Find("TextTime").GetComponent<Text>().text);
        Run("tap ButtonGift", "wait 1");
        // The video tap cuts the wait by 30 minutes, leaving 1:29:59 after one second, and gives
        // no second box.
        Assert.Equal("1:29:59", Host.Find("TextTime").GetComponent<Text>().text);
        Assert.Null(Host.BoxOn(2));
        // Once the wait is over, the next start shows the shop's reminder.
        Run("away 5400", "wait 1");
        Restart();
        Assert.NotNull(Host.Find("ImageExclamationShop"));
    }

    [Fact]
    public void TheDiscountVideoTakesThirtyPercentOffForThreeHundredSecondsAlsoAcrossARestart()
    {
        OpenShop(1000);
        Run("tap ButtonDiscount", "wait 1", "tap ButtonDiscount", "wait 1");
        Assert.Contains("ButtonDiscount(off)", Host.Show());
        float coins = Coins;
        Run("tap ButtonBuy");
        // With the discount, 220 * 0.7 = 154 coins are paid.
        Assert.Equal(coins - 220 * 0.7f, Coins, 0.5f);
        Restart();
        Run("tap ButtonShop");
        ShopElement row = Host.Find("ButtonBuy").GetComponentInParent<ShopElement>();
        // After the restart the next price of 264 is still discounted to 184.8. Once the 300 s
        // have passed it goes back to 264.
        Assert.Equal(264 * 0.7f, row.Cost, 0.5f);
        Run("wait 300");
        Assert.Equal(264f, row.Cost, 0.5f);
    }

    [Fact]
    public void TheShopRefusesWithTooFewCoinsAndShowsNotEnoughLandOnAFullBoard()
    {
        OpenShop(100);
        Run("tap ButtonBuy");
        Assert.Null(Host.CatOn(1));
        Assert.Equal(100f, Coins, 0.5f);
        // After this call the buy below finds no free stand, as the popup shows.
        SpawnBox.Instance.CloneBox(0, 0, 0, 0, 0);
        GameInfo.Instance.Money = 1000;
        Run("tap ButtonBuy");
        Assert.Contains("[PopupNotEnoughLandScript]", Host.Show());
        Assert.Equal(1000f, Coins, 0.5f);
        Run("tap PopupNotEnoughLandScript/ButtonClose", "tap ButtonGift");
        Assert.Contains("[PopupNotEnoughLandScript]", Host.Show());
        // The gift video count stays 0 when there is no stand for the box.
        Assert.Equal(0, PlayerPrefsManager.ShopVideoGiftCount);
    }

    [Fact]
    public void OfflineTheShopVideosAreNotShownAndGiveNothing()
    {
        OpenShop(1000);
        Run("tap ButtonGift", "offline", "tap ButtonGift", "tap ButtonDiscount", "wait 1");
        // Offline, the gift video does not shorten the wait: after one second the timer still
        // reads 1:59.
        Assert.StartsWith("1:59:", Host.Find("TextTime").GetComponent<Text>().text);
        float coins = Coins;
        Run("tap ButtonBuy");
        // The full price of 220 is paid, so the discount video gave nothing while offline.
        Assert.Equal(coins - 220, Coins, 0.5f);
    }
}
