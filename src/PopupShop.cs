/*
 * Runs a shop popup with one row per cat level, plus a timed video gift button, a free-gift button
 * and a discount button, which are driven by video ads. Start wires the four buttons to
 * OnClickEvent, creates the rows, fills them from PlayerPrefsManager.BuyTimes, then unlocks rows
 * by the player's max level. GameSystem owns the timers and pushes the remaining seconds back
 * through SetVideoGiftStatus, SetFreeGiftText and SetDiscountTimeText. The gift button's click
 * branches on the status text those calls wrote. Every gift places a box on the first empty cat
 * stand through CloneBox.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class PopupShop : Popup
{

    [SerializeField]
    private GameObject ShopElementGameObject;
    [SerializeField]
    private RectTransform ScrollViewContent;
    [SerializeField]
    private Sprite[] SpriteButtonGift = new Sprite[2];
    [SerializeField]
    private GameObject BoxPrefab;
    [SerializeField]
    private GameObject ButtonGift;
    [SerializeField]
    private Image ImageButtonGift;
    [SerializeField]
    private Button ButtonGiftScript;
    [SerializeField]
    private Text TextTime;
    [SerializeField]
    private RectTransform RectTransformLock;
    [SerializeField]
    private RectTransform RectTransformTextTime;

    [SerializeField]
    private GameObject ButtonClose;
    [SerializeField]
    private List<ShopElement> ShopElementList = new List<ShopElement>();
    [SerializeField]
    private RectTransform RectTransformLight;
    [SerializeField]
    private Canvas CanvasMoneyGroup;
    [SerializeField]
    private Button ButtonDiscount;
    [SerializeField]
    private Text DiscountTime;
    [SerializeField]
    private Image ImageButtonDicount;
    [SerializeField]
    private Sprite[] SpriteButtonDiscount = new Sprite[2];
    [SerializeField]
    private GameObject ImageDiscountClock;
    [SerializeField]
    private Image ImageDiscountAd;
    [SerializeField]
    private Sprite[] SpriteDiscountAd = new Sprite[2];
    [SerializeField]
    private GameObject GiftGroup;
    [SerializeField]
    private Text GiftStatus;
    [SerializeField]
    private GameObject ImageClock;
    [SerializeField]
    private GameObject ImageAd;
    [SerializeField]
    private GameObject ButtonFreeGift;
    [SerializeField]
    private Text TextFreeGift;


    /// <summary>
    /// Next row index that the parameterless UnlockShopElement makes buyable; it starts at 1
    /// because row 0 is controlled by MinLevel instead.
    /// </summary>
    private int UnlockIndex = 1;

    /// <summary>
    /// These labels are also state keys: SetVideoGiftStatus writes one into GiftStatus, and
    /// OnClickEvent compares GiftStatus.text against the same fields.
    /// </summary>
    private string StringSpeedUp = "加速打开";
    private string StringOpenNow = "立即打开";
    private string StringFreeGift = "立即领取";
    private static PopupShop instance = null;
    public static PopupShop Instance
    {
        get
        {
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    void Awake()
    {
        // Stored in Awake so other code can reach the popup before Start runs; a second PopupShop
        // would overwrite it.
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        AddClickEvent(ButtonGift, OnClickEvent);
        AddClickEvent(ButtonClose, OnClickEvent);
        AddClickEvent(ButtonFreeGift, OnClickEvent);
        AddClickEvent(ButtonDiscount.gameObject, OnClickEvent);

        // The rows must exist before the data and unlock passes index into ShopElementList.
        SpawnShopElement();
        SetShopElementData();
        CheckLevelUnlock();
    }

    /// <summary>
    /// Acts only when MinLevel is at least 2; the new row is moved first in the scroll content so
    /// it shows at the top.
    /// </summary>
    void AddWhiteCat()
    {
        if (PlayerPrefsManager.MinLevel >= 2)
        {
            var shopElementObject = Instantiate(ShopElementGameObject);
            shopElementObject.transform.SetParent(ScrollViewContent, false);
            shopElementObject.transform.SetAsFirstSibling();
            ShopElementList.Add(shopElementObject.GetComponent<ShopElement>());
            ShopElementList[0].SetShopElement(1, PlayerPrefsManager.BuyTimes[1], SingletonMono<AllCatSprite>.Instance.GetCatSprite(1));
        }
    }

    void SpawnShopElement()
    {
        GameObject shopElementObject = null;

        // Creates GetGameMaxLevel() - 5 rows, e.g. a max level of 30 gives rows for i = 1..25; a
        // max level of 5 or less creates none.
        for (int i = 1, max = SingletonMono<GameInfo>.Instance.GetGameMaxLevel() - 5; i <= max; i++)
        {
            shopElementObject = Instantiate(ShopElementGameObject);
            shopElementObject.transform.SetParent(ScrollViewContent, false);
            ShopElementList.Add(shopElementObject.GetComponent<ShopElement>());
        }
        // The template is hidden only after cloning, so the clones keep its active state while it
        // no longer shows as a row.
        ShopElementGameObject.SetActive(false);
    }

    private void SetShopElementData() 
    {
        // Zero-filled list sized to the row count. If 3 counts are saved and there are 25 rows,
        // the 3 are copied, the other 22 stay 0, and the result is saved back. The BuyTimes[i]
        // lookup below then stays in range. A longer saved list is left as is.
        List<int> paddedBuyTimes = new List<int>(new int[ShopElementList.Count]);
        if (PlayerPrefsManager.BuyTimes.Count < ShopElementList.Count)
        {
            for (int i = 0; i < ShopElementList.Count; i ++)
            {
                if (i < PlayerPrefsManager.BuyTimes.Count)
                {                   
                    paddedBuyTimes[i] = PlayerPrefsManager.BuyTimes[i];
                }    
            }
            PlayerPrefsManager.BuyTimes = paddedBuyTimes;
        }
        for (int i = 0; i < ShopElementList.Count; i ++)
        {
            // Row i stands for cat level i + 1, with that level's purchase count and sprite.
            ShopElementList[i].SetShopElement((i + 1), PlayerPrefsManager.BuyTimes[i], SingletonMono<AllCatSprite>.Instance.GetCatSprite(i + 1));
            // A discount already running when the rows are built cuts each cost to 70%, the same
            // factor as OnShowDiscountVideoSuccess. For example, 1000 becomes 700, and
            // OnShopDiscountTimeFinish's division by 0.7 brings it back to about 1000.
            if (SingletonMono<GameSystem>.Instance.ShopDiscountTime > 0)
            {
                ShopElementList[i].Cost *= 0.7f;
            }
            // Row 0 is shown only when MinLevel > 1 and is always buyable, because the unlock
            // passes start at index 1.
            if (i == 0)
            {
                ShopElementList[i].gameObject.SetActive((PlayerPrefsManager.MinLevel > 1));
                ShopElementList[i].SetShopState(ShopElementState.CanBuy);
            }
        }
    }

    /// <summary>
    /// Each level from 5 up to MaxLevel, capped at the game's max level, unlocks the next row,
    /// except levels 7 and 11. For example, MaxLevel 12 covers 8 levels, minus 2 = 6 unlocks (rows
    /// 1–6). This advances the shared UnlockIndex, so a second call would continue past the earlier
    /// unlocks.
    /// </summary>
    void CheckLevelUnlock()
    {
        if (PlayerPrefsManager.MaxLevel < 5)
        {
            return;
        }
        for (int i = 5; i <= PlayerPrefsManager.MaxLevel; i++)
        {
            if (i > SingletonMono<GameInfo>.Instance.GetGameMaxLevel())
            {
                break;
            }
            if (i != 7 && i != 11)
            {
                UnlockShopElement();
            }
        }
    }

    /// <summary>
    /// Successive calls unlock rows 1, 2, 3, … in order.
    /// </summary>
    void UnlockShopElement()
    {
        ShopElementList[UnlockIndex].SetShopState(ShopElementState.CanBuy);
        UnlockIndex++;
    }

    /// <summary>
    /// Rebuilds the unlock state from scratch for the given level, using the same skip rule as
    /// CheckLevelUnlock, but keeps its own counter, leaving UnlockIndex unchanged.
    /// </summary>
    public void UnlockShopElement(int level)
    {
        int unlockIndex = 1;

        // Example: level 8 counts levels 5, 6 and 8, so rows 1–3 become buyable.
        for (int i = 5; i <= level; i++)
        {
            if (i != 7 && i != 11)
            {
                ShopElementList[unlockIndex].SetShopState(ShopElementState.CanBuy);
                unlockIndex++;
            }
        }
    }

    /// <summary>
    /// Besides sliding in and refreshing the daily gift, this moves the money canvas onto the
    /// "Popup" sorting layer so it draws above the popup; the close branch of OnClickEvent reverses
    /// this.
    /// </summary>
    public void ShowShop()
    {
        MoveInScreen();
        if (PlayerPrefsManager.MinLevel > 1)
        {
            ShopElementList[0].gameObject.SetActive(true);
            ShopElementList[0].SetShopState(ShopElementState.CanBuy);
        }
        CheckDailyFreeGift();
        // The shop's exclamation mark is hidden when either gift timer is running or the level is
        // below 3; otherwise it is left as it was.
        if (PlayerPrefsManager.VideoGiftTime != 0 || PlayerPrefsManager.Level < 3 || PlayerPrefsManager.FreeGiftTime != 0)
        {
            SingletonMono<PageClick>.Instance.HideExclamationShop();
        }
        CanvasMoneyGroup.overrideSorting = true;
        CanvasMoneyGroup.sortingLayerName = "Popup";
        Debug.Log("ShopFreeGiftCount:" + PlayerPrefsManager.ShopVideoGiftCount);
    }

    public void CheckDailyFreeGift()
    {
        // Converting ticks to TimeSpans lets the two times be subtracted. Days truncates toward
        // zero and Abs covers a clock set back, so anything under 24 hours either way counts as
        // the same day: 23 h gives Days 0 (same day), 25 h gives Days 1 (reset).
        TimeSpan giftTime = new TimeSpan(PlayerPrefsManager.ShopVideoGiftDate.Ticks);
        TimeSpan nowTime = new TimeSpan(UnbiasedTime.Instance.Now().Ticks);
        TimeSpan elapsedTime = nowTime.Subtract(giftTime);
        Debug.Log("CurrenTime:" + giftTime.ToString() + "//LocalStateTime:" + nowTime.ToString() + "SubDays:" + elapsedTime);
        if (Mathf.Abs(elapsedTime.Days) < 1)
        {
            // On the same day, more than two claims swap the video gift button for the free-gift
            // button.
            if (PlayerPrefsManager.ShopVideoGiftCount > 2)
            {
                ButtonFreeGift.SetActive(true);
                ChangeButtonGiftState(false);
            }
            else
            {
                ButtonFreeGift.SetActive(false);
                ChangeButtonGiftState(true);
            }
            Debug.Log("GetFreeGiftCount:" + PlayerPrefsManager.ShopVideoGiftCount);
        }
        else
        {
            // Once a day has passed, the claim count, both GameSystem gift timers and the stored
            // date are reset, and the free-gift button is hidden again.
            PlayerPrefsManager.ShopVideoGiftCount = 0;
            SingletonMono<GameSystem>.Instance.VideoGiftTime = 0;
            SingletonMono<GameSystem>.Instance.FreeGiftTime = 0;
            PlayerPrefsManager.ShopVideoGiftDate = UnbiasedTime.Instance.Now();
            ButtonFreeGift.SetActive(false);
            ChangeButtonGiftState(true);
        }
    }

    /// <summary>
    /// Ad slot 6 is the one the gift button's videos use, so the button stays hidden while no video
    /// is loaded.
    /// </summary>
    void ChangeButtonGiftState(bool visible)
    {
        bool canShow = PrironorAdController.GetInstance().IsVideoAdReady(6);
        ButtonGift.SetActive(visible && canShow);
    }

    /// <summary>
    /// Remaining seconds choose the status: above 1800 gives StringSpeedUp, 1–1800 gives
    /// StringOpenNow, 0 gives StringFreeGift, and a negative value leaves it unchanged. For
    /// example, 2000 shows speed-up, and one speed-up video leaves 200, which shows open-now.
    /// </summary>
    public void SetVideoGiftStatus(int time)
    {
        TextTime.text = time > 0 ? SystemTools.TimeString(time) : string.Empty;
        ImageClock.SetActive(time > 0 ? true : false);
        ImageAd.SetActive(time > 0 ? true : false);
        if (time > 1800)
        {
            GiftStatus.text = StringSpeedUp;
        }
        else if (time <= 1800 && time >= 1)
        {
            GiftStatus.text = StringOpenNow;
        }
        else if (time == 0)
        {
            GiftStatus.text = StringFreeGift;
        }
    }

    /// <summary>
    /// While counting down, the button shows the time, uses sprite 1 and is disabled; at 0 it shows
    /// StringFreeGift and sprite 0 and is enabled. OnClickEvent checks this enabled flag before
    /// granting a gift.
    /// </summary>
    public void SetFreeGiftText(int time)
    {
        TextFreeGift.text = time > 0 ? SystemTools.TimeString(time) : StringFreeGift;
        ButtonFreeGift.GetComponent<Button>().enabled = time > 0 ? false : true;
        ButtonFreeGift.GetComponent<Image>().sprite = SpriteButtonGift[time > 0 ? 1 : 0];
    }

    /// <summary>
    /// Same pattern for the discount button: a clock, sprite index 1 and no clicks while time &gt;
    /// 0.
    /// </summary>
    public void SetDiscountTimeText(int time)
    {
        DiscountTime.text = time > 0 ? SystemTools.TimeString(time) : string.Empty;
        ImageDiscountClock.SetActive(time > 0 ? true : false);
        ImageButtonDicount.sprite = SpriteButtonDiscount[time > 0 ? 1 : 0];
        ImageButtonDicount.raycastTarget = time > 0 ? false : true;
        ImageDiscountAd.sprite = SpriteDiscountAd[time > 0 ? 1 : 0];
        ButtonDiscount.GetComponent<Button>().enabled = time > 0 ? false : true;
    }

    /// <summary>
    /// Buttons are told apart by comparing the GameObject that AddClickEvent passes in.
    /// </summary>
    void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonClose))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // Undoes the canvas sorting change made in ShowShop.
            CanvasMoneyGroup.overrideSorting = false;
            CanvasMoneyGroup.sortingLayerName = "UI";
            MoveOutScreen();
        }
        else if (gameObjectClick.Equals(ButtonDiscount.gameObject))
        {
            // The discount uses ad slot 5; objIndex 0 routes the reward to
            // OnShowDiscountVideoSuccess.
            ShowVideoAd(5,0);
        }
        else if (gameObjectClick.Equals(ButtonGift))
        {
            if (!string.IsNullOrEmpty(GiftStatus.text))
            {
                if (GiftStatus.text.Equals(StringSpeedUp))
                {
                    ShowVideoAd(6, 1);
                }
                else if (GiftStatus.text.Equals(StringOpenNow))
                {
                    // With two or more claims today, the open-now reward is granted without a
                    // video; otherwise a slot-6 video is required first.
                    if (PlayerPrefsManager.ShopVideoGiftCount >= 2)
                    {
                        OnShowOpenNowVideoSuccess();
                    }
                    else
                    {
                        if (PlayerPrefsManager.ShopVideoGiftCount <= 1)
                        {
                            ShowVideoAd(6, 2);
                        }
                    }
                }
                else if (GiftStatus.text.Equals(StringFreeGift))
                {
                    // The day's first claim goes through OnGetDailyFreeGift, which starts the
                    // video gift timer; later claims use the open-now path.
                    if (PlayerPrefsManager.ShopVideoGiftCount >= 2)
                    {
                        OnShowOpenNowVideoSuccess();
                    }
                    else
                    {
                        OnGetDailyFreeGift();
                    }
                }
            }
            else
            {
                Debug.Log(GiftStatus.text);
            }

        }
        else if (gameObjectClick.Equals(ButtonFreeGift))
        {
            if (ButtonFreeGift.GetComponent<Button>().enabled)
            {
                OnGetFreeGift();
            }
        }
    }

    /// <summary>
    /// With no network, only the SDK alert is shown. Otherwise a loaded ad is played, and only the
    /// onAdClosed callback grants the reward chosen by objIndex (0 discount, 1 speed-up, 2
    /// open-now). Other statuses and unloaded ads are just logged.
    /// </summary>
    void ShowVideoAd(int adIndex, int objIndex)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PrironorSDKController.GetInstance().ShowAlert(null);
        }
        else
        {
            bool hasLoaded = PrironorAdController.GetInstance().IsVideoAdReady(adIndex);
            if (hasLoaded)
            {
                PrironorAdController.GetInstance().ShowVideoAd(adIndex, (int status, string blockId, string msg) =>
                {
                    if (status == AdCallBackStatus.onAdClosed)
                    {
                        if (objIndex == 0)
                        {
                            OnShowDiscountVideoSuccess();
                        }
                        else if (objIndex == 1)
                        {
                            OnShowSpeedUpVideoSuccess();
                        }
                        else if (objIndex == 2)
                        {
                            OnShowOpenNowVideoSuccess();
                        }
                    }
                    else
                    {
                        Debug.Log("Show video fail+blockId:" + adIndex + "/Msg:" + msg);
                    }

                    return;
                });
            }
            else
            {
                Debug.Log("ADIndex：" + adIndex + " is not ready");
            }
        }
    }

    /// <summary>
    /// Cuts every row's cost to 70% and starts GameSystem's discount timer.
    /// </summary>
    void OnShowDiscountVideoSuccess()
    {
        if (ShopElementList != null && ShopElementList.Count > 0)
        {
            for (int i = 0; i < ShopElementList.Count; i++)
            {
                ShopElementList[i].Cost *= 0.7f;
            }
        }
        else
        {
            Debug.Log("ShopElementList is null");
        }
        SingletonMono<GameSystem>.Instance.StartShopDiscountTime();
    }

    /// <summary>
    /// Divides each cost by the same 0.7 factor to undo the discount, then starts GameSystem's
    /// discount video timer.
    /// </summary>
    public void OnShopDiscountTimeFinish()
    {
        if (ShopElementList != null && ShopElementList.Count > 0)
        {
            for (int i = 0; i < ShopElementList.Count; i++)
            {
                ShopElementList[i].Cost /= 0.7f;
            }
        }
        else
        {
            Debug.Log("ShopElementList is null");
        }
        SingletonMono<GameSystem>.Instance.StartShopDiscountVideoTime();
    }

    void OnShowSpeedUpVideoSuccess()
    {
        // Removes 30 minutes from the remaining gift time, e.g. 5000 becomes 3200.
        SingletonMono<GameSystem>.Instance.VideoGiftTime -= 1800;
    }

    /// <summary>
    /// The count rises and the timer stops even if no stand is free. A successful grant adds one
    /// more claim, so the count goes up by 2 in total, e.g. from 1 to 3. That is above 2, so
    /// CheckDailyFreeGift keeps showing the free-gift button for the rest of the day.
    /// </summary>
    void OnShowOpenNowVideoSuccess()
    {
        PlayerPrefsManager.ShopVideoGiftCount++;
        SingletonMono<GameSystem>.Instance.StopVideoGiftTime();
        if (SpawnBox.Instance.CheckStandHasEmpty(1))
        {
            CloneBox();
            SingletonMono<GameSystem>.Instance.VideoGiftTime = 0;
            PlayerPrefsManager.ShopVideoGiftCount++;
            SingletonMono<GameSystem>.Instance.StartFreeGiftTime();
            ButtonFreeGift.SetActive(true);
            ChangeButtonGiftState(false);
        }
        else
        {
            SingletonMono<PopupManager>.Instance.ShowPopupNotEnoughLand();
        }
    }

    /// <summary>
    /// Grants a box, stamps today's date, starts the video gift timer and counts one claim; without
    /// a free stand, nothing changes except the not-enough-land popup.
    /// </summary>
    void OnGetDailyFreeGift()
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
        if (SpawnBox.Instance.CheckStandHasEmpty(1))
        {
            CloneBox();
            PlayerPrefsManager.ShopVideoGiftDate = UnbiasedTime.Instance.Now();
            SingletonMono<GameSystem>.Instance.StartVideoGiftTime();
            PlayerPrefsManager.ShopVideoGiftCount++;
        }
        else
        {
            SingletonMono<PopupManager>.Instance.ShowPopupNotEnoughLand();
        }
    }

    /// <summary>
    /// Grants a box and restarts the free-gift timer; the daily claim count is not touched.
    /// </summary>
    void OnGetFreeGift()
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
        if (SpawnBox.Instance.CheckStandHasEmpty(1))
        {
            CloneBox();
            SingletonMono<GameSystem>.Instance.StartFreeGiftTime();
        }
        else
        {
            SingletonMono<PopupManager>.Instance.ShowPopupNotEnoughLand();
        }
    }

    /// <summary>
    /// Scans the stands in order and fills only the first one whose cat and box slots both have no
    /// children, then saves the group state and sends a tracking event. If no stand qualifies,
    /// nothing happens, which is why callers check CheckStandHasEmpty(1) first.
    /// </summary>
    void CloneBox()
    {
        for (int i = 0; i < SingletonMono<CatObjectGroup>.Instance.CatStandList.Count; i++)
        {
            if (SingletonMono<CatObjectGroup>.Instance.CatStandList[i].CatSit.childCount <= 0 && SingletonMono<CatObjectGroup>.Instance.CatStandList[i].BoxSit.childCount <= 0)
            {
                var box = Instantiate(BoxPrefab);
                box.GetComponent<Box>().SetBoxData(2, 1, SingletonMono<CatObjectGroup>.Instance.CatStandList[i].BoxSit, SingletonMono<CatObjectGroup>.Instance.CatStandList[i].CatSit);
                SingletonMono<CatObjectGroup>.Instance.SaveGroupState();
                TrackUtil.CustomEvent("shop_gift", string.Empty, string.Empty, string.Empty);
                break;
            }
        }
    }

}
