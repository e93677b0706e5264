using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Coins, coins per second, player level and exp. Each setter writes through to PlayerPrefsManager
/// and refreshes the HUD; coins grow every frame by the cats' earnings.
/// </summary>
public class GameInfo : SingletonMono<GameInfo>
{
    [SerializeField]
    private Text TextMoney;

    [SerializeField]
    private Text TextMoneyEarn;

    [SerializeField]
    private Text TextLevel;

    [SerializeField]
    private Image ImageExp;

    private float money;
    private float moneyEarn;
    private int level;
    private float exp;

    public float Money
    {
        get
        {
            return money;
        }
        set
        {
            money = value;
            PlayerPrefsManager.Money = money;
            TextMoney.text = SystemTools.ToUnitString(money);
        }
    }

    /// <summary>
    /// The plain sum of the cats' coins per second (CatObjectGroup.SaveGroupState sets it).
    /// </summary>
    public float MoneyEarn
    {
        get
        {
            return moneyEarn;
        }
        set
        {
            moneyEarn = value;
            PlayerPrefsManager.MoneyEarn = moneyEarn;
            TextMoneyEarn.text = SystemTools.ToUnitString(moneyEarn) + "/s";
        }
    }

    /// <summary>
    /// A higher level may open stands (CatObjectGroup.RefreshCatStandList).
    /// </summary>
    public int Level
    {
        get
        {
            return level;
        }
        set
        {
            level = value;
            PlayerPrefsManager.Level = level;
            TextLevel.text = level.ToString();
            ImageExp.fillAmount = exp / NeedExp();
            SingletonMono<CatObjectGroup>.Instance.RefreshCatStandList();
        }
    }

    public float Exp
    {
        get
        {
            return exp;
        }
        set
        {
            exp = value;
            PlayerPrefsManager.Exp = exp;
            ImageExp.fillAmount = exp / NeedExp();
        }
    }

    void Update()
    {
        // Double while double money runs, and times the floating reward's boost.
        Money += MoneyEarn * (SingletonMono<GameSystem>.Instance.DoubleMoneyTime > 0 ? 2 : 1) * Singleton<HFloatingManager>.Instance.GetDurationMultiply() * Time.deltaTime;
    }

    /// <summary>
    /// Exp that the current level needs to rise: 10 at level 1, doubling each level.
    /// </summary>
    private float NeedExp()
    {
        return 10f * Mathf.Pow(2, level - 1);
    }

    /// <summary>
    /// Adds the exp of cat level index + 1 at once (from is where the cat appeared); enough exp
    /// raises the level.
    /// </summary>
    public void DoFlyExp(int index, Vector3 from)
    {
        Exp += Singleton<CatManager>.Instance.Exp(index + 1, 1);
        while (Exp >= NeedExp())
        {
            Exp -= NeedExp();
            Level++;
            PopupAchievement.Instance.UpdateReachLevel();
        }
    }

    public int GetGameMaxLevel()
    {
        return SingletonMono<AllCatSprite>.Instance.GetCatSpriteCount();
    }
}
