/*
 * Runs a six-slot prize wheel popup. ShowLuckyDraw either fills the slots or, when a drawn number
 * is still stored, goes straight to the reward view. The slots hold three cats below the player's
 * max level, three coin amounts scaled by MoneyEarn, and possibly an ornament in the HighCoin
 * slot. A spin starts from the daily free button or after a rewarded video closes, and both paths
 * call OnShowDialVideoSuccess, which picks a weighted slot number and stores it along with the
 * IsEnableRollDial flag. Update polls that flag, tweens the dial to the slot, and after a delay
 * ShowDialResult switches to the reward group. Collecting through ButtonDraw pays by the same
 * stored number, then _GetRewardSuccess clears the draw state and either uses up the free spin or
 * starts the video cooldown.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PopupLuckyDraw : Popup
{
    #region const

    //硬币基础值
    private const int FX_COIN_H = 1800;
    /// <summary>
    /// Coin slot multipliers: _CalcMoneyEarnByRatio multiplies each by
    /// PlayerPrefsManager.MoneyEarn, so with MoneyEarn at 5 the three coin slots show 9000, 3000
    /// and 300.
    /// </summary>
    private const int FX_COIN_M = 600;
    /// <summary>
    /// Besides the LowCoin multiplier, Update uses this value as the 60 degrees per wheel slot, and
    /// six slots make one full turn.
    /// </summary>
    private const int FX_COIN_L = 60;

    #endregion

    #region params

    /// <summary>
    /// Six wheel slots ordered like LotteryItemIndex, so a slot's array index is its enum value
    /// minus 1.
    /// </summary>
    [SerializeField] private Image[] _imgItems;
    [SerializeField] private Text[] _txtItems;

    public Image ImageLight;
    public Image ImageReward;
    public Text TextReward;
    public GameObject ButtonDial;
    public GameObject ButtonDraw;
    public GameObject ButtonClose;
    public GameObject DialGroup;
    public GameObject LuckyDrawGroup;
    public GameObject RewardGroup;
    public GameObject BoxPrefab;
    public GameObject DialColock;
    public GameObject CatPrefab;
    public GameObject ButtonFree;
    public Text ClockText;
    public Button ButtonDialScript;
    public Sprite[] SpriteButtonDial = new Sprite[2];
    public Image ImageButtonDial;
    public Sprite[] SpriteDialAd = new Sprite[2];
    public Image ImageDialAd;
    public Image ImageButtonFree;

    /// <summary>
    /// Picks which of RotateAngle1 and RotateAngle2 DoLightRotate applies next, and flips on each
    /// tick.
    /// </summary>
    private bool isOriginalAngle;
    /// <summary>
    /// Set true by _GetRewardSuccess so a second ButtonDraw click can't pay again; a new spin from
    /// either button sets it back to false.
    /// </summary>
    private bool isClicked;

    private Vector3 LightRotate;

    private Vector3 RotateAngle1;
    private Vector3 RotateAngle2;
    private int _catId = 0;                     // 转盘猫当前进度

    private int _cyclesNum = 10;                // 圆圈圈数
    private float _duration = 3f;               // 旋转时间

    //转盘奖励相关
    public enum LotteryItemIndex
    {
        /// <summary>
        /// Values start at 1 so they match LuckyDrawNumber, where 0 means nothing drawn, and
        /// _GetRotNumber returns these values.
        /// </summary>
        HighCat = 1,
        HighCoin = 2,
        MiddleCat = 3,
        MiddleCoin = 4,
        LowCat = 5,
        LowCoin = 6,
    }
    [SerializeField] private Sprite[] _spCoins = new Sprite[3];         // 三种金币图片
    /// <summary>
    /// Used as a format string whose first placeholder receives the amount from
    /// SystemTools.ToUnitString.
    /// </summary>
    [SerializeField] private String _strCoinReward = string.Empty;      // 金币奖励文本

    #endregion

    /// <summary>
    /// Only this slot can show an ornament; ShowDialResult and the ButtonDraw handler check the
    /// HighCoin case for a stored ornament ID.
    /// </summary>
    private LotteryItemIndex _hackItemIndex = LotteryItemIndex.HighCoin;//特殊奖励位置

    void Start()
    {
        // The spotlight blinks between 30 degrees and 0 degrees around z.
        RotateAngle1 = new Vector3(0f,0f,30f);
        RotateAngle2 = Vector3.zero;
    }

    public void ShowLuckyDraw()
    {
        Debug.Log("----------------------ButtonFreeState:"+PlayerPrefsManager.DialButtonFreeActive);
        Debug.Log("----------------------GainDialFirstReward:" + PlayerPrefsManager.GainDialFirstReward);
        Debug.Log("ID:"+PlayerPrefsManager.LuckyDrawCatID);

        base.MoveInScreen();

        if (!DialGroup.transform.localPosition.Equals(Quaternion.identity))
        {
            // Starts the wheel from zero rotation, the same rotation Update restores after each
            // spin.
            DialGroup.transform.localRotation = Quaternion.identity;
        }

        Debug.Log("ShowNumber:" + PlayerPrefsManager.LuckyDrawNumber);
        // A nonzero LuckyDrawNumber is a drawn but uncollected result, for example after the popup
        // was closed before collecting, so the reward view shows without another spin.
        if (PlayerPrefsManager.LuckyDrawNumber != 0)
        {
            ShowDialResult(PlayerPrefsManager.LuckyDrawNumber);
            Debug.Log("NUMBER:" + PlayerPrefsManager.LuckyDrawNumber + "/ID:" + _catId);
        }
        else
        {
            // Blinks the light every 0.3 seconds until StopDoLightRotate runs at spin start or on
            // disable.
            InvokeRepeating("DoLightRotate", 0, 0.3f);
            _SetDialGroupState(true);
            // The free button replaces the ad button while a free spin is available. Otherwise the
            // ad button appears only if a LuckyDraw video is ready, and it is clickable only once
            // the GameSystem cooldown has run out.
            if (CheckDailyFreeDial())
            {
                ButtonFree.gameObject.SetActive(true);
                ImageButtonFree.sprite = SpriteButtonDial[0];
                ButtonDial.gameObject.SetActive(false);
            }
            else
            {

                if (ButtonFree.gameObject.activeSelf == true)
                {
                    ButtonFree.gameObject.SetActive(false);
                }
                if (ButtonDial.gameObject.activeSelf == true)
                {
                    ButtonDial.gameObject.SetActive(false);
                }
                bool isReady = PrironorAdController.GetInstance().IsVideoAdReady((int)AdType.LuckyDraw);
                if (isReady)
                {
                    ButtonDial.gameObject.SetActive(true);
                    if (SingletonMono<GameSystem>.Instance.LuckyDrawVideoTime > 0)
                    {
                        SetButtonDialState(false);
                    }
                    else
                    {
                        SetButtonDialState(true);
                    }
                }
            } 
            // Slot contents are refreshed only when no result is pending, because ShowDialResult
            // then reads the stored cat or ornament ID instead.
            _InitLotteryItems();
            if (PopupSpecialTutorial.Instance.isLotteryTutorialDoing)
            {
                PopupSpecialTutorial.Instance.ShowHand(ButtonFree, new Vector3(0, -70, 0));
            }
        }

        AddClickEvent(ButtonDial, OnClickEvent);
        AddClickEvent(ButtonDraw, OnClickEvent);
        AddClickEvent(ButtonClose, OnClickEvent);
        AddClickEvent(ButtonFree, OnClickEvent);
    }

    private void OnDisable()
    {
        // Pairs with the InvokeRepeating in ShowLuckyDraw so the blink stops when the popup is
        // disabled.
        StopDoLightRotate();
    }

    private bool CheckDailyFreeDial()
    {
        // Both times become tick counts, so the subtraction gives the span since LuckyDrawDate,
        // which is written here and when the free button is used.
        TimeSpan LocalTime = new TimeSpan(PlayerPrefsManager.LuckyDrawDate.Ticks);
        TimeSpan NowTime = new TimeSpan(UnbiasedTime.Instance.Now().Ticks);
        TimeSpan elapsedTime = NowTime.Subtract(LocalTime);
        Debug.Log("CurrenTime:" + PlayerPrefsManager.LuckyDrawDate + "//LocalStateTime:" + UnbiasedTime.Instance.Now()+"SubDays:"+elapsedTime);
        // Days truncates, so the free spin returns after one full day; a claimed free spin is
        // otherwise kept active through DialButtonFreeActive.
        if (elapsedTime.Days >= 1)
        {
            Debug.Log("Day>1");
            PlayerPrefsManager.DialButtonFreeActive = true;
            // Restamping counts the next day's wait from now. Until then the flag keeps the spin
            // free, and only _GetRewardSuccess clears it.
            PlayerPrefsManager.LuckyDrawDate = UnbiasedTime.Instance.Now();
            return true;
        }
        else
        {
            Debug.Log("Day<1");
            if (PlayerPrefsManager.DialButtonFreeActive)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

    }

    private void _InitLotteryItems()
    {
        // The cat slots take the three levels below MaxLevel; for example, MaxLevel 8 gives cats
        // 7, 6 and 5. Below 5 nothing is written, so the slots keep their previous sprites and
        // texts and no ornament is placed.
        _catId = PlayerPrefsManager.MaxLevel;
        if (_catId < 5)
        {
            Debug.Log("Cat less than 5 + ID:"+_catId);
        }
        else
        {
            _SetCatData(LotteryItemIndex.HighCat, _catId - 1);
            _SetCatData(LotteryItemIndex.MiddleCat, _catId - 2);
            _SetCatData(LotteryItemIndex.LowCat, _catId - 3);

            _SetCoinData(LotteryItemIndex.HighCoin, 0, FX_COIN_H);
            _SetCoinData(LotteryItemIndex.MiddleCoin, 1, FX_COIN_M);
            _SetCoinData(LotteryItemIndex.LowCoin, 2, FX_COIN_L);

            _TryHackOrnamentData();
        }
    }

    private void _TryHackOrnamentData()
    {
        // The first reward puts a fixed ornament in the HighCoin slot, matching _GetRotNumber,
        // which returns HighCoin while GainDialFirstReward is set.
        if (PlayerPrefsManager.GainDialFirstReward)
        {
            PlayerPrefsManager.LastLotteryOrnamentID = 100301;
            var ornament = Singleton<OrnamentManager>.Instance.GetOrnament(PlayerPrefsManager.LastLotteryOrnamentID);
            _imgItems[(int)this._hackItemIndex - 1].sprite = SingletonMono<AllCatSprite>.Instance.GetOrnamentIconSprite(ornament.icon);
            _txtItems[(int)this._hackItemIndex - 1].text = ornament.desc;
            PlayerPrefsManager.LastLotteryOrnamentRefreshTime = DateTimeUtil.FromDateTime(System.DateTime.Now);
            return;
        }
        var lts = DateTimeUtil.ToDateTime(PlayerPrefsManager.LastLotteryOrnamentRefreshTime);
        var nowTs = System.DateTime.Now;
        // Refreshes the ornament when the day of month differs, when the stored time is before
        // noon and now is after, or after at least two full days. For example, stored 09:00 and
        // now 13:00 on the same day refreshes; stored 13:00 and now 20:00 does not.
        if (lts.Day != nowTs.Day || (nowTs.Hour >= 12 && lts.Hour < 12) || (nowTs - lts).Days > 1)
        {
            var id = Singleton<OrnamentManager>.Instance.RandomCanUpgradeOrnament();
            // If no ornament can be upgraded the previous ID is kept, and the CanUpgrade check
            // below then decides whether the HighCoin slot shows it or it is dropped.
            if (id > 0)
            {
                PlayerPrefsManager.LastLotteryOrnamentID = id;
            }

            PlayerPrefsManager.LastLotteryOrnamentRefreshTime = DateTimeUtil.FromDateTime(nowTs);
        }
        var ornamentId = PlayerPrefsManager.LastLotteryOrnamentID;
        // An ID of 0 or below means no ornament, so HighCoin stays a coin slot.
        if (ornamentId <= 0)
        {
            return;
        }
        if (!Singleton<OrnamentManager>.Instance.CanUpgrade(ornamentId))
        {
            // The slot keeps its coins, so the result and the collect must give coins too.
            PlayerPrefsManager.LastLotteryOrnamentID = 0;
            return;
        }
        var ornamentData = Singleton<OrnamentManager>.Instance.GetOrnament(ornamentId);
        // Overwrites the coin sprite and text that _SetCoinData put in this slot.
        _imgItems[(int)this._hackItemIndex - 1].sprite = SingletonMono<AllCatSprite>.Instance.GetOrnamentIconSprite(ornamentData.icon);
        _txtItems[(int)this._hackItemIndex - 1].text = ornamentData.desc;
    }

    /// <summary>
    /// Update polls the persisted IsEnableRollDial flag, which OnShowDialVideoSuccess sets, and
    /// clears it as it starts the spin's one DORotate.
    /// </summary>
    void Update()
    {
        if (!PlayerPrefsManager.IsEnableRollDial)
        {
            return;
        }

        StopDoLightRotate();

        // The wheel makes _cyclesNum full turns plus 60 degrees for each slot after the first.
        // Number 4 gives 10 × 360 + 3 × 60 = 3780 degrees, and FastBeyond360 lets the tween run
        // all those turns instead of the shortest path.
        int angle = 0;
        if (PlayerPrefsManager.LuckyDrawNumber != 0)
        {
            angle = (_cyclesNum * 360) + ((PlayerPrefsManager.LuckyDrawNumber - 1) * FX_COIN_L);
        }
        else
        {
            // With no number drawn, the flag stays set and is checked again on the next frame.
            return;
        }

        // Cleared before the tween starts so later frames don't start a second rotation.
        PlayerPrefsManager.IsEnableRollDial = false;
        DialGroup.transform.DORotate(new Vector3(0f, 0f, angle), _duration, RotateMode.FastBeyond360)
                 .SetEase(Ease.OutQuad).OnComplete(() =>
                 {
                     // The wheel rests on the slot for 5 seconds before the reward view appears,
                     // and its rotation is then reset for the next spin.
                     DOVirtual.DelayedCall(5, () =>
                     {
                         DialGroup.transform.localRotation = Quaternion.identity;
                         ShowDialResult(PlayerPrefsManager.LuckyDrawNumber);
                         if (PopupSpecialTutorial.Instance.isLotteryTutorialDoing)
                         {
                             PopupSpecialTutorial.Instance.ShowHand(ButtonDraw, new Vector3(0, -70, 0));
                         }
                     });
                 });
    }

    /// <summary>
    /// 展示转盘结果
    /// </summary>
    /// <param name="num"></param>
    private void ShowDialResult(int num)
    {
        // Numbers outside 1 to 6, including 0 for nothing drawn, leave the view unchanged.
        if (num < 1 || num > 6)
            return;

        _SetDialGroupState(false);
        // A cat already drawn is kept in LuckyDrawCatID, so a reopened popup shows it without
        // recomputing from _catId, which only _InitLotteryItems sets.
        if (PlayerPrefsManager.LuckyDrawCatID > 0)
        {
            _SetRewardData(true);
            return;
        }

        switch ((LotteryItemIndex)num)
        {
            case LotteryItemIndex.HighCat:
                // Cat IDs use the same offsets from _catId that _InitLotteryItems used for the
                // slots, and storing them keeps collect and reopen on the same cat.
                PlayerPrefsManager.LuckyDrawCatID = _catId - 1;
                _SetRewardData(true);
                break;
            case LotteryItemIndex.HighCoin:
                // HighCoin gives an ornament instead of coins whenever _TryHackOrnamentData left
                // an ornament ID, and the collect click makes the same check.
                if(PlayerPrefsManager.LastLotteryOrnamentID > 0){
                    _SetHackRewardData();
                }
                else
                {
                    _SetRewardData(false, _spCoins[0], string.Format(_strCoinReward, SystemTools.ToUnitString(_CalcMoneyEarnByRatio(FX_COIN_H))));
                }
                break;
            case LotteryItemIndex.MiddleCat:
                PlayerPrefsManager.LuckyDrawCatID = _catId - 2;
                _SetRewardData(true);
                break;
            case LotteryItemIndex.MiddleCoin:
                _SetRewardData(false, _spCoins[1], string.Format(_strCoinReward, SystemTools.ToUnitString(_CalcMoneyEarnByRatio(FX_COIN_M))));
                break;
            case LotteryItemIndex.LowCat:
                PlayerPrefsManager.LuckyDrawCatID = _catId - 3;
                _SetRewardData(true);
                break;
            case LotteryItemIndex.LowCoin:
                _SetRewardData(false, _spCoins[2], string.Format(_strCoinReward, SystemTools.ToUnitString(_CalcMoneyEarnByRatio(FX_COIN_L))));
                break;
        }
    }

    private void _SetHackRewardData()
    {
        var ornament = Singleton<OrnamentManager>.Instance.GetOrnament(PlayerPrefsManager.LastLotteryOrnamentID);
        this.ImageReward.sprite = SingletonMono<AllCatSprite>.Instance.GetOrnamentIconSprite(ornament.icon);
        TextReward.text = ornament.name;
        ImageReward.SetNativeSize();
    }

    private void _SetRewardData(bool isCat, Sprite image = null, string text = null)
    {
        if(isCat)
        {
            Debug.Log("SetRewardCataID:"+PlayerPrefsManager.LuckyDrawCatID);
            ImageReward.sprite = SingletonMono<AllCatSprite>.Instance.GetCatSprite(PlayerPrefsManager.LuckyDrawCatID);
            // The cat's name also depends on the active scene's build index, as in _SetCatData.
            TextReward.text = Singleton<CatManager>.Instance.Name(PlayerPrefsManager.LuckyDrawCatID, SceneManager.GetActiveScene().buildIndex);
        }
        else
        {
            ImageReward.sprite = image;
            TextReward.text = text;
        }
        
        ImageReward.SetNativeSize();
    }

    private void _SetDialGroupState(bool enable)
    {
        // The wheel group and the reward group are shown one at a time.
        LuckyDrawGroup.SetActive(enable);
        RewardGroup.SetActive(!enable);
    }

    public void SetButtonDialState(bool enable)
    {
        ButtonDialScript.enabled = enable;
        // Sprite index 0 goes with an enabled button and index 1 with a disabled one, in both
        // sprite pairs.
        ImageButtonDial.sprite = SpriteButtonDial[enable ? 0: 1];
        ImageDialAd.sprite = SpriteDialAd[enable ? 0 : 1];
    }

    /// <summary>
    /// 设置转盘Ad按钮 计时时间
    /// </summary>
    /// <param name="time"></param>
    public void SetDialClockState(int time)
    {
        // The clock shows only while the remaining time is positive, but the text is updated
        // either way.
        DialColock.SetActive(time > 0 ? true : false);
        ClockText.text = SystemTools.TimeString(time);
    }

    private void _SetCatData(LotteryItemIndex index, int id)
    {
        _imgItems[(int)index - 1].sprite = SingletonMono<AllCatSprite>.Instance.GetCatSprite(id);
        _txtItems[(int)index - 1].text = Singleton<CatManager>.Instance.Name(id, SceneManager.GetActiveScene().buildIndex);
    }

    private void _SetCoinData(LotteryItemIndex index, int spIndex, int coinRatio)
    {
        _imgItems[(int)index - 1].sprite = _spCoins[spIndex];
        _txtItems[(int)index - 1].text = string.Format(_strCoinReward, SystemTools.ToUnitString(_CalcMoneyEarnByRatio(coinRatio)));
    }

    private int _CalcMoneyEarnByRatio(int ratio)
    {
        // Amounts follow the current MoneyEarn, so the coins paid at collect are recalculated and
        // can differ from the shown text if MoneyEarn changed in between.
        return (int)(PlayerPrefsManager.MoneyEarn * ratio);
    }

    /// <summary>
    /// 转盘抽取概率
    /// </summary>
    /// <returns></returns>
    private int _GetRotNumber()
    {
        // Forcing HighCoin makes the first reward land on the slot holding the fixed ornament.
        if(PlayerPrefsManager.GainDialFirstReward)
        {
            return (int)LotteryItemIndex.HighCoin;
        }

        int result = 0;

        // Weights for slots 1 to 6 out of a total of 40: HighCat 5%, HighCoin 37.5%, MiddleCat
        // 7.5%, MiddleCoin 25%, and LowCat and LowCoin 12.5% each.
        int[] percentages = 
        {
            2, 15, 3, 10, 5, 5
        };
        int totalWeight = 0;
        for (int i = 0; i < percentages.Length; ++i)
        {
            totalWeight += percentages[i];
        }
        // The range excludes 40, so the loop always finds a slot and never returns 0. For example,
        // 20 minus 2 leaves 18, minus 15 leaves 3, minus 3 leaves 0, and 0 < 10 picks slot 4,
        // MiddleCoin.
        int randomNumber = UnityEngine.Random.Range(0, totalWeight);
        for (int i = 0; i < percentages.Length; ++i)
        {
            if (randomNumber < percentages[i])
            {
                result = i + 1;
                break;
            }
            randomNumber -= percentages[i];
        }
        return result;
    }

    #region action
    /// <summary>
    /// 执行射灯旋转
    /// </summary>
    void DoLightRotate()
    {
        ImageLight.transform.eulerAngles = isOriginalAngle ? RotateAngle1 : RotateAngle2;
        isOriginalAngle = !isOriginalAngle;
    }
    /// <summary>
    /// 停止射灯旋转
    /// </summary>
    void StopDoLightRotate()
    {
        if (IsInvoking("DoLightRotate"))
        {
            CancelInvoke("DoLightRotate");
        }
    }

    #endregion

    #region Event

    private void OnClickEvent(GameObject clickObj)
    {
        // Disabling the ad button at once stops a second ad request; the spin itself starts only
        // from the ad callback.
        if(clickObj.Equals(ButtonDial) && ButtonDialScript.enabled)
        {
            SetButtonDialState(false);
            isClicked = false;

            ShowVideoAd((int)AdType.LuckyDraw);

            TrackUtil.CustomEvent("lucky_table", string.Empty, string.Empty, string.Empty);

        }
        else if (clickObj.Equals(ButtonDraw))
        {
            if (!isClicked)
            {
                Debug.Log("+++++++++++++++++++++++领取");
                SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
                // The payout is chosen by the stored number, not by what is on screen. A number of
                // 0 matches no case, and the popup just closes.
                switch ((LotteryItemIndex)PlayerPrefsManager.LuckyDrawNumber)
                {
                    case LotteryItemIndex.HighCat:
                        _GetRewardCat(PlayerPrefsManager.LuckyDrawCatID);
                        break;
                    case LotteryItemIndex.HighCoin:
                        if(PlayerPrefsManager.LastLotteryOrnamentID > 0){
                            _GetRewardOrnament();
                        }else{
                            _GetRewardCoins(FX_COIN_H);
                        }
                        break;
                    case LotteryItemIndex.MiddleCat:
                        _GetRewardCat(PlayerPrefsManager.LuckyDrawCatID);
                        break;
                    case LotteryItemIndex.MiddleCoin:
                        _GetRewardCoins(FX_COIN_M);
                        break;
                    case LotteryItemIndex.LowCat:
                        _GetRewardCat(PlayerPrefsManager.LuckyDrawCatID);
                        break;
                    case LotteryItemIndex.LowCoin:
                        _GetRewardCoins(FX_COIN_L);
                        break;
                }
                // Cleared on every collect click, including a cat that couldn't be placed. In that
                // case LuckyDrawNumber remains set and the next ShowLuckyDraw shows the same
                // result.
                PlayerPrefsManager.GainDialFirstReward = false;
                _ClosePanel();
            }
        }
        else if (clickObj.Equals(ButtonClose))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // Closing is blocked during the lottery tutorial. Clearing the roll flag drops a spin
            // not yet started, but LuckyDrawNumber is kept, so the result shows on the next open.
            if (!PopupSpecialTutorial.Instance.isLotteryTutorialDoing)
            {
                PlayerPrefsManager.IsEnableRollDial = false;
                _ClosePanel(); 
            }
        }
        else if(clickObj.Equals(ButtonFree) && PlayerPrefsManager.LuckyDrawNumber == 0)
        {
            // A drawn number waits for its collect, so the free spin is not drawn again.
            // Stamping the date when the free spin is used starts the daily wait in
            // CheckDailyFreeDial.
            PlayerPrefsManager.LuckyDrawDate = UnbiasedTime.Instance.Now();
            isClicked = false;
            OnShowDialVideoSuccess();
            ImageButtonFree.sprite = SpriteButtonDial[1];
            if(PopupSpecialTutorial.Instance.isLotteryTutorialDoing)
            {
                PopupSpecialTutorial.Instance.Close();
            }

            TrackUtil.CustomEvent("lucky_table", string.Empty, string.Empty, string.Empty);
        }
    }

    private void _ClosePanel()
    {
        MoveOutScreen();

        // Finishing the lottery tutorial here hands over to the book tutorial.
        if (PopupSpecialTutorial.Instance.isLotteryTutorialDoing)
        {
            PopupSpecialTutorial.Instance.isBookTutorialDoing = true;
            PopupSpecialTutorial.Instance.isLotteryTutorialDoing = false;
            SingletonMono<PageClick>.Instance.CheckShowTutorial();
        }
    }

    /// <summary>
    /// 获取到奖励成功
    /// </summary>
    private void _GetRewardSuccess()
    {
        isClicked = true;
        _catId = 0;
        // Clearing the number, cat ID and ornament ID marks nothing drawn, so the next
        // ShowLuckyDraw shows the wheel again.
        PlayerPrefsManager.LuckyDrawNumber = 0;
        PlayerPrefsManager.LuckyDrawCatID = 0;
        PlayerPrefsManager.LastLotteryOrnamentID = 0;

        // A free flag that is still set means this spin was the free one, which is now used up; an
        // ad spin starts the video cooldown instead.
        if(PlayerPrefsManager.DialButtonFreeActive)
        {
            PlayerPrefsManager.DialButtonFreeActive = false;
        }else{
            SingletonMono<GameSystem>.Instance.StartLuckyDrawVideoTime();
        }
    }

    private void _GetRewardOrnament(){
        // Grants one of the stored ornament before the draw state is cleared.
        Singleton<OrnamentManager>.Instance.ReceiveOrnament(PlayerPrefsManager.LastLotteryOrnamentID, 1);
        _GetRewardSuccess();
    }

    private void _GetRewardCoins(int ratio)
    {
        // Pays the same MoneyEarn-scaled amount the slot showed, using the ratio of the collected
        // slot.
        SingletonMono<GameInfo>.Instance.Money += _CalcMoneyEarnByRatio(ratio);
        _GetRewardSuccess();
    }

    private void _GetRewardCat(int level)
    {
        // The cat is given only if a stand is empty. Otherwise the not-enough-land popup shows and
        // nothing is reset, so the reward can be collected later.
        if (SpawnBox.Instance.CheckStandHasEmpty(1))
        {
            Debug.Log("++++++++++++++++++++Clone");
            CloneCat(level);
            _GetRewardSuccess();
        }
        else
        {
            Debug.Log("-------------------UNClone");
            SingletonMono<PopupManager>.Instance.ShowPopupNotEnoughLand();
        }
    }

    private void ShowVideoAd(int adIndex)
    {
        // Offline, an alert shows and the ad button stays disabled until ShowLuckyDraw sets its
        // state again.
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            PrironorSDKController.GetInstance().ShowAlert(null);
            return;
        }

        bool adReady = PrironorAdController.GetInstance().IsVideoAdReady(adIndex);
        if (adReady)
        {
            // show video Ad
            PrironorAdController.GetInstance().ShowVideoAd(adIndex, delegate (int status, string blockId, string msg)
            {
                // Only a closed ad counts as watched and starts a spin; other statuses are only
                // logged.
                if (status == AdCallBackStatus.onAdClosed)
                {
                    Debug.Log("Luckydraw show video success");
                    OnShowDialVideoSuccess();
                }
                else
                {
                    Debug.Log("Show video fail+blockId:" + blockId + "/Msg:" + msg);
                }
            });
        }
        else
        {
            Debug.Log("ADIndex：" + adIndex + " is not ready");
        }
    }

    private void OnShowDialVideoSuccess()
    {
        Debug.Log("Luckydraw show video success call back");
        // Storing the number before the spin means Update and any later reopen read the same
        // result.
        PlayerPrefsManager.LuckyDrawNumber = _GetRotNumber();
        PlayerPrefsManager.IsEnableRollDial = true;
    }

    private void CloneCat(int level)
    {
        Debug.Log("++++++++++++++++++++Clone:"+level);
        for (int i = 0; i < SingletonMono<CatObjectGroup>.Instance.CatStandList.Count; i++)
        {
            // Places the cat on the first stand with neither a cat nor a box, then saves the group
            // and runs the move and combine checks; the break limits this to one cat.
            if (SingletonMono<CatObjectGroup>.Instance.CatStandList[i].CatSit.childCount <= 0 && SingletonMono<CatObjectGroup>.Instance.CatStandList[i].BoxSit.childCount <= 0)
            {
                GameObject catGO = Instantiate(CatPrefab);
                catGO.GetComponent<Cat>().SetCatData(level, SingletonMono<CatObjectGroup>.Instance.CatStandList[i].CatSit, SingletonMono<CatObjectGroup>.Instance.CatStandList[i].BoxSit);

                SingletonMono<GameInfo>.Instance.DoFlyExp(level - 1, catGO.transform.position);

                SingletonMono<CatObjectGroup>.Instance.SaveGroupState();

                SingletonMono<CatObjectGroup>.Instance.CheckNoMoreMove();
                SingletonMono<CatObjectGroup>.Instance.CheckAutoCombine();
                break;
            }
        }
    }
    #endregion
}
