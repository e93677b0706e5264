using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PopupUpgradeBox : Popup {
    // 非视频部分

    #region PopupUpgradeBox
    [SerializeField]
    private PurchaserManager PurchaserManagerScript;
    [SerializeField]
    private GameObject ButtonBuy1;
    [SerializeField]
    private RectTransform RectTransformButtonBuy1;
    [SerializeField]
    private GameObject ButtonBuy2;
    [SerializeField]
    private RectTransform RectTransformButtonBuy2;
    [SerializeField]
    private Image ImageBadge1;
    [SerializeField]
    private RectTransform RectTransformBadge1;
    [SerializeField]
    private Text TextTitle1;
    [SerializeField]
    private Text TextFrom1;
    [SerializeField]
    private Text TextTo1;
    [SerializeField]
    private RectTransform RectTransformArrow1;
    [SerializeField]
    private Text TextPrice1;
    [SerializeField]
    private Animator AnimatorLightGroup1;
    [SerializeField]
    private Image ImageBadge2;
    [SerializeField]
    private RectTransform RectTransformBadge2;
    [SerializeField]
    private Text TextTitle2;
    [SerializeField]
    private Text TextContent2;
    [SerializeField]
    private Text TextPrice2;
    [SerializeField]
    private Animator AnimatorLightGroup2;
    [SerializeField]
    private GameObject ButtonClose;
    [SerializeField]
    private Sprite[] SpriteBadge = new Sprite[11];

    // 视频广告的组件
    // 升级猫咪
    public GameObject ButtonVideo1;
    public GameObject ContenGroup1;
    public Image ImageButtonVideo1;
    public Image ImageVideoAd1;
    public Image ImageVideoBadge1;
    public Text TextVideoTime1;
    public Text TextFrom_video;
    public Text TextTo_video;
    /// <summary>
    /// Index 0 always goes with raycasts on and index 1 with raycasts off, both for the video
    /// buttons and for ImageButtonCoin1.
    /// </summary>
    public Sprite[] SpriteButtonVideo = new Sprite[2];
    /// <summary>
    /// Slot 0 is set when a countdown reaches zero and slot 1 while it runs. ImageVideoAd1/2 are
    /// hidden during the countdown.
    /// </summary>
    public Sprite[] SpriteVideoAd = new Sprite[2];
    public Animator AnimationLightGroup_video1;
    // 商店金币免费升级
    public GameObject ButtonCoin1;
    public GameObject CoinConten1;
    public GameObject ImageCoin1;
    public GameObject TextInfo;
    public Image ImageButtonCoin1;
    public Image ImageCoinBadge1;
    public Text TextTitleCoin1;
    public Text TextCoinPrice1;
    public Text TextFrom1_coin;
    public Text TextTo1_coin;
    public Animator AnimationLightGroup_coin1;
    /// <summary>
    /// Shown instead of ButtonCoin1 when coins are short and video slot 3 is ready. Clicking it
    /// plays that video, and closing the video grants the same level raise as paying coins.
    /// </summary>
    public Button _btnVideoHackButtonCoin1;

    // 生成速度
    public GameObject ButtonVideo2;
    public GameObject ContenGroup2;
    public Image ImageButtonVideo2;
    public Image ImageVideoAd2;
    public Image ImageVideoBadge2;
    public Text TextVideoTime2;
    public Text TextContent_video;
    public Animator AnimationLightGroup_video2;

    // 数据
    private int limitedUpgradeLevel = 10;
    /// <summary>
    /// The video fallback for the coin upgrade is offered only while MinLevel is below this value.
    /// </summary>
    private int limitedUpgradeLevelByVideo = 6;
    /// <summary>
    /// Scene build index captured on open. A value of 1 gives product ids with no suffix; any other
    /// value appends "b".
    /// </summary>
    private int Stage;
    /// <summary>
    /// Checked synchronously when DoBadgeTweenScale starts. While it is false, redraws skip the
    /// badge animation.
    /// </summary>
    private bool CanDoTweenScale;

    // Unity Function
    private void Start() {
        // These four buttons all share OnClickEvent, which tells them apart by object identity.
        AddClickEvent(ButtonVideo2, OnClickEvent);
        AddClickEvent(ButtonCoin1, OnClickEvent);
        AddClickEvent(_btnVideoHackButtonCoin1.gameObject, OnClickEvent);

        AddClickEvent(ButtonClose, OnClickEvent);
    }

    private void SetButtonVideo2State() {
        // The spawn video badge is fixed to the first tier sprite here. CheckSpawnTime_Video later
        // replaces it with the badge for the current tier.
        ImageVideoBadge2.sprite = this.SpriteBadge[0];
        if (this.ImageVideoBadge2.sprite == null) {
            this.ImageVideoBadge2.color = Color.clear;
        } else {
            this.ImageVideoBadge2.color = Color.white;
        }
        TextContent_video.text = Singleton<LocalizationManager>.Instance.LocalizationText(1200023);
    }

    // Function: ButtonEvent
    public void ShowUpgradeBox() {
        // Kept false during the opening redraw, so the coin badge appears at once instead of
        // popping in. It is set true at the end, so later redraws do animate.
        CanDoTweenScale = false;
        MoveInScreen();
        // Must be set before any product price lookup, because the "b" suffix depends on it.
        Stage = SceneManager.GetActiveScene().buildIndex;
        // Button state is set first, and CheckBoxLevel_Coin then uses the same limit test to
        // switch between price and info text.
        CheckButtonCoinState();
        CheckBoxLevel_Coin();

        SetButtonVideo2State();
        CanDoTweenScale = true;
    }

    // 检测金币免费升级的Button状态金币升级不足时，提示看广告
    private void CheckButtonCoinState() {
        // This is the cost of reaching MinLevel+1, the same value the ButtonCoin1 click later
        // subtracts from Money.
        float UpgradeNeedGold = Singleton<LDPurchaseDataManager>.Instance.UpgradeBox(PlayerPrefsManager.MinLevel + 1, 1);
        // The coin upgrade is open only below both the cap and MaxLevel. For example, with
        // MaxLevel 7 and MinLevel 5 the bound is min(10,7)=7, and 5<7 opens it. MinLevel 7 would
        // fall to the locked branch.
        if (PlayerPrefsManager.MinLevel < Mathf.Min(limitedUpgradeLevel, PlayerPrefsManager.MaxLevel)) {
            if (SingletonMono<GameInfo>.Instance.Money >= UpgradeNeedGold) {
                ImageButtonCoin1.sprite = SpriteButtonVideo[0];
                ImageButtonCoin1.raycastTarget = true;
                ButtonCoin1.SetActive(true);
                _btnVideoHackButtonCoin1.gameObject.SetActive(false);
            } else {
                ImageButtonCoin1.sprite = SpriteButtonVideo[1];
                ImageButtonCoin1.raycastTarget = false;
                bool IsVideoReady = PrironorAdController.GetInstance().IsVideoAdReady(3);

                // This condition and the one below are exact negations of each other, so exactly
                // one of ButtonCoin1 and the video button is active. The video button needs a
                // ready ad in slot 3, MinLevel below 6 and MinLevel below MaxLevel.
                ButtonCoin1.SetActive(!IsVideoReady || PlayerPrefsManager.MinLevel >= limitedUpgradeLevelByVideo || PlayerPrefsManager.MinLevel >= PlayerPrefsManager.MaxLevel);
                _btnVideoHackButtonCoin1.gameObject.SetActive(IsVideoReady && PlayerPrefsManager.MinLevel < limitedUpgradeLevelByVideo && PlayerPrefsManager.MinLevel < PlayerPrefsManager.MaxLevel);
            }
        } else {
            // At or above the bound, the coin button stays visible but is switched to the index-1
            // sprite with raycasts off, and the video fallback is hidden.
            ImageButtonCoin1.sprite = SpriteButtonVideo[1];
            ImageButtonCoin1.raycastTarget = false;
            ButtonCoin1.SetActive(true);
            _btnVideoHackButtonCoin1.gameObject.SetActive(false);
        }
    }

    // Function: OnClickEvent
    private void OnClickEvent(GameObject gameObjectClick) {
        if (gameObjectClick.Equals(ButtonClose)) {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // Cleared before MoveOutScreen, so redraws that happen while the popup is closed start
            // no badge tweens.
            CanDoTweenScale = false;
            MoveOutScreen();
        } else if (gameObjectClick.Equals(ButtonBuy1)) {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // The current MinLevel is passed as the purchase level. The success callback then
            // raises MinLevel by one and redraws.
            PurchaserManagerScript.BuyUpgradeBuilding(PlayerPrefsManager.MinLevel, delegate () {
                UpgradeCatLevel_Buy();
            });
        } else if (gameObjectClick.Equals(ButtonBuy2)) {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            int BuyLevel = 0;
            // Maps the current spawn time to a purchase tier: 10 gives tier 1, 5 gives tier 2, 3
            // gives tier 3. Any other value, including 2, gives 0.
            switch (PlayerPrefsManager.SpawnTime) {
                case 10: BuyLevel = 1; break;
                case 5: BuyLevel = 2; break;
                case 3: BuyLevel = 3; break;
                default: BuyLevel = 0; break;
            }
            PurchaserManagerScript.BuySpawnTime(BuyLevel, delegate () {
                UpgradeSpawnTime_Buy();
            });
        } else if (gameObjectClick.Equals(ButtonVideo1)) {
            OnShowVideoAd(3, 0);
        } else if (gameObjectClick.Equals(ButtonVideo2)) {
            OnShowVideoAd(4, 1);
        } else if (gameObjectClick.Equals(ButtonCoin1)) {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.ShopButtons);
            // Subtracted before MinLevel is raised, so the price is the cost of reaching the new
            // level. For example, at MinLevel 4 this charges UpgradeBox(5, 1).
            SingletonMono<GameInfo>.Instance.Money -= Singleton<LDPurchaseDataManager>.Instance.UpgradeBox(PlayerPrefsManager.MinLevel + 1, 1);
            PlayerPrefsManager.MinLevel++;
            // MaxLevel follows MinLevel upward and never drops here. Each time it rises, the shop
            // state is told whether the cap of 10 has been reached.
            if (PlayerPrefsManager.MaxLevel < PlayerPrefsManager.MinLevel) {
                PlayerPrefsManager.MaxLevel = PlayerPrefsManager.MinLevel;
                SingletonMono<PageClick>.Instance.ChangeShopState(PlayerPrefsManager.MaxLevel >= limitedUpgradeLevel);
            }
            // Both checks run again after the level change: the next price may now be
            // unaffordable, or MinLevel may have hit the bound.
            CheckButtonCoinState();
            CheckBoxLevel_Coin();
            TrackUtil.CustomEvent("upgrade_box", PlayerPrefsManager.MinLevel.ToString(), string.Empty, string.Empty);
        } else if (gameObjectClick.Equals(_btnVideoHackButtonCoin1.gameObject)) {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);

            bool IsVideoReady = PrironorAdController.GetInstance().IsVideoAdReady(3);
            if (IsVideoReady) {
                // The level is raised only when the callback reports onAdClosed. Every other
                // status just logs, and the level stays unchanged.
                PrironorAdController.GetInstance().ShowVideoAd(3, delegate (int status, string blockId, string msg) {
                    if (status == AdCallBackStatus.onAdClosed) {
                        PlayerPrefsManager.MinLevel++;
                        if (PlayerPrefsManager.MaxLevel < PlayerPrefsManager.MinLevel) {
                            PlayerPrefsManager.MaxLevel = PlayerPrefsManager.MinLevel;
                            SingletonMono<PageClick>.Instance.ChangeShopState(PlayerPrefsManager.MaxLevel >= limitedUpgradeLevel);
                        }
                        CheckButtonCoinState();
                        CheckBoxLevel_Coin();
                        Debug.Log("PopupUpgradeBox_btnVideoHackButtonCoin1 play video success");
                    } else {
                        Debug.Log("Play erro:blockId==" + blockId + "+Status==+Msg==" + msg);
                    }
                });
            }
        }
    }

    /// <summary>
    /// adIndex selects the ad slot to play. state selects the reward: 0 for the temporary cat level
    /// boost, 1 for the temporary spawn-time boost.
    /// </summary>
    private void OnShowVideoAd(int adIndex, int state) {
        // When the device has no network, an alert is shown and the method returns before ad
        // readiness is queried.
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            PrironorSDKController.GetInstance().ShowAlert(null);
            return;
        }
        bool IsVideoReady = PrironorAdController.GetInstance().IsVideoAdReady(adIndex);
        if (IsVideoReady) {
            PrironorAdController.GetInstance().ShowVideoAd(adIndex, delegate (int status, string blockId, string msg) {
                // The button sound plays on every callback status. The reward is granted only on
                // onAdClosed.
                SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
                if (status == AdCallBackStatus.onAdClosed) {
                    // 根据state 来判断是升级哪一个，state==0 为升级猫咪，state==1为升级生成时间
                    if (state == 0) {
                        OnFreeUpgradeCatSuccess();
                    } else if (state == 1) {
                        OnUpgradeSpawnTimeSuccess();
                    }
                } else {
                    Debug.Log("Show video faild+blockId:" + blockId + "/Msg:" + msg);
                }
            });
        } else {
            Debug.Log("Video Ad is not ready+blockIdIndex:" + 0);
        }
    }

    #region 观看视频升级
    // 观看广告之后执行
    private void OnFreeUpgradeCatSuccess() {
        UpgradeCatLevel_Video();
        // The boost is applied first, then GameSystem starts its countdown. OnUpgradeCatTimeFinish
        // undoes the boost when that countdown ends.
        SingletonMono<GameSystem>.Instance.StartUpgradeCatLevelTime();
    }

    // 升级倒计时结束执行
    public void OnUpgradeCatTimeFinish() {
        // Undoes one level of the video boost, then starts GameSystem's UpgradeCatLevelVideoTime
        // countdown.
        DegradeCatLevel();
        SingletonMono<GameSystem>.Instance.StartUpgradeCatLevelVideoTime();
    }

    // 观看广告之后升级生成速度
    private void OnUpgradeSpawnTimeSuccess() {
        UpgradeSpawnTime_Video();
        SingletonMono<GameSystem>.Instance.StartUpgradeSpawnTime();
    }

    public void OnUpgradeSpawnTimeFinish() {
        DegradeSpawnTime();
    }

    //设置猫咪升级倒计时显示
    public void SetUpgradeCatLevelTime(int time) {
        // A positive time shows the formatted countdown and turns the button off. For example,
        // time 90 shows TimeString(90), hides ImageVideoAd1 and sets sprite 1 with raycasts off. A
        // time of 0 or less shows the fixed ready text and sprite 0 with raycasts on.
        TextVideoTime1.text = time > 0 ? SystemTools.TimeString(time) : "马上执行!";
        ImageVideoAd1.gameObject.SetActive(time > 0 ? false : true);
        ImageVideoAd1.sprite = SpriteVideoAd[time > 0 ? 1 : 0];
        ImageButtonVideo1.sprite = SpriteButtonVideo[time > 0 ? 1 : 0];
        ImageButtonVideo1.raycastTarget = time > 0 ? false : true;
    }

    //设置升级生成倒计时显示
    public void SetUpgradeSpawnTime(int time) {
        // Same rules as SetUpgradeCatLevelTime, applied to the spawn-time video button.
        TextVideoTime2.text = time > 0 ? SystemTools.TimeString(time) : "马上执行!";
        ImageVideoAd2.gameObject.SetActive(time > 0 ? false : true);
        ImageVideoAd2.sprite = SpriteVideoAd[time > 0 ? 1 : 0];
        ImageButtonVideo2.sprite = SpriteButtonVideo[time > 0 ? 1 : 0];
        ImageButtonVideo2.raycastTarget = time > 0 ? false : true;
    }
    #endregion

    #region return 函数
    // 购买之后执行
    private void UpgradeCatLevel_Buy() {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.NewCat);
        AnimatorLightGroup1.Play("DoLight");
        // Raises the level before the two redraws, so both purchase and video panels show the new
        // MinLevel.
        UpgradeCatLevel();
        CheckBoxLevel();
        CheckBoxLevel_Video();
        //检查视频升级猫咪倒计时的状态
        if (SingletonMono<GameSystem>.Instance.UpgradeCatLevelTime > 0) {
            SingletonMono<GameSystem>.Instance.StopUpgradeCatLevelTime();
            SingletonMono<GameSystem>.Instance.StartUpgradeCatLevelVideoTime();
        }
        if (SingletonMono<GameSystem>.Instance.UpgradeCatLevelVideoTime > 0) {
            SingletonMono<GameSystem>.Instance.StopUpgradeCatLevelVideoTime();
        }
    }

    // 观看视频广告执行
    private void UpgradeCatLevel_Video() {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.NewCat);
        AnimationLightGroup_video1.Play("DoLight");
        UpgradeCatLevel();
        // Only the video panel is redrawn on this path, not the purchase panel.
        CheckBoxLevel_Video();
    }

    // 升级猫咪--购买和看视频都需要操作的
    private void UpgradeCatLevel() {
        // This is the single increment shared by purchase and video. The loop below then lifts
        // placed cats and boxes that are below the new floor.
        PlayerPrefsManager.MinLevel++;
        if (PlayerPrefsManager.MaxLevel < PlayerPrefsManager.MinLevel) {
            PlayerPrefsManager.MaxLevel = PlayerPrefsManager.MinLevel;
            SingletonMono<PageClick>.Instance.ChangeShopState(PlayerPrefsManager.MaxLevel >= limitedUpgradeLevel);
        }
        CatStand catStand = null;
        Cat cat = null;
        Box box = null;
        for (int i = 0; i < SingletonMono<CatObjectGroup>.Instance.CatStandList.Count; i++) {
            catStand = SingletonMono<CatObjectGroup>.Instance.CatStandList[i];
            // A stand with a seated cat is judged only by that cat; its box slot is checked only
            // when CatSit is empty. For example, when MinLevel goes from 3 to 4, cats at level 3
            // are upgraded and cats at level 5 are left alone.
            if (catStand.CatSit.childCount > 0) {
                cat = catStand.CatSit.GetChild(0).GetComponent<Cat>();
                if (cat != null && cat.Level < PlayerPrefsManager.MinLevel) {
                    cat.IAPUpgradeCat();
                }
                cat = null;
            } else if (catStand.BoxSit.childCount > 0) {
                box = catStand.BoxSit.GetChild(0).GetComponent<Box>();
                if (box != null && box.SpawnLevel < PlayerPrefsManager.MinLevel) {
                    box.IAPUpgradeLevel();
                }
                box = null;
            }
        }
    }

    // 猫咪等级下降事件
    private void DegradeCatLevel() {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.NewCat);
        //所有猫等级原理效果
        PlayerPrefsManager.MinLevel--;
        if (PlayerPrefsManager.MaxLevel < PlayerPrefsManager.MinLevel) {
            PlayerPrefsManager.MaxLevel = PlayerPrefsManager.MinLevel;
            SingletonMono<PageClick>.Instance.ChangeShopState(PlayerPrefsManager.MaxLevel >= limitedUpgradeLevel);
        }
        CatStand catStand = null;
        Cat cat = null;
        Box box = null;
        for (int i = 0; i < SingletonMono<CatObjectGroup>.Instance.CatStandList.Count; i++) {
            catStand = SingletonMono<CatObjectGroup>.Instance.CatStandList[i];
            if (catStand.CatSit.childCount > 0) {
                cat = catStand.CatSit.GetChild(0).GetComponent<Cat>();
                // Only cats at the level the boost raised them to go back; higher ones were merged.
                if (cat != null && cat.Level == PlayerPrefsManager.MinLevel + 1) {
                    cat.IAPDegradeCat();
                }
                cat = null;
            } else if (catStand.BoxSit.childCount > 0) {
                box = catStand.BoxSit.GetChild(0).GetComponent<Box>();
                if (box != null && box.SpawnLevel > PlayerPrefsManager.MinLevel) {
                    box.IAPDegradeLevel();
                }
                box = null;
            }
        }

        CheckBoxLevel_Video();
    }

    // 升级生成速度－购买之后执行
    private void UpgradeSpawnTime_Buy() {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.NewCat);
        AnimatorLightGroup2.Play("DoLight");
        // The spawn time is shortened before both spawn panels are redrawn, so they read the new
        // tier.
        UpgradeSpawnTime();
        CheckSpawnTime();
        CheckSpawnTime_Video();
        //检查视频升级生成速度倒计时的状态
        if (SingletonMono<GameSystem>.Instance.UpgradeSpawnTime > 0) {
            SingletonMono<GameSystem>.Instance.StopUpgradeSpawnTime();
            SingletonMono<GameSystem>.Instance.StartUpgradeSpawnVideoTime();
        }
        if (SingletonMono<GameSystem>.Instance.UpgradeSpawnVideoTime > 0) {
            SingletonMono<GameSystem>.Instance.StopUpgradeSpawnVideoTime();
        }
    }

    // 升级生成速度—观看视屏时执行
    private void UpgradeSpawnTime_Video() {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.NewCat);
        AnimationLightGroup_video2.Play("DoLight");
        UpgradeSpawnTime();
        CheckSpawnTime_Video();
    }

    // 升级生成速度--购买和看视频都需要调用
    private void UpgradeSpawnTime() {
        // Steps one tier along 10 → 5 → 3 → 2. A value of 2, or any value outside these, stays
        // unchanged.
        switch (PlayerPrefsManager.SpawnTime) {
            case 10: PlayerPrefsManager.SpawnTime = 5; break;
            case 5: PlayerPrefsManager.SpawnTime = 3; break;
            case 3: PlayerPrefsManager.SpawnTime = 2; break;
        }
    }

    // 视频升级倒计时结束后，生成时间恢复加长
    private void DegradeSpawnTime() {
        // The exact reverse of UpgradeSpawnTime: 2 → 3 → 5 → 10. At 10, or at any other value,
        // nothing changes.
        switch (PlayerPrefsManager.SpawnTime) {
            case 2: PlayerPrefsManager.SpawnTime = 3; break;
            case 3: PlayerPrefsManager.SpawnTime = 5; break;
            case 5: PlayerPrefsManager.SpawnTime = 10; break;
        }
    }

    #endregion

    #region 检查当前状态CheckBoxLevel
    private void CheckBoxLevel() {
        // Level 1 shows a blank number in the red-colored title; higher levels show the digits.
        string levelText = PlayerPrefsManager.MinLevel > 1 ? PlayerPrefsManager.MinLevel.ToString() : string.Empty;
        TextTitle1.text = string.Format(Singleton<LocalizationManager>.Instance.LocalizationText(1200001), "<color=#ff0000>" + levelText + "</color>");
        // At level 10 and above, the buy button and arrow are moved 10000 units to the right, and
        // the from, to and price texts are cleared.
        if (PlayerPrefsManager.MinLevel >= 10) {
            RectTransformButtonBuy1.anchoredPosition = Vector2.right * 10000;
            RectTransformArrow1.anchoredPosition = Vector2.right * 10000;
            TextFrom1.text = string.Empty;
            TextTo1.text = string.Empty;
            TextPrice1.text = string.Empty;
        } else {
            TextFrom1.text = string.Format(Singleton<LocalizationManager>.Instance.LocalizationText(1200003), (PlayerPrefsManager.MinLevel).ToString());
            TextTo1.text = string.Format(Singleton<LocalizationManager>.Instance.LocalizationText(1200003), (PlayerPrefsManager.MinLevel + 1).ToString());
            // Builds the product id from the current level and the stage suffix. For example,
            // MinLevel 4 in build index 2 gives "ccbox4b", and in build index 1 gives "ccbox4".
            TextPrice1.text = PurchaserManagerScript.Prironor_ProductPrice("ccbox" + PlayerPrefsManager.MinLevel.ToString() + (Stage == 1 ? string.Empty : "b"));
        }
        // This index assumes MinLevel is at least 1, since MinLevel 0 would read index -1.
        ImageBadge1.sprite = SpriteBadge[PlayerPrefsManager.MinLevel - 1];
        if (ImageBadge1.sprite == null) {
            ImageBadge1.color = Color.clear;
        } else {
            ImageBadge1.color = Color.white;
        }
        StartCoroutine(DoBadgeTweenScale(RectTransformBadge1));
    }

    private void CheckBoxLevel_Video() {
        string levelText = PlayerPrefsManager.MinLevel > 1 ? PlayerPrefsManager.MinLevel.ToString() : string.Empty;
        // Writes the same TextTitle1 as CheckBoxLevel, so the purchase panel title follows video
        // upgrades as well.
        TextTitle1.text = string.Format(Singleton<LocalizationManager>.Instance.LocalizationText(1200001), "<color=#ff0000>" + levelText + "</color>");
        if (PlayerPrefsManager.MinLevel >= 10) {
            // At level 10 and above, the video content group is deactivated. The shown code has no
            // line that activates it again.
            ContenGroup1.SetActive(false);
        } else {
            TextFrom_video.text = string.Format(Singleton<LocalizationManager>.Instance.LocalizationText(1200003), (PlayerPrefsManager.MinLevel).ToString());
            TextTo_video.text = string.Format(Singleton<LocalizationManager>.Instance.LocalizationText(1200003), (PlayerPrefsManager.MinLevel + 1).ToString());
        }
        ImageVideoBadge1.sprite = SpriteBadge[PlayerPrefsManager.MinLevel - 1];
        if (ImageVideoBadge1.sprite == null) {
            ImageVideoBadge1.color = Color.clear;
        } else {
            ImageVideoBadge1.color = Color.white;
        }
        StartCoroutine(DoBadgeTweenScale(ImageVideoBadge1.GetComponent<RectTransform>()));
    }

    // 金币面板的等级检测
    private void CheckBoxLevel_Coin() {
        string levelText = PlayerPrefsManager.MinLevel > 1 ? PlayerPrefsManager.MinLevel.ToString() : string.Empty;
        TextTitleCoin1.text = string.Format(Singleton<LocalizationManager>.Instance.LocalizationText(1200001), "<color=#ff0000>" + levelText + "</color>");
        if (PlayerPrefsManager.MinLevel >= 10) {
            // At level 10 and above, the whole coin content group is deactivated.
            CoinConten1.SetActive(false);
        } else {
            TextFrom1_coin.text = string.Format(Singleton<LocalizationManager>.Instance.LocalizationText(1200003), (PlayerPrefsManager.MinLevel).ToString());
            TextTo1_coin.text = string.Format(Singleton<LocalizationManager>.Instance.LocalizationText(1200003), (PlayerPrefsManager.MinLevel + 1).ToString());
            // At the coin limit (as in CheckButtonCoinState), the price and coin icon are hidden and
            // the info text is shown in their place.
            if (PlayerPrefsManager.MinLevel < Mathf.Min(limitedUpgradeLevel, PlayerPrefsManager.MaxLevel)) {
                TextCoinPrice1.text = SystemTools.ToUnitString(Singleton<LDPurchaseDataManager>.Instance.UpgradeBox(PlayerPrefsManager.MinLevel + 1, 1));
                ImageCoin1.SetActive(true);
                TextInfo.SetActive(false);
            } else {
                TextCoinPrice1.text = string.Empty;
                ImageCoin1.SetActive(false);
                TextInfo.SetActive(true);
            }
        }
        ImageCoinBadge1.sprite = SpriteBadge[PlayerPrefsManager.MinLevel - 1];
        if (ImageCoinBadge1.sprite == null) {
            ImageCoinBadge1.color = Color.clear;
        } else {
            ImageCoinBadge1.color = Color.white;
        }
        StartCoroutine(DoBadgeTweenScale(ImageCoinBadge1.GetComponent<RectTransform>()));
    }

    private void CheckSpawnTime() {
        string levelText = string.Empty;
        switch (PlayerPrefsManager.SpawnTime) {
            // Each spawn time maps to a tier: 10 gives tier 1 (blank number, badge slot 0), 5
            // gives tier 2 (slot 1), 3 gives tier 3 (slot 2), 2 gives tier 4 (slot 3). For any
            // other value, the sprite from before is kept.
            case 10: levelText = string.Empty; ImageBadge2.sprite = SpriteBadge[0]; break;
            case 5: levelText = "2"; ImageBadge2.sprite = SpriteBadge[1]; break;
            case 3: levelText = "3"; ImageBadge2.sprite = SpriteBadge[2]; break;
            case 2: levelText = "4"; ImageBadge2.sprite = SpriteBadge[3]; break;
        }
        if (ImageBadge2.sprite == null) {
            ImageBadge2.color = Color.clear;
        } else {
            ImageBadge2.color = Color.white;
        }
        StartCoroutine(DoBadgeTweenScale(RectTransformBadge2));
        TextTitle2.text = string.Format(Singleton<LocalizationManager>.Instance.LocalizationText(1200002), "<color=#ff0000>" + levelText + "</color>");
        // At spawn time 2 there is no further tier to buy, so the buy button is moved off to the
        // right and the texts are cleared.
        if (PlayerPrefsManager.SpawnTime <= 2) {
            RectTransformButtonBuy2.anchoredPosition = Vector2.right * 10000;
            TextContent2.text = string.Empty;
            TextPrice2.text = string.Empty;
        } else {
            TextContent2.text = Singleton<LocalizationManager>.Instance.LocalizationText(1200023);
            string ProductId = string.Empty;
            // The product number follows the same tier order as BuyLevel in OnClickEvent. For
            // example, spawn time 5 gives "ccspeed2", or "ccspeed2b" outside build index 1.
            switch (PlayerPrefsManager.SpawnTime) {
                case 10: ProductId = "1"; break;
                case 5: ProductId = "2"; break;
                case 3: ProductId = "3"; break;
            }
            // 生成速度价格--要传的是productId
            TextPrice2.text = PurchaserManagerScript.Prironor_ProductPrice("ccspeed" + ProductId + (Stage == 1 ? string.Empty : "b"));
        }
    }

    private void CheckSpawnTime_Video() {
        string levelText = string.Empty;
        switch (PlayerPrefsManager.SpawnTime) {
            case 10: levelText = string.Empty; ImageVideoBadge2.sprite = SpriteBadge[0]; break;
            case 5: levelText = "2"; ImageVideoBadge2.sprite = SpriteBadge[1]; break;
            case 3: levelText = "3"; ImageVideoBadge2.sprite = SpriteBadge[2]; break;
            case 2: levelText = "4"; ImageVideoBadge2.sprite = SpriteBadge[3]; break;
        }
        if (ImageVideoBadge2.sprite == null) {
            ImageVideoBadge2.color = Color.clear;
        } else {
            ImageVideoBadge2.color = Color.white;
        }
        StartCoroutine(DoBadgeTweenScale(ImageVideoBadge2.GetComponent<RectTransform>()));
        // At spawn time 2 and below, the video content group is deactivated.
        if (PlayerPrefsManager.SpawnTime <= 2) {
            ContenGroup2.SetActive(false);
        } else {
            TextContent_video.text = Singleton<LocalizationManager>.Instance.LocalizationText(1200023);
        }
    }

    private IEnumerator DoBadgeTweenScale(RectTransform rectTransformBadge) {
        // While the flag is off the badge keeps its current scale, and no tween is started.
        if (!CanDoTweenScale) {
            yield break;
        }
        // The badge pops in from zero to 1.3 over 0.6 seconds, then eases back to 1.2 over 0.2
        // seconds. The waits match the tween durations, so the second tween starts after the first
        // one ends.
        rectTransformBadge.localScale = Vector3.zero;
        rectTransformBadge.DOScale(Vector3.one * 1.3f, 0.6f);
        yield return new WaitForSeconds(0.6f);
        rectTransformBadge.DOScale(Vector3.one * 1.2f, 0.2f);
        yield return new WaitForSeconds(0.2f);
    }
    #endregion
    #endregion
}
