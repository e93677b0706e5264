/*
 * Runs the slot-style reveal that decides which cat level comes out of an opened box, then spawns
 * that cat on the board. ShowSlotBox stores the box type, seats and box object, sets CanUpgrade
 * and starts PlaySlot. PlaySlot rolls Level through MathLevel, swaps the UI into its spinning
 * layout for 1.7 seconds, then shows the result and calls CheckHaveUpgrade, which clears
 * CanUpgrade. A rewarded video from the upgrade button reruns PlaySlot, and because CanUpgrade is
 * now false, that roll adds 1 or 2 to the existing Level. Close clicks are ignored while SlotPlay
 * is set; otherwise CloseSlotBox spawns the cat and removes the box.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PopupSlotBox : Popup
{
    [SerializeField]
    private GameObject CatPrefab;

    [SerializeField]
    private GameObject ButtonUpgrade;
    [SerializeField]
    private RectTransform ButtonUpgradeRectTransform;
    [SerializeField]
    private Text TextAsk;

    [SerializeField]
    private Image ImageCatIcon;
    [SerializeField]
    private RectTransform AwardCatRectTransform;
    [SerializeField]
    private Text TextCatName;

    [SerializeField]
    private Animator AnimatorImageSlotCat;
    [SerializeField]
    private RectTransform ImageSlotCatRectTransform;

    [SerializeField]
    private GameObject ButtonClose;
    [SerializeField]
    private RectTransform ButtonXRectTransform;

    [SerializeField]
    private GameObject ParitcleOpenBox;

    [SerializeField]
    private Image ImageTitle;
    /// <summary>
    /// ChangeTitle indexes both title arrays by language in the order EN, ES, ZH_TW, ZH_CH, JA, DE,
    /// FR, IT, so each array needs eight sprites in that order.
    /// </summary>
    [SerializeField]
    private Sprite[] SpriteTitleSurprise = new Sprite[8];
    [SerializeField]
    private Sprite[] SpriteTitleGift = new Sprite[8];

    /// <summary>
    /// Only 1 and 2 are used, because ShowSlotBox clamps any other input into that range. For
    /// example, 0 becomes 1 and 5 becomes 2.
    /// </summary>
    private int BoxType = 0; //當前Box Type
    private int Stage = 0; //當前關卡

    /// <summary>
    /// Level persists between spins so the post-ad spin can build on it, and CloseSlotBox spawns a
    /// cat of this level.
    /// </summary>
    private int Level = 0; //拉霸結果

    /// <summary>
    /// True only for the first spin after ShowSlotBox. It selects the table roll in MathLevel and
    /// decides whether the upgrade button returns after the spin. CheckHaveUpgrade clears it at the
    /// end of every spin.
    /// </summary>
    private bool CanUpgrade = false;
    /// <summary>
    /// Set for the whole of PlaySlot and checked by the close click, so the popup cannot be
    /// dismissed mid-spin.
    /// </summary>
    private bool SlotPlay = false;

    /// <summary>
    /// The box object passed in by the caller, destroyed in CloseSlotBox once the cat has been
    /// spawned.
    /// </summary>
    private GameObject ReadyBox;
    private Transform TargetBoxSit; //盒子將要出現的座位
    private Transform TargetCatSit; //貓將要出現的座位

    private void Start()
    {
        AddClickEvent(ButtonUpgrade, OnClickEvent);
        AddClickEvent(ButtonClose, OnClickEvent);
    }

    /// <summary>Show()進入點</summary>
    public void ShowSlotBox(int boxType, Transform targetCatSit, Transform targetBoxSit, GameObject readyBox)
    {
        MoveInScreen();

        BoxType = boxType;
        // Stage is the build index of the scene that is active when the popup opens.
        Stage = SceneManager.GetActiveScene().buildIndex;

        if (BoxType < 1) { BoxType = 1; }
        if (BoxType > 2) { BoxType = 2; }

        if (BoxType == 1) { ChangeTitle(SpriteTitleSurprise); }
        else if (BoxType == 2) { ChangeTitle(SpriteTitleGift); }

        //刷新參數
        CanUpgrade = true;

        TargetBoxSit = targetBoxSit;
        TargetCatSit = targetCatSit;
        ReadyBox = readyBox;

        // The coroutine runs synchronously up to its first wait. By the next line the roll is
        // already done and SlotActive(true) has moved the buttons off screen.
        StartCoroutine(PlaySlot());

        // Separately from the position changes, the upgrade button and its prompt are activated
        // only when video ad slot 2 reports ready. Without a ready ad the player gets only the
        // first roll.
        ChangeButtonUpgradeState();
    }

    //更換Title Language
    private void ChangeTitle(Sprite[] spriteTitle)
    {
        // Unknown or unset language codes fall back to the English sprite at index 0.
        switch (PlayerPrefsManager.NowLanguage)
        {
            case "EN": ImageTitle.sprite = spriteTitle[0]; break;
            case "ES": ImageTitle.sprite = spriteTitle[1]; break;
            case "ZH_TW": ImageTitle.sprite = spriteTitle[2]; break;
            case "ZH_CH": ImageTitle.sprite = spriteTitle[3]; break;
            case "JA": ImageTitle.sprite = spriteTitle[4]; break;
            case "DE": ImageTitle.sprite = spriteTitle[5]; break;
            case "FR": ImageTitle.sprite = spriteTitle[6]; break;
            case "IT": ImageTitle.sprite = spriteTitle[7]; break;
            default: ImageTitle.sprite = spriteTitle[0]; break;
        }
    }

    private void ChangeButtonUpgradeState()
    {
        var ready = PrironorAdController.GetInstance().IsVideoAdReady(2);
        ButtonUpgrade.SetActive(ready);
        TextAsk.gameObject.SetActive(ready);
    }

    private void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonUpgrade))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);

            // With no connection an alert is shown and no ad is requested.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                PrironorSDKController.GetInstance().ShowAlert(null);
                return;
            }

            var ready = PrironorAdController.GetInstance().IsVideoAdReady(2);
            if (ready)
            {
                // The loading popup is closed and the slot reruns only when the ad reports it was
                // closed. Any other status is just logged, and the first result stands.
                PrironorAdController.GetInstance().ShowVideoAd(2, (int status, string blockId, string msg) => {
                    if (status == AdCallBackStatus.onAdClosed)
                    {
                        SingletonMono<PopupManager>.Instance.ClosePopupLoading();
                        StartCoroutine(PlaySlot());
                        Debug.Log("PopupSlotBox play video success");
                    }
                    else {
                        Debug.Log("Play erro:blockId==" + blockId + "+Status==+Msg==" + msg);
                    }
                });
            }
        }
        else if (gameObjectClick.Equals(ButtonClose) && !SlotPlay)
        {
            // Close clicks during a spin reach neither branch because of the SlotPlay check, so
            // they have no effect.
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            CloseSlotBox();
        }
    }

    private IEnumerator PlaySlot()
    {
        SlotPlay = true;
        // The roll happens before the animation starts. The spin only hides the already chosen
        // Level until the 1.7-second wait ends.
        MathLevel();

        SlotActive(true);
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.SpinStart);

        yield return new WaitForSeconds(1.7f);
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.SpinStop);
        ImageCatIcon.sprite = SingletonMono<AllCatSprite>.Instance.GetCatSprite(Level);

        SlotActive(false);

        // On the first spin CanUpgrade is still true, so the upgrade prompt returns. After the ad
        // spin it is false, and the button stays parked off screen.
        CheckHaveUpgrade(CanUpgrade);
        SlotPlay = false;
    }

    /// <summary>
    /// Picks Level from a band chosen by the player's MaxLevel. Random.Range with ints excludes its
    /// upper bound. For example, a surprise box (type 1) with MaxLevel 8 and MinLevel 1 rolls
    /// Range(2, 5), giving 2, 3 or 4. A gift box with the same values rolls Range(3, 5), giving 3
    /// or 4. When MaxLevel is above 46 no band matches, and Level keeps its previous value before
    /// the clamps below.
    /// </summary>
    private void MathLevel()
    {
        if (BoxType == 1 && CanUpgrade)
        {
            if (PlayerPrefsManager.MaxLevel <= 10)
            {
                Level = UnityEngine.Random.Range(PlayerPrefsManager.MinLevel + 1, PlayerPrefsManager.MinLevel + 4);
            }
            else if ((PlayerPrefsManager.MaxLevel > 10) && (PlayerPrefsManager.MaxLevel <= 14))
            {
                Level = UnityEngine.Random.Range(PlayerPrefsManager.MinLevel + 2, PlayerPrefsManager.MinLevel + 5);
            }
            else if ((PlayerPrefsManager.MaxLevel > 14) && (PlayerPrefsManager.MaxLevel <= 18))
            {
                Level = UnityEngine.Random.Range(PlayerPrefsManager.MinLevel + 3, PlayerPrefsManager.MinLevel + 6);
            }
            else if ((PlayerPrefsManager.MaxLevel > 18) && (PlayerPrefsManager.MaxLevel <= 22))
            {
                Level = UnityEngine.Random.Range(PlayerPrefsManager.MinLevel + 4, PlayerPrefsManager.MinLevel + 8);
            }
            else if ((PlayerPrefsManager.MaxLevel > 22) && (PlayerPrefsManager.MaxLevel <= 26))
            {
                Level = UnityEngine.Random.Range(PlayerPrefsManager.MinLevel + 5, PlayerPrefsManager.MinLevel + 11);
            }
            else if ((PlayerPrefsManager.MaxLevel > 26) && (PlayerPrefsManager.MaxLevel <= 30))
            {
                Level = UnityEngine.Random.Range(PlayerPrefsManager.MinLevel + 6, PlayerPrefsManager.MinLevel + 13);
            }
            else if ((PlayerPrefsManager.MaxLevel > 30) && (PlayerPrefsManager.MaxLevel <= 34))
            {
                Level = UnityEngine.Random.Range(PlayerPrefsManager.MinLevel + 7, PlayerPrefsManager.MinLevel + 15);
            }
            else if ((PlayerPrefsManager.MaxLevel > 34) && (PlayerPrefsManager.MaxLevel <= 40))
            {
                Level = UnityEngine.Random.Range(PlayerPrefsManager.MinLevel + 8, PlayerPrefsManager.MinLevel + 17);
            }
            else if ((PlayerPrefsManager.MaxLevel > 40) && (PlayerPrefsManager.MaxLevel <= 42))
            {
                Level = UnityEngine.Random.Range(PlayerPrefsManager.MinLevel + 9, PlayerPrefsManager.MinLevel + 19);
            }
            else if ((PlayerPrefsManager.MaxLevel > 42) && (PlayerPrefsManager.MaxLevel <= 44))
            {
                Level = UnityEngine.Random.Range(PlayerPrefsManager.MinLevel + 11, PlayerPrefsManager.MinLevel + 21);
            }
            else if ((PlayerPrefsManager.MaxLevel > 44) && (PlayerPrefsManager.MaxLevel <= 46))
            {
                Level = UnityEngine.Random.Range(PlayerPrefsManager.MinLevel + 13, PlayerPrefsManager.MinLevel + 23);
            }
        }
        else if (BoxType == 2 && CanUpgrade)
        {
            // Gift-box bands take their upper bound from MaxLevel instead of MinLevel, so results
            // stay several levels below the player's highest level.
            if (PlayerPrefsManager.MaxLevel <= 10)
            {
                Level = UnityEngine.Random.Range(PlayerPrefsManager.MinLevel + 2, PlayerPrefsManager.MaxLevel - 3);
            }
            else if ((PlayerPrefsManager.MaxLevel > 10) && (PlayerPrefsManager.MaxLevel <= 14))
            {
                Level = UnityEngine.Random.Range(PlayerPrefsManager.MinLevel + 3, PlayerPrefsManager.MaxLevel - 3);
            }
            else if ((PlayerPrefsManager.MaxLevel > 14) && (PlayerPrefsManager.MaxLevel <= 18))
            {
                Level = UnityEngine.Random.Range(PlayerPrefsManager.MinLevel + 5, PlayerPrefsManager.MaxLevel - 4);
            }
            else if ((PlayerPrefsManager.MaxLevel > 18) && (PlayerPrefsManager.MaxLevel <= 22))
            {
                Level = UnityEngine.Random.Range(PlayerPrefsManager.MinLevel + 7, PlayerPrefsManager.MaxLevel - 5);
            }
            else if ((PlayerPrefsManager.MaxLevel > 22) && (PlayerPrefsManager.MaxLevel <= 26))
            {
                Level = UnityEngine.Random.Range(PlayerPrefsManager.MinLevel + 9, PlayerPrefsManager.MaxLevel - 5);
            }
            else if ((PlayerPrefsManager.MaxLevel > 26) && (PlayerPrefsManager.MaxLevel <= 30))
            {
                Level = UnityEngine.Random.Range(PlayerPrefsManager.MinLevel + 11, PlayerPrefsManager.MaxLevel - 6);
            }
            else if ((PlayerPrefsManager.MaxLevel > 30) && (PlayerPrefsManager.MaxLevel <= 46))
            {
                Level = UnityEngine.Random.Range(PlayerPrefsManager.MinLevel + 12, PlayerPrefsManager.MaxLevel - 8);
            }
        }
        else
        {
            // This is the upgrade spin, reached when CanUpgrade is false. The previous Level rises
            // by 1 or 2, since the bound 3 is excluded.
            Level += UnityEngine.Random.Range(1, 3);
        }

        // Clamps the result to at least 1 and at most the value GameInfo.GetGameMaxLevel returns.
        if (Level < 1) { Level = 1; }
        if (Level > (Stage == 1 ? SingletonMono<GameInfo>.Instance.GetGameMaxLevel() : SingletonMono<GameInfo>.Instance.GetGameMaxLevel())) { Level = (Stage == 1 ? SingletonMono<GameInfo>.Instance.GetGameMaxLevel() : SingletonMono<GameInfo>.Instance.GetGameMaxLevel()); }
    }

    /// <summary>動畫跑的時候-關閉按鈕</summary>
    private void SlotActive(bool isActive)
    {
        // Controls are hidden by moving them 10000 units to the right rather than by deactivating
        // them. While spinning, the prompt is blank and the name field shows a fixed localized
        // text. Afterwards it shows the name of the rolled cat for the current scene.
        TextAsk.text = (isActive ? string.Empty : Singleton<LocalizationManager>.Instance.LocalizationText(1200012));
        TextCatName.text = (isActive ? Singleton<LocalizationManager>.Instance.LocalizationText(1200011) : Singleton<CatManager>.Instance.Name(Level, SceneManager.GetActiveScene().buildIndex));

        ButtonXRectTransform.anchoredPosition = (isActive ? Vector2.right * 10000 : Vector2.right * 340 + Vector2.up * 620);
        ButtonUpgradeRectTransform.anchoredPosition = (isActive ? Vector2.right * 10000 : Vector2.up * -455);
        AwardCatRectTransform.anchoredPosition = (isActive ? Vector2.right * 10000 : Vector2.up * 200);
        // The spinning image works the other way round: it sits on screen at y 600 during the spin
        // and is parked off screen afterwards.
        ImageSlotCatRectTransform.anchoredPosition = (isActive ? Vector2.up * 600 : Vector2.right * 10000);
        AnimatorImageSlotCat.SetBool("Spin", isActive);
    }

    /// <summary>
    /// Shows or parks the upgrade prompt and button for the spin just finished. It then clears
    /// CanUpgrade, so any further spin takes the +1/+2 path in MathLevel.
    /// </summary>
    private void CheckHaveUpgrade(bool canUpgrade)
    {
        TextAsk.text = (canUpgrade ? Singleton<LocalizationManager>.Instance.LocalizationText(1200012) : string.Empty);
        ButtonUpgradeRectTransform.anchoredPosition = (canUpgrade ? Vector2.up * -455 : Vector2.right * 10000);
        CanUpgrade = false;
    }

    /// <summary>關閉拉霸介面-將拉霸結果的貓物件化出來放在場上</summary>
    private void CloseSlotBox()
    {
        MoveOutScreen();
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.OpenBox);

        //打開盒子的效果
        GameObject cObject = Instantiate(CatPrefab);
        // The new cat gets the rolled Level and the seats passed to ShowSlotBox. The opening
        // particle plays at the cat's position, rotated -90 degrees on x.
        cObject.GetComponent<Cat>().SetCatData(Level, TargetCatSit, TargetBoxSit);
        Instantiate(ParitcleOpenBox, cObject.transform.position, Quaternion.Euler(-90, 0, 0));

        // The experience effect is keyed by Level - 1; for example, a level 3 cat passes 2.
        SingletonMono<GameInfo>.Instance.DoFlyExp(Level - 1, cObject.transform.position);

        // The group state is saved after the cat has been created and given its data. The move
        // check follows, and the box is destroyed before the auto-combine check runs.
        SingletonMono<CatObjectGroup>.Instance.SaveGroupState();
        SingletonMono<CatObjectGroup>.Instance.CheckNoMoreMove();

        Destroy(ReadyBox);
        SingletonMono<CatObjectGroup>.Instance.CheckAutoCombine();

        // Each close counts as one box opened toward the daily task.
        Singleton<HDailyTaskManager>.Instance.IncProgress(HDailyTaskManager.Type.OpenBox, 0);
    }

}
