using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One shop row: a cat level with its icon, name and price. Buying takes the price, puts a cat of
/// that level on the first empty stand and makes the next one of that level dearer.
/// </summary>
public class ShopElement : MonoBehaviour
{
    [SerializeField]
    private Image ImageCat;

    [SerializeField]
    private Text TextName;

    [SerializeField]
    private Text TextCost;

    [SerializeField]
    private GameObject ButtonBuy;

    [SerializeField]
    private GameObject ImageLock;

    /// <summary>
    /// Each purchase of a level makes the next one 20% dearer.
    /// </summary>
    private const float COST_GROWTH = 1.2f;

    private int Level;

    private ShopElementState State = ShopElementState.Lock;

    private float cost;

    /// <summary>
    /// The setter shows the price; PopupShop multiplies it by 0.7 for a discount and divides it back.
    /// </summary>
    public float Cost
    {
        get
        {
            return cost;
        }
        set
        {
            cost = value;
            TextCost.text = SystemTools.ToUnitString(cost);
        }
    }

    void Awake()
    {
        // Listened to from Awake, so a row is buyable as soon as the shop shows it.
        EventTriggerListener.Get(ButtonBuy).onClick += OnClickEvent;
    }

    /// <summary>
    /// Fills a locked row; its price is the table's price raised once per earlier purchase.
    /// </summary>
    public void SetShopElement(int level, int buyTimes, Sprite sprite)
    {
        Level = level;
        ImageCat.sprite = sprite;
        TextName.text = Singleton<CatManager>.Instance.Name(Level, 1);
        Cost = Singleton<CatManager>.Instance.Cost(Level, 1) * Mathf.Pow(COST_GROWTH, buyTimes);
        SetShopState(ShopElementState.Lock);
    }

    public void SetShopState(ShopElementState state)
    {
        State = state;
        ButtonBuy.SetActive(State == ShopElementState.CanBuy);
        ImageLock.SetActive(State != ShopElementState.CanBuy);
    }

    private void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonBuy) && State == ShopElementState.CanBuy)
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.ShopButtons);
            // Too few coins: nothing happens.
            if (SingletonMono<GameInfo>.Instance.Money < Cost)
            {
                return;
            }
            if (!SpawnBox.Instance.CheckStandHasEmpty(1))
            {
                SingletonMono<PopupManager>.Instance.ShowPopupNotEnoughLand();
                return;
            }

            for (int i = 0; i < SingletonMono<CatObjectGroup>.Instance.CatStandList.Count; i++)
            {
                CatStand catStand = SingletonMono<CatObjectGroup>.Instance.CatStandList[i];
                if (catStand.CatSit.childCount <= 0 && catStand.BoxSit.childCount <= 0)
                {
                    GameObject cat = Instantiate(SingletonMono<CatObjectGroup>.Instance.CatPrefab);
                    cat.GetComponent<Cat>().SetCatData(Level, catStand.CatSit, catStand.BoxSit);
                    break;
                }
            }
            SingletonMono<GameInfo>.Instance.Money -= Cost;

            List<int> buyTimes = PlayerPrefsManager.BuyTimes;
            buyTimes[Level - 1]++;
            PlayerPrefsManager.BuyTimes = buyTimes;
            // The next price keeps the discount while it runs, as PopupShop divides it back after.
            Cost = Singleton<CatManager>.Instance.Cost(Level, 1) * Mathf.Pow(COST_GROWTH, buyTimes[Level - 1]);
            if (SingletonMono<GameSystem>.Instance.ShopDiscountTime > 0)
            {
                Cost *= 0.7f;
            }

            PopupAchievement.Instance.AddBuyCatTimes();
            Singleton<HDailyTaskManager>.Instance.IncProgress(HDailyTaskManager.Type.BuyCat, 0);
            SingletonMono<CatObjectGroup>.Instance.SaveGroupState();
            SingletonMono<CatObjectGroup>.Instance.CheckNoMoreMove();
        }
    }
}
