/*
 * Runs the main scene's timed boosts (double money, auto-combine) and reward cooldowns, and pays
 * money for time spent away. Each timer is an int count of seconds behind a property whose setter
 * saves the value to PlayerPrefsManager and refreshes a popup, so every change is stored,
 * including each one-second tick. In Start, MathBackEarn pays offline earnings first; then the
 * Check* methods rebuild each timer from its saved value minus the time since leaving, and start a
 * countdown coroutine for any time still left. The Start* methods set a full duration and start a
 * countdown. On pause or quit the leave and close times are stamped, and on resume the Math*
 * methods take the time away off the live timers.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps one seconds counter per boost or cooldown. Within this class the backing fields are
/// written only through their properties, which keeps the saved copy and the UI in step with the
/// live value.
/// </summary>
public class GameSystem : SingletonMono<GameSystem>
{
    public RectTransform Canvas1RectTransform;
    public RectTransform MoneyEarnGroupRectTransform;
    /// <summary>
    /// Popup and animator references set in the inspector. The property setters call into them on
    /// every write, so each must be assigned before Start restores the timers.
    /// </summary>
    [SerializeField] PopupDoubleMoney PopupDoubleMoneyScript;
    [SerializeField] PopupShop PopupShopScript;
    /// <summary>
    /// Plays the "Shining" and "StopShining" states chosen in CheckDoubleMoneyNotActive.
    /// </summary>
    [SerializeField] Animator AnimatorLigth;
    [SerializeField] PopupUpgradeBox PopupUpgradeBoxScript;
    [SerializeField] PopupLuckyDraw PopUpLuckyDrawScript;

    #region DoubleMoney
    /// <summary>
    /// Full double-money duration in seconds, two minutes. It is also the slider's full-scale
    /// value, the cap in CheckRecoverDoubleMoney, and the duration StartUpgradeSpawnTime uses.
    /// </summary>
    public const int TIME_DOUBLE_MONEY = 120;
    int doublemoneytime;//秒為單位

    /// <summary>
    /// Reading is plain. Every write saves the value and pushes text, slider fraction and button
    /// state to the double-money popup, plus the state to PageClick. The countdown coroutine
    /// therefore triggers all of this once per second.
    /// </summary>
    public int DoubleMoneyTime
    {
        get
        {
            return doublemoneytime;
        }

        private set
        {
            doublemoneytime = value;
            PlayerPrefsManager.DoubleMoneyTime = doublemoneytime;

            PopupDoubleMoneyScript.SetTextRemainTime(SystemTools.TimeString(doublemoneytime));
            // The float cast avoids integer division. With 30 seconds left this gives 30 / 120 =
            // 0.25, where int division would give 0.
            PopupDoubleMoneyScript.SetSliderTime(doublemoneytime / (float)TIME_DOUBLE_MONEY);
            PopupDoubleMoneyScript.CheckButtonState(doublemoneytime);

            PageClick.Instance.ChangeDoubleMoneyState(doublemoneytime);
        }
    }
    #endregion

    #region AutoCombine

    /// <summary>
    /// Full auto-combine duration in seconds, three minutes. It is the slider's full scale and the
    /// cap in CheckRecoverAutoCombine.
    /// </summary>
    public const int TIME_AUTO_COMBINE = 180;
    int _autoCombineTime;//秒為單位

    /// <summary>
    /// Same pattern as DoubleMoneyTime, but the popup is reached through PopupManager.Instance, so
    /// PopupManager must exist whenever this is written.
    /// </summary>
    public int AutoCombineTime
    {
        get
        {
            return _autoCombineTime;
        }

        private set
        {
            _autoCombineTime = value;
            PlayerPrefsManager.AutoCombineTime = _autoCombineTime;

            // The slider fraction uses the same float division: 90 seconds left gives 90 / 180 =
            // 0.5.
            PopupManager.Instance.popupAutoCombine.SetTextRemainTime(SystemTools.TimeString(_autoCombineTime));
            PopupManager.Instance.popupAutoCombine.SetSliderTime(_autoCombineTime / (float)TIME_AUTO_COMBINE);
            PopupManager.Instance.popupAutoCombine.CheckButtonState(_autoCombineTime);
        }
    }
    #endregion

    #region 獎勵時間相關
    /// <summary>
    /// Remaining seconds for each reward cooldown. Each starts at 0 and is filled from its saved
    /// value by the matching Check method in Start.
    /// </summary>
    int videoGifttime;
    int freeGiftTime;
    int upgradeSpawnTime;
    int upgradeSpawnVideoTime;
    int upgradeCatLevelTime;
    int upgradeCatLevelVideoTime;
    int shopDiscountTime;//秒為時間單位
    int shopDiscountVideoTime;
    int luckyDrawVideoTime;

    /// <summary>
    /// Each property below follows the same pattern: store the value, save it under its own
    /// PlayerPrefsManager key, and refresh one popup. Unlike the two boost properties, their
    /// setters are public.
    /// </summary>
    public int VideoGiftTime
    {
        get
        {
            return videoGifttime;
        }
        set
        {
            videoGifttime = value;
            PlayerPrefsManager.VideoGiftTime = videoGifttime;

            PopupShopScript.SetVideoGiftStatus(videoGifttime);
        }
    }
    public int FreeGiftTime
    {
        get
        {
            return freeGiftTime;
        }
        set
        {
            freeGiftTime = value;
            PlayerPrefsManager.FreeGiftTime = freeGiftTime;

            PopupShopScript.SetFreeGiftText(FreeGiftTime);
        }
    }
    public int UpgradeSpawnTime
    {
        get
        {
            return upgradeSpawnTime;
        }

        set
        {
            upgradeSpawnTime = value;
            // UpgradeSpawnTime is saved under the UpgradeSpawnTimeTime key, which
            // CheckUpgradeSpawnTime reads back.
            PlayerPrefsManager.UpgradeSpawnTimeTime = UpgradeSpawnTime;

            PopupUpgradeBoxScript.SetUpgradeSpawnTime(upgradeSpawnTime);
        }
    }
    public int UpgradeSpawnVideoTime
    {
        get
        {
            return upgradeSpawnVideoTime;
        }

        set
        {
            upgradeSpawnVideoTime = value;
            // Saved under UpgradeSpawnTimeVideoTime, the key CheckUpgradeSpawnVideoTime reads
            // back.
            PlayerPrefsManager.UpgradeSpawnTimeVideoTime = UpgradeSpawnVideoTime;

            PopupUpgradeBoxScript.SetUpgradeSpawnTime(UpgradeSpawnVideoTime);
        }
    }
    public int UpgradeCatLevelTime
    {
        get
        {
            return upgradeCatLevelTime;
        }

        set
        {
            upgradeCatLevelTime = value;

            PlayerPrefsManager.UpgradeCatLevelTime = UpgradeCatLevelTime;
            PopupUpgradeBoxScript.SetUpgradeCatLevelTime(UpgradeCatLevelTime);
        }
    }
    public int UpgradeCatLevelVideoTime
    {
        get
        {
            return upgradeCatLevelVideoTime;
        }
        set
        {
            upgradeCatLevelVideoTime = value;

            // Saved under UpgradeSpawnLevelVideoTime, the same key CheckUpgradeCatLevelVideoTime
            // reads when restoring.
            PlayerPrefsManager.UpgradeSpawnLevelVideoTime = UpgradeCatLevelVideoTime;
            PopupUpgradeBoxScript.SetUpgradeCatLevelTime(UpgradeCatLevelVideoTime);
        }
    }

    public int ShopDiscountTime
    {
        get
        {
            return shopDiscountTime;
        }

        set
        {
            shopDiscountTime = value;
            PlayerPrefsManager.ShopDiscountTime = ShopDiscountTime;

            PopupShopScript.SetDiscountTimeText(shopDiscountTime);
        }
    }
    public int ShopDiscountVideoTime
    {
        get
        {
            return shopDiscountVideoTime;
        }

        set
        {
            shopDiscountVideoTime = value;
            PlayerPrefsManager.ShopDiscountVideoTime = ShopDiscountVideoTime;

            PopupShopScript.SetDiscountTimeText(ShopDiscountVideoTime);
        }
    }
    public int LuckyDrawVideoTime
    {
        get
        {
            return luckyDrawVideoTime;
        }

        set
        {
            luckyDrawVideoTime = value;
            PlayerPrefsManager.LuckyDrawVideoTime = LuckyDrawVideoTime;

            PopUpLuckyDrawScript.SetDialClockState(LuckyDrawVideoTime);
        }
    }
    #endregion

    /// <summary>
    /// Copies saved progress into GameInfo. All Awake calls in a loaded scene run before any Start,
    /// so Start methods in this scene see these values.
    /// </summary>
    private void Awake()
    {
        // LoadScene only queues the switch, so the rest of Awake still runs in this frame.
        if (PlayerPrefsManager.IsRunTitle == false)
            SceneManager.LoadScene(0);

        GameInfo.Instance.Level = PlayerPrefsManager.Level;
        GameInfo.Instance.Exp = PlayerPrefsManager.Exp;
        GameInfo.Instance.Money = PlayerPrefsManager.Money;
        GameInfo.Instance.MoneyEarn = PlayerPrefsManager.MoneyEarn;
        // Checks the saved gift values, not the live ones, which are still 0 until Start restores
        // them. The shop mark appears only when both gift cooldowns are saved as 0 and MaxLevel is
        // at least 5.
        if (PlayerPrefsManager.FreeGiftTime == 0 && PlayerPrefsManager.VideoGiftTime == 0 && PlayerPrefsManager.MaxLevel >= 5)
        {
            PageClick.Instance.ShowExclamationShop();
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        Application.targetFrameRate = 60;//偵數盡量為60否則iPhone7畫面抖動明顯

        // Offline earnings run before CheckRecoverDoubleMoney, as on resume: the persisted
        // DoubleMoneyTime is not yet reduced for the absence, so the 40% share still covers the
        // double time that was left.
        MathBackEarn();
        // Until these restore calls run, every live timer reads 0 and no countdown is running.
        CheckRecoverDoubleMoney();
        CheckRecoverAutoCombine();
        CheckRecoverVideoGiftTime();
        CheckRecoverFreeGiftTime();
        CheckUpgradeCatLevelTime();
        CheckUpgradeCatLevelVideoTime();
        CheckUpgradeSpawnTime();
        CheckUpgradeSpawnVideoTime();
        CheckRecoverLuckyDrawVideoTime();
        CheckRecoverShopDiscountTime();
        CheckRecoverShopDiscountVideoTime();

        MusicManager.Instance.PlayBGM(BGMName.Stage1, true);

        // Set only after every timer has been restored and the music started.
        PlayerPrefsManager.IsSetValue = true;

        CheckTutorial();

        // The splash is hidden one second of scaled game time after Start.
        StartCoroutine(_HideSplash());
    }

    private IEnumerator _HideSplash()
    {
        yield return new WaitForSeconds(1.0f);
        PrironorSDKForAndroid.GetInstance().HideSplash();
    }

    private void CheckTutorial()
    {
        // Opens the tutorial popup, with argument 1, while the tutorial is unfinished.
        if (!PlayerPrefsManager.IsFinishTutorial)
            PopupManager.Instance.ShowPopupTutorial(1);
    }

    // Update is called once per frame
    void Update()
    {
        // On Android the back button arrives as Escape. It is ignored while loading. One press
        // closes all open pages; a press with none open asks to quit.
        if (Input.GetKeyDown(KeyCode.Escape) && !PlayerPrefsManager.IsLoading)
        {
            if (PopupManager.Instance.HasOtherPageShow())
            {
                PopupManager.Instance.CloseAllPage();
            }
            else
            {
                PopupManager.Instance.ShowPopupQuitGame();
            }
        }

        // Runs every frame so the light state follows the double-money timer.
        CheckDoubleMoneyNotActive();
    }

    /// <summary>
    /// Seconds of play without double money. It resets to 0 whenever the boost is running or the
    /// tutorial is unfinished.
    /// </summary>
    float TimerCheckDouble = 0;
    /// <summary>
    /// After 240 seconds, four minutes, without double money the light starts shining.
    /// </summary>
    float CheckDoubleMax = 240;//秒為單位
    /// <summary>
    /// Reads the first clip playing on layer 0, so the animator needs at least one clip there. The
    /// name is compared before each Play, so Play is called only when the light has to change
    /// state.
    /// </summary>
    private void CheckDoubleMoneyNotActive()
    {
        if (PlayerPrefsManager.IsFinishTutorial == false)
        {
            TimerCheckDouble = 0;
            return;
        }

        if (DoubleMoneyTime <= 0)
        {
            TimerCheckDouble += Time.deltaTime;
            // Example: with double money at 0 for 240 s (14,400 frames at 60 fps) the light
            // switches to Shining. The timer keeps growing, but the name check stops any further
            // Play calls.
            if (TimerCheckDouble >= CheckDoubleMax && AnimatorLigth.GetCurrentAnimatorClipInfo(0)[0].clip.name != "Shining")
            {
                AnimatorLigth.Play("Shining");
            }
        }
        else
        {
            TimerCheckDouble = 0;
            if (AnimatorLigth.GetCurrentAnimatorClipInfo(0)[0].clip.name != "StopShining")
            {
                AnimatorLigth.Play("StopShining");
            }
        }
    }

    /// <summary>
    /// Saves the stage and stamps LeaveTime and CloseTime with the same unbiased time. MathBackEarn
    /// and the reward cooldowns measure from LeaveTime; double money and auto-combine measure from
    /// CloseTime.
    /// </summary>
    private void OnApplicationQuit()
    {
        PlayerPrefsManager.CurrentStage = SceneManager.GetActiveScene().buildIndex;
        PlayerPrefsManager.LeaveTime = UnbiasedTime.Instance.Now();
        PlayerPrefsManager.CloseTime = UnbiasedTime.Instance.Now();
    }

    /// <summary>
    /// The stage index is saved on both pause and resume. Pausing stamps the two times, and
    /// resuming runs the catch-up in WaitUnbiasedTime.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        PlayerPrefsManager.CurrentStage = SceneManager.GetActiveScene().buildIndex;
        if (pause)
        {
            PlayerPrefsManager.LeaveTime = UnbiasedTime.Instance.Now();
            PlayerPrefsManager.CloseTime = UnbiasedTime.Instance.Now();
        }
        else
        {
            StartCoroutine(WaitUnbiasedTime());
        }
    }

    /// <summary>
    /// Coroutines do not tick while the app is suspended, so the time away is taken off the live
    /// timers here. The countdowns already running are not restarted; they carry on from the
    /// reduced values.
    /// </summary>
    private IEnumerator WaitUnbiasedTime()
    {
        // Waits 0.1 s of scaled time before reading the unbiased clock.
        yield return new WaitForSeconds(0.1f);
        MathBackEarn();
        MathDoubleMoneyTime();
        MathAutoCombineTime();
        MathVideoGiftTime();
        MathFreeGiftTime();
        MathUpgradeCatLevelTime();
        MathUpgradeCatLevelVideoTime();
        MathUpgradeSpawnTime();
        MathUpgradeSpawnVideoTime();
        MathLuckyDrawVideoTime();
        MathShopDiscountTime();
        MathShopDiscountVideoTime();
    }
    /// <summary>
    /// Returns without paying during the tutorial, for an absence of 60 seconds or less, or when
    /// the result is not positive. At most 7200 seconds (two hours) of absence are counted.
    /// </summary>
    private void MathBackEarn()
    {
        if (!PlayerPrefsManager.IsFinishTutorial)
            return;

        float earn = 0;
        // Whole seconds since LeaveTime; the int cast drops the fraction.
        int timeSpan = (int)(new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.LeaveTime.Ticks)).TotalSeconds;
        Debug.Log("NowTime:" + UnbiasedTime.Instance.Now() + "/nLevelTime: " + PlayerPrefsManager.LeaveTime);
        if (timeSpan <= 60)
            return;
        // An absence of ten hours counts as 7200 seconds.
        if (timeSpan >= 7200)
            timeSpan = 7200;

        // The stored double-money time has not been reduced for the absence yet. MathBackEarn runs
        // before MathDoubleMoneyTime on resume and before CheckRecoverDoubleMoney in Start. That
        // stored time marks how much of the absence was covered by double money.
        if (timeSpan - PlayerPrefsManager.DoubleMoneyTime > 0)
        {
            //離線獎勵錢只有正常的20%與40%
            earn = (timeSpan - PlayerPrefsManager.DoubleMoneyTime) * PlayerPrefsManager.MoneyEarn * 0.2f;
            // Example: 600 s away, 100 s of double money saved, MoneyEarn 10. The line above gives
            // 500 × 10 × 0.2 = 1000, this line adds 100 × 10 × 0.4 = 400, total 1400.
            earn += PlayerPrefsManager.DoubleMoneyTime * PlayerPrefsManager.MoneyEarn * 0.4f;
        }

        // The two conditions cannot both hold, so only one formula applies. When the saved double
        // time covers the whole absence, all of it pays at 40%: 600 s away with 900 s saved and
        // MoneyEarn 10 gives 600 × 10 × 0.4 = 2400.
        if (timeSpan - PlayerPrefsManager.DoubleMoneyTime <= 0)
        {
            earn = timeSpan * PlayerPrefsManager.MoneyEarn * 0.4f;
        }

        Debug.Log(string.Format("Time span total second:{0} Earn:{1}", timeSpan, earn));
        // With MoneyEarn at 0 the result is 0, so no money is added, no popup opens and no event
        // is tracked.
        if (earn > 0)
        {
            GameInfo.Instance.Money += earn;
            PopupManager.Instance.ShowPopupBackEarn(earn);

            TrackUtil.CustomEvent("offline_show", "", "", "");
        }
    }

    /// <summary>
    /// Resume catch-up: takes the seconds since CloseTime off the live value and clamps at 0. Both
    /// writes go through the setter, so the saved value and the UI follow. Example: 70 left and 100
    /// s away gives −30, stored as 0.
    /// </summary>
    private void MathDoubleMoneyTime()
    {
        int timeSpan = (int)(new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.CloseTime.Ticks)).TotalSeconds;
        DoubleMoneyTime -= timeSpan;
        if (DoubleMoneyTime <= 0)
        {
            DoubleMoneyTime = 0;
        }
    }


    /// <summary>
    /// Start-time restore. Remaining time is the saved value minus the seconds since CloseTime. A
    /// positive result is capped at 120 and counted down; otherwise the timer is 0. Example: 100
    /// saved and closed 30 s ago gives 70 and a new countdown.
    /// </summary>
    private void CheckRecoverDoubleMoney()
    {
        int timeSpan = (int)(new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.CloseTime.Ticks)).TotalSeconds;
        if (PlayerPrefsManager.DoubleMoneyTime - timeSpan > 0)
        {
            DoubleMoneyTime = Mathf.Min(TIME_DOUBLE_MONEY, PlayerPrefsManager.DoubleMoneyTime - timeSpan);
            StartCoroutine(RunDoubleMoneyTime());
        }
        else
        {
            DoubleMoneyTime = 0;
        }

        Debug.Log("RecoverDoubleMoneyTime:" + SystemTools.TimeString(DoubleMoneyTime));
    }

    /// <summary>
    /// Same catch-up as MathDoubleMoneyTime, applied to auto-combine.
    /// </summary>
    private void MathAutoCombineTime()
    {
        int timeSpan = (int)(new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.CloseTime.Ticks)).TotalSeconds;
        AutoCombineTime -= timeSpan;
        if (AutoCombineTime <= 0)
        {
            AutoCombineTime = 0;
        }
    }

    /// <summary>
    /// Same restore as double money with a 180-second cap. Example: 200 saved and 10 s elapsed
    /// gives 190, capped to 180.
    /// </summary>
    private void CheckRecoverAutoCombine()
    {
        int timeSpan = (int)(new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.CloseTime.Ticks)).TotalSeconds;
        if (PlayerPrefsManager.AutoCombineTime - timeSpan > 0)
        {
            AutoCombineTime = Mathf.Min(TIME_AUTO_COMBINE, PlayerPrefsManager.AutoCombineTime - timeSpan);
            StartCoroutine(RunAutoCombineTime());
        }
        else
        {
            AutoCombineTime = 0;
        }

        Debug.Log("RecoverAutoCombineTime:" + SystemTools.TimeString(AutoCombineTime));
    }

    /// <summary>
    /// Computes saveT minus the seconds since CloseTime and invokes OnStart only when that is
    /// positive; a null OnStart is skipped by the ?. call.
    /// </summary>
    private void CheckRecoverUnbiasedTime(int saveT, int nowT, Action OnStart)
    {
        int timeSpan = (int)(new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.CloseTime.Ticks)).TotalSeconds;
        if (saveT - timeSpan > 0)
        {
            nowT = saveT - timeSpan;
            OnStart?.Invoke();
        }
        else
        {
            nowT = 0;
        }
    }


    /// <summary>
    /// Resets double money to the full 120 s and starts a countdown.
    /// </summary>
    public void StartDoubleMoney()
    {
        DoubleMoneyTime = TIME_DOUBLE_MONEY;
        StartCoroutine(RunDoubleMoneyTime());
    }

    public void StartAutoCombine()
    {
        AutoCombineTime = TIME_AUTO_COMBINE;
        StartCoroutine(RunAutoCombineTime());

        //小屋裡如果有其他地方都不能再創造了，立即做一次合成
        CatObjectGroup.Instance.CheckAutoCombine();
    }

    /// <summary>
    /// Counts down once per second of scaled time. Each decrement goes through the setter, which
    /// saves and redraws. The last line leaves the value at exactly 0, whatever value ended the
    /// loop.
    /// </summary>
    IEnumerator RunDoubleMoneyTime()
    {
        while (DoubleMoneyTime > 0)
        {
            yield return new WaitForSeconds(1);
            DoubleMoneyTime--;
        }
        DoubleMoneyTime = 0;
    }

    IEnumerator RunAutoCombineTime()
    {
        while (AutoCombineTime > 0)
        {
            yield return new WaitForSeconds(1);
            AutoCombineTime--;
        }
        AutoCombineTime = 0;
    }

    /// <summary>
    /// Catch-up from LeaveTime, clamped at 0, like the other reward cooldowns.
    /// </summary>
    private void MathVideoGiftTime()
    {
        int timeSpan = (int)(new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.LeaveTime.Ticks)).TotalSeconds;
        VideoGiftTime -= timeSpan;
        if (VideoGiftTime <= 0)
        {
            VideoGiftTime = 0;
        }
    }
    /// <summary>
    /// Restores without a cap, unlike the two boosts. A cooldown still running hides the shop's
    /// exclamation mark that Awake may have shown.
    /// </summary>
    private void CheckRecoverVideoGiftTime()
    {
        int timeSpan = (int)(new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.LeaveTime.Ticks)).TotalSeconds;
        if (PlayerPrefsManager.VideoGiftTime - timeSpan > 0)
        {
            VideoGiftTime = PlayerPrefsManager.VideoGiftTime - timeSpan;
            PageClick.Instance.HideExclamationShop();
            StartCoroutine(RunVideoGiftTime());
        }
        else
        {
            VideoGiftTime = 0;
        }
        Debug.Log("RecoverFreeGiftTime:" + SystemTools.TimeString(VideoGiftTime));
    }
    public void StartVideoGiftTime()
    {
        // Two hours, 7200 seconds.
        VideoGiftTime = (int)TimeSpan.FromHours(2).TotalSeconds;
        PageClick.Instance.HideExclamationShop();
        StartCoroutine(RunVideoGiftTime());
    }

    public void StopVideoGiftTime()
    {
        // Zeroing the time ends the countdown loop, which tests the value after each one-second
        // wait.
        VideoGiftTime = 0;
        StopCoroutine(RunVideoGiftTime());
    }
    IEnumerator RunVideoGiftTime()
    {
        while (VideoGiftTime > 0)
        {
            yield return new WaitForSeconds(1);
            VideoGiftTime--;
        }
        VideoGiftTime = 0;
    }

    private void MathFreeGiftTime()
    {
        int timeSpan = (int)(new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.LeaveTime.Ticks)).TotalSeconds;
        FreeGiftTime -= timeSpan;
        if (FreeGiftTime <= 0)
        {
            FreeGiftTime = 0;
        }
    }
    /// <summary>
    /// Same restore as the video gift, also hiding the shop mark while time remains.
    /// </summary>
    private void CheckRecoverFreeGiftTime()
    {
        int timeSpan = (int)(new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.LeaveTime.Ticks)).TotalSeconds;
        if (PlayerPrefsManager.FreeGiftTime - timeSpan > 0)
        {
            FreeGiftTime = PlayerPrefsManager.FreeGiftTime - timeSpan;
            PageClick.Instance.HideExclamationShop();
            StartCoroutine(RunFreeGiftTime());
        }
        else
        {
            FreeGiftTime = 0;
        }
        Debug.Log("RecoverFreeGiftTime:" + SystemTools.TimeString(FreeGiftTime));
    }
    public void StartFreeGiftTime()
    {
        // Two hours, 7200 seconds.
        FreeGiftTime = (int)TimeSpan.FromHours(2).TotalSeconds;
        PageClick.Instance.HideExclamationShop();
        StartCoroutine(RunFreeGiftTime());
    }
    IEnumerator RunFreeGiftTime()
    {
        while (FreeGiftTime > 0)
        {
            yield return new WaitForSeconds(1);
            FreeGiftTime--;
        }
        FreeGiftTime = 0;
    }

    private void MathUpgradeCatLevelTime()
    {
        int timeSpan = (int)(new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.LeaveTime.Ticks)).TotalSeconds;
        UpgradeCatLevelTime -= timeSpan;
        if (UpgradeCatLevelTime <= 0)
        {
            UpgradeCatLevelTime = 0;
        }
    }

    /// <summary>
    /// Restores the cat-level cooldown from the seconds since LeaveTime, without a cap.
    /// </summary>
    private void CheckUpgradeCatLevelTime()
    {
        int timeSpan = (int)(new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.LeaveTime.Ticks)).TotalSeconds;
        if (PlayerPrefsManager.UpgradeCatLevelTime - timeSpan > 0)
        {
            UpgradeCatLevelTime = PlayerPrefsManager.UpgradeCatLevelTime - timeSpan;
            StartCoroutine(RunUpgradeCatLevelTime());
        }
        else
        {
            UpgradeCatLevelTime = 0;
        }
        Debug.Log("RecoverUpgradeCatLevelTime:" + SystemTools.TimeString(UpgradeCatLevelTime));
    }

    public void StartUpgradeCatLevelTime()
    {
        // Ten minutes, 600 seconds.
        UpgradeCatLevelTime = (int)TimeSpan.FromMinutes(10).TotalSeconds;
        StartCoroutine(RunUpgradeCatLevelTime());
    }
    public void StopUpgradeCatLevelTime()
    {
        UpgradeCatLevelTime = 0;
        StopCoroutine(RunUpgradeCatLevelTime());
    }

    /// <summary>
    /// Once the value is no longer positive after a tick, the loop ends, the value is set to 0 and
    /// the upgrade popup's finish handler runs.
    /// </summary>
    IEnumerator RunUpgradeCatLevelTime(Action onFinish = null)
    {
        while (UpgradeCatLevelTime > 0)
        {
            yield return new WaitForSeconds(1);
            UpgradeCatLevelTime--;
        }
        UpgradeCatLevelTime = 0;
        PopupUpgradeBoxScript.OnUpgradeCatTimeFinish();
    }


    private void MathUpgradeCatLevelVideoTime()
    {
        int timeSpan = (int)(new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.LeaveTime.Ticks)).TotalSeconds;
        UpgradeCatLevelVideoTime -= timeSpan;
        if (UpgradeCatLevelVideoTime <= 0)
        {
            UpgradeCatLevelVideoTime = 0;
        }
    }

    private void CheckUpgradeCatLevelVideoTime()
    {
        int timeSpan = (int)(new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.LeaveTime.Ticks)).TotalSeconds;
        // Reads the UpgradeSpawnLevelVideoTime key that the UpgradeCatLevelVideoTime setter
        // writes.
        if (PlayerPrefsManager.UpgradeSpawnLevelVideoTime - timeSpan > 0)
        {
            UpgradeCatLevelVideoTime = PlayerPrefsManager.UpgradeSpawnLevelVideoTime - timeSpan;
            StartCoroutine(RunUpgradeCatLevelVideoTime());
        }
        else
        {
            UpgradeCatLevelVideoTime = 0;
        }
        Debug.Log("RecoverUpgradeCatLevelVideoTime:" + SystemTools.TimeString(UpgradeCatLevelVideoTime));
    }

    public void StartUpgradeCatLevelVideoTime()
    {
        // Two hours, 7200 seconds.
        UpgradeCatLevelVideoTime = (int)TimeSpan.FromHours(2).TotalSeconds;
        StartCoroutine(RunUpgradeCatLevelVideoTime());
    }
    public void StopUpgradeCatLevelVideoTime()
    {
        UpgradeCatLevelVideoTime = 0;
        StopCoroutine(RunUpgradeCatLevelVideoTime());
    }

    IEnumerator RunUpgradeCatLevelVideoTime()
    {
        while (UpgradeCatLevelVideoTime > 0)
        {
            yield return new WaitForSeconds(1);
            UpgradeCatLevelVideoTime--;
        }
        UpgradeCatLevelVideoTime = 0;
    }

    private void MathUpgradeSpawnTime()
    {
        int timeSpan = (int)(new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.LeaveTime.Ticks)).TotalSeconds;
        UpgradeSpawnTime -= timeSpan;

        if (UpgradeSpawnTime <= 0)
        {
            UpgradeSpawnTime = 0;
        }
    }

    private void CheckUpgradeSpawnTime()
    {
        int timeSpan = (int)(new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.LeaveTime.Ticks)).TotalSeconds;
        // Reads the UpgradeSpawnTimeTime key written by the UpgradeSpawnTime setter.
        if (PlayerPrefsManager.UpgradeSpawnTimeTime - timeSpan > 0)
        {
            UpgradeSpawnTime = PlayerPrefsManager.UpgradeSpawnTimeTime - timeSpan;
            StartCoroutine(RunUpgradeSpawnTime());
        }
        else
        {
            UpgradeSpawnTime = 0;
        }
        Debug.Log("RecoverUpgradeSpawnTime:" + SystemTools.TimeString(UpgradeSpawnTime));
    }


    public void StartUpgradeSpawnTime()
    {
        // Sets 120 seconds by reusing the double-money constant, so changing TIME_DOUBLE_MONEY
        // changes this duration too.
        UpgradeSpawnTime = TIME_DOUBLE_MONEY;
        StartCoroutine(RunUpgradeSpawnTime());
    }

    public void StopUpgradeSpawnTime()
    {
        UpgradeSpawnTime = 0;
        StopCoroutine(RunUpgradeSpawnTime());
    }

    /// <summary>
    /// When the loop ends the value is set to 0 and OnUpgradeSpawnTimeFinish runs on the upgrade
    /// popup.
    /// </summary>
    IEnumerator RunUpgradeSpawnTime()
    {
        while (UpgradeSpawnTime > 0)
        {
            yield return new WaitForSeconds(1);
            UpgradeSpawnTime--;
        }
        UpgradeSpawnTime = 0;
        PopupUpgradeBoxScript.OnUpgradeSpawnTimeFinish();

    }

    private void MathUpgradeSpawnVideoTime()
    {
        int timeSpan = (int)(new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.LeaveTime.Ticks)).TotalSeconds;
        UpgradeSpawnVideoTime -= timeSpan;

        if (UpgradeSpawnVideoTime <= 0)
        {
            UpgradeSpawnVideoTime = 0;
        }
    }

    private void CheckUpgradeSpawnVideoTime()
    {
        int timeSpan = (int)(new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.LeaveTime.Ticks)).TotalSeconds;
        // Reads the UpgradeSpawnTimeVideoTime key the UpgradeSpawnVideoTime setter writes.
        if (PlayerPrefsManager.UpgradeSpawnTimeVideoTime - timeSpan > 0)
        {
            UpgradeSpawnVideoTime = PlayerPrefsManager.UpgradeSpawnTimeVideoTime - timeSpan;
            StartCoroutine(RunUpgradeSpawnVideoTime());
        }
        else
        {
            UpgradeSpawnVideoTime = 0;
        }
        Debug.Log("RecoverUpgradeSpawnVideoTime:" + SystemTools.TimeString(UpgradeSpawnVideoTime));
    }


    public void StartUpgradeSpawnVideoTime()
    {
        // Two hours, 7200 seconds.
        UpgradeSpawnVideoTime = (int)TimeSpan.FromHours(2).TotalSeconds;
        StartCoroutine(RunUpgradeSpawnVideoTime());
    }

    public void StopUpgradeSpawnVideoTime()
    {
        UpgradeSpawnVideoTime = 0;
        StopCoroutine(RunUpgradeSpawnVideoTime());
    }

    IEnumerator RunUpgradeSpawnVideoTime()
    {
        while (UpgradeSpawnVideoTime > 0)
        {
            yield return new WaitForSeconds(1);
            UpgradeSpawnVideoTime--;
        }
        UpgradeSpawnVideoTime = 0;
    }

    private void MathShopDiscountVideoTime()
    {
        int timeSpan = (int)(new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.LeaveTime.Ticks)).TotalSeconds;
        ShopDiscountVideoTime -= timeSpan;

        if (ShopDiscountVideoTime <= 0)
        {
            ShopDiscountVideoTime = 0;
        }
    }

    private void CheckRecoverShopDiscountVideoTime()
    {
        int timeSpan = (int)(new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.LeaveTime.Ticks)).TotalSeconds;
        // Restores the video discount from the seconds since LeaveTime, without a cap.
        if (PlayerPrefsManager.ShopDiscountVideoTime - timeSpan > 0)
        {
            ShopDiscountVideoTime = PlayerPrefsManager.ShopDiscountVideoTime - timeSpan;
            StartCoroutine(RunShopDiscountVideoTime());
        }
        else
        {
            ShopDiscountVideoTime = 0;
        }
        Debug.Log("RecoverDiscountVideoTIme:" + SystemTools.TimeString(ShopDiscountVideoTime));
    }

    public void StartShopDiscountVideoTime()
    {
        // 7200 seconds, two hours, written as a literal.
        ShopDiscountVideoTime = 7200;
        StartCoroutine(RunShopDiscountVideoTime());
    }

    IEnumerator RunShopDiscountVideoTime()
    {
        while (ShopDiscountVideoTime > 0)
        {
            yield return new WaitForSeconds(1);
            ShopDiscountVideoTime--;
        }
        ShopDiscountVideoTime = 0;
    }

    private void MathShopDiscountTime()
    {
        int timeSpan = (int)(new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.LeaveTime.Ticks)).TotalSeconds;
        ShopDiscountTime -= timeSpan;

        if (ShopDiscountTime <= 0)
        {
            ShopDiscountTime = 0;
        }
    }

    private void CheckRecoverShopDiscountTime()
    {
        int timeSpan = (int)(new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.LeaveTime.Ticks)).TotalSeconds;
        Debug.Log("NowTime:" + UnbiasedTime.Instance.Now() + "/nLevelTime: " + PlayerPrefsManager.LeaveTime + "TimeSpan:" + timeSpan);
        // Restores the shop discount from the seconds since LeaveTime, without a cap. Example: 300
        // saved and 120 s away gives 180.
        if (PlayerPrefsManager.ShopDiscountTime - timeSpan > 0)
        {
            ShopDiscountTime = PlayerPrefsManager.ShopDiscountTime - timeSpan;
            StartCoroutine(RunShopDiscount());
        }
        else
        {
            ShopDiscountTime = 0;
        }
        Debug.Log("RecoverDiscountTIme:" + SystemTools.TimeString(ShopDiscountTime));
    }

    public void StartShopDiscountTime()
    {
        // 300 seconds, five minutes.
        ShopDiscountTime = 300;
        StartCoroutine(RunShopDiscount());
    }

    /// <summary>
    /// When the loop ends the value is set to 0 and the shop popup's discount-finish handler runs.
    /// </summary>
    IEnumerator RunShopDiscount()
    {
        while (ShopDiscountTime > 0)
        {
            yield return new WaitForSeconds(1);
            ShopDiscountTime--;
        }
        ShopDiscountTime = 0;
        PopupShopScript.OnShopDiscountTimeFinish();
    }



    private void MathLuckyDrawVideoTime()
    {
        int timeSpan = (int)(new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.LeaveTime.Ticks)).TotalSeconds;
        LuckyDrawVideoTime -= timeSpan;
        if (LuckyDrawVideoTime <= 0)
        {
            LuckyDrawVideoTime = 0;
        }
    }

    private void CheckRecoverLuckyDrawVideoTime()
    {
        int timeSpan = (int)(new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.LeaveTime.Ticks)).TotalSeconds;
        // Restores the lucky-draw cooldown from the seconds since LeaveTime, without a cap.
        if (PlayerPrefsManager.LuckyDrawVideoTime - timeSpan > 0)
        {
            LuckyDrawVideoTime = PlayerPrefsManager.LuckyDrawVideoTime - timeSpan;
            StartCoroutine(RunLuckyDrawVideoTime());
        }
        else
        {
            LuckyDrawVideoTime = 0;
        }
        Debug.Log("RecoverLuckyDrawVideoTime:" + SystemTools.TimeString(LuckyDrawVideoTime));
    }

    public void StartLuckyDrawVideoTime()
    {
        // Twenty minutes, 1200 seconds.
        LuckyDrawVideoTime = (int)TimeSpan.FromMinutes(20).TotalSeconds;
        StartCoroutine(RunLuckyDrawVideoTime());
    }
    IEnumerator RunLuckyDrawVideoTime()
    {
        while (LuckyDrawVideoTime > 0)
        {
            yield return new WaitForSeconds(1);
            LuckyDrawVideoTime--;
        }
        LuckyDrawVideoTime = 0;

        // When the cooldown runs out, the dial button is switched back on through
        // SetButtonDialState(true).
        PopUpLuckyDrawScript.SetButtonDialState(true);
    }
}
