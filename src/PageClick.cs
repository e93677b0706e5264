/*
 * Runs the home screen's button bar. Start hooks every button to a click handler, records the
 * album and double-money positions, and sets initial visibility. It then listens to
 * PlayerPrefsManager and HBGManager, so _UpdateContent re-runs on each data or background change.
 * _UpdateContent shows buttons by MaxLevel and summer state, then queues a coroutine that points
 * the tutorial hand once no other popup is open. The share button clears any old screenshot,
 * captures a new one, polls for the file and hands it to NativeShare.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class PageClick : SingletonMono<PageClick>
{
    [SerializeField]
    private GameObject ButtonShop = null;

    [SerializeField]
    private Button ButtonShopScript = null;

    [SerializeField]
    private Image ImageButtonShop = null;

    [SerializeField]
    private Image ImageButtonDoubleMoney = null;

    [SerializeField]
    private Button ButtonDoubleMoneyScript = null;

    [SerializeField]
    private GameObject ButtonAchievement = null;

    [SerializeField]
    private GameObject ButtonBBS = null;

    [SerializeField]
    private GameObject ButtonOptions = null;

    [SerializeField]
    private GameObject ButtonUpgrade = null;

    [SerializeField]
    private GameObject ButtonDoubleMoney = null;

    [SerializeField]
    private GameObject ButtonAlbum = null;

    [SerializeField]
    private GameObject ButtonShare = null;

    [SerializeField]
    private RectTransform ImageExclamationShop = null;

    [SerializeField]
    private RectTransform ImageExclamationAchievement = null;

    [SerializeField]
    private RectTransform TopCenterGroupRectTransform = null;

    [SerializeField]
    private RectTransform ImageLogoRectTransform = null;

    [SerializeField]
    private GameObject ButtonLuckyDraw = null;

    [SerializeField]
    private GameObject LDButtonShare = null;

    [SerializeField] private GameObject _btnSummer = null;
    [SerializeField] private GameObject _btnReplaceBG = null;
    [SerializeField] private GameObject _btnCombine = null;

    /// <summary>
    /// Index 0 is the unlocked look and index 1 the locked look, chosen in ChangeShopState.
    /// </summary>
    [SerializeField]
    private Sprite[] SpriteButtonShop = new Sprite[2];

    /// <summary>
    /// Indices 0 and 1 are the normal and pressed sprites when no time is left; 2 and 3 are used
    /// when time is left. See ChangeDoubleMoneyState.
    /// </summary>
    [SerializeField]
    private Sprite[] SpriteButtonDoubleMoney = new Sprite[4];

    /// <summary>
    /// Captured in Start; ChangeDoubleEarnButtonState puts the album in the double-money slot while
    /// that button is hidden.
    /// </summary>
    private Vector3 albumOriginalPos;
    private Vector3 doubleMoneyOriginalPos;

    void Start()
    {
        EventTriggerListener.Get(ButtonShop).onClick         += this.OnClickEvent;
        EventTriggerListener.Get(ButtonAchievement).onClick  += this.OnClickEvent;
        EventTriggerListener.Get(ButtonBBS).onClick          += this.OnClickEvent;
        EventTriggerListener.Get(ButtonOptions).onClick      += this.OnClickEvent;
        EventTriggerListener.Get(ButtonUpgrade).onClick      += this.OnClickEvent;
        EventTriggerListener.Get(ButtonDoubleMoney).onClick  += this.OnClickEvent;
        EventTriggerListener.Get(ButtonAlbum).onClick        += this.OnClickEvent;
        EventTriggerListener.Get(ButtonLuckyDraw).onClick    += this.OnClickEvent;
        // These all share OnClickEvent, which tells them apart by the clicked object; the three
        // below have their own handlers.
        EventTriggerListener.Get(LDButtonShare).onClick      += this.OnClickEvent;

        EventTriggerListener.Get(_btnSummer).onClick         += _OnClickBtnSummer;
        EventTriggerListener.Get(_btnReplaceBG).onClick       += _OnClickBtnReplaceBG;
        EventTriggerListener.Get(_btnCombine).onClick        += _OnClickBtnCombine;

        // Must run before ChangeDoubleEarnButtonState below, which can move the album; reading
        // later could capture the moved position.
        albumOriginalPos = ButtonAlbum.transform.localPosition;
        doubleMoneyOriginalPos = ButtonDoubleMoney.transform.localPosition;

        ChangeDoubleEarnButtonState();
        ChangeBBSButtonState();
        // The shop unlocks at MaxLevel 5, the same threshold _UpdateContent uses for the
        // background buttons.
        ChangeShopState(PlayerPrefsManager.MaxLevel >= 5);

        _UpdateContent();

        // Both subscriptions are removed in OnDestroy, as the singletons outlive the page.
        PlayerPrefsManager.onUserDataUpdated += PlayerPrefsManager_onUserDataUpdated;
        HBGManager.Instance.onStateUpdated += Instance_onStateUpdated;
    }

    void OnDestroy()
    {
        PlayerPrefsManager.onUserDataUpdated -= PlayerPrefsManager_onUserDataUpdated;
        HBGManager.Instance.onStateUpdated -= Instance_onStateUpdated;
    }

    void Instance_onStateUpdated()
    {
        _UpdateContent();
    }

    void PlayerPrefsManager_onUserDataUpdated()
    {
        _UpdateContent();
    }

    private void _OnClickBtnCombine(GameObject go)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
        SingletonMono<PopupManager>.Instance.ShowPopupAutoCombine();
    }

    void _OnClickBtnReplaceBG(GameObject go)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
        // Reads the effective type, so an expired summer choice counts as Normal and the click
        // sets Summer again.
        if (HBGManager.Instance.GetCurrentBGType() == HBGManager.Type.Normal)
        {
            HBGManager.Instance.ChangeBackground(HBGManager.Type.Summer);
        }
        else
        {
            HBGManager.Instance.ChangeBackground(HBGManager.Type.Normal);
        }
    }

    void _OnClickBtnSummer(GameObject go)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
        SingletonMono<PopupManager>.Instance.ShowPopupBackgroundBox();
    }

    private void _UpdateContent()
    {
        // Lucky draw shows from MaxLevel 6 up.
        if (PlayerPrefsManager.MaxLevel >= 6)
        {
            ButtonLuckyDraw.SetActive(true);
        }
        else
        {
            ButtonLuckyDraw.SetActive(false);
        }

        if (PlayerPrefsManager.MaxLevel >= 5)
        {
            // Exactly one of the two shows: the summer box button while IsSummerBGEnable is false,
            // the swap button while it is true.
            _btnSummer.SetActive(!HBGManager.Instance.IsSummerBGEnable());
            _btnReplaceBG.SetActive(HBGManager.Instance.IsSummerBGEnable());
        }
        else
        {
            _btnSummer.SetActive(false);
            _btnReplaceBG.SetActive(false);
        }
        CheckShowTutorial();
    }

    public void CheckShowTutorial()
    {
        StartCoroutine(_CheckShowTutorial());
    }

    System.Collections.IEnumerator _CheckShowTutorial()
    {
        // Waits one frame first, then until PopupManager reports no other page open, so the hand
        // is not shown over a popup.
        yield return null;
        while (SingletonMono<PopupManager>.Instance.HasOtherPageShow())
        {
            yield return null;
        }
        // The lottery hand needs MaxLevel exactly 6, the first dial reward taken and
        // LuckyDrawNumber at 0; from level 7 on this branch no longer fires.
        if (!PopupSpecialTutorial.Instance.isLotteryTutorialDoing && PlayerPrefsManager.MaxLevel == 6 && PlayerPrefsManager.GainDialFirstReward && PlayerPrefsManager.LuckyDrawNumber == 0)
        {
            // Set before ShowHand so later _UpdateContent calls skip this branch instead of
            // showing the hand again.
            PopupSpecialTutorial.Instance.isLotteryTutorialDoing = true;
            PopupSpecialTutorial.Instance.ShowHand(ButtonLuckyDraw, Vector3.zero);
        }
        else if (PopupSpecialTutorial.Instance.isBookTutorialDoing)
        {
            PopupSpecialTutorial.Instance.ShowHand(ButtonAlbum, new Vector3(60f, -80f, 0f));
        }
    }

    private void OnClickEvent(GameObject gameObjectClick)
    {
        // Every click on these buttons also re-checks whether the double-money ad button can
        // appear.
        ChangeDoubleEarnButtonState();

        if (gameObjectClick.Equals(ButtonShop))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            SingletonMono<PopupManager>.Instance.ShowPopupShop();
        }
        else if (gameObjectClick.Equals(ButtonOptions))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            SingletonMono<PopupManager>.Instance.ShowPopupOption();
        }
        else if (gameObjectClick.Equals(ButtonAchievement))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            SingletonMono<PopupManager>.Instance.ShowPopupAchievement();
            // Opening achievements also clears its marker.
            HideExclamationAchievement();
        }
        else if (gameObjectClick.Equals(ButtonUpgrade))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            SingletonMono<PopupManager>.Instance.ShowPopupUpgradeBox();
        }
        else if (gameObjectClick.Equals(ButtonDoubleMoney))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            SingletonMono<PopupManager>.Instance.ShowPopupDoubleMoney();
        }
        else if (gameObjectClick.Equals(ButtonAlbum))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            SingletonMono<PopupManager>.Instance.ShowPopupPhotoBook();
        }
        else if (gameObjectClick.Equals(ButtonLuckyDraw))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            SingletonMono<PopupManager>.Instance.ShowPopupLuckyDraw();
        }
        else if (gameObjectClick.Equals(LDButtonShare))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // The old file is deleted first so WaitScreenShot's existence check sees only the new
            // capture.
            if (File.Exists(Application.persistentDataPath + "/ScreenShot.png"))
            {
                File.Delete(Application.persistentDataPath + "/ScreenShot.png");
            }
            SingletonMono<PopupManager>.Instance.ShowPopupLDShareImageHome();
            ScreenCapture.CaptureScreenshot("ScreenShot.png");
            StartCoroutine(WaitScreenShot());
        }
        else if (gameObjectClick.Equals(ButtonBBS))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            PrironorSDKController.GetInstance().ShowBBS();
        }
    }

    System.Collections.IEnumerator WaitScreenShot()
    {
        float Timer = 0;

        // Polls until the capture file appears or Timer reaches 5.
        while (!File.Exists(Application.persistentDataPath + "/ScreenShot.png"))
        {
            yield return new WaitForSeconds(Time.deltaTime);
            Timer += Time.deltaTime;
            if (Timer >= 5f)
            {
                break;
            }
            yield return null;
            Timer += Time.deltaTime;
        }

        Timer = 0;

        // Shares only if the capture exists; the share popup is closed either way.
        if (File.Exists(Application.persistentDataPath + "/ScreenShot.png"))
        {
            NativeShare.Share(Application.persistentDataPath + "/ScreenShot.png", string.Empty, string.Empty, true, "catcondonativeshare.test");
            TrackUtil.CustomEvent("share_group", "16", string.Empty, string.Empty);
        }

        SingletonMono<PopupManager>.Instance.ClosePopupLDShareImage();
    }

    public void ChangeShopState(bool unlocked)
    {
        ButtonShopScript.enabled = unlocked;
        // Disabling raycastTarget as well stops the image from receiving pointer hits while
        // locked.
        ImageButtonShop.raycastTarget = unlocked;
        ImageButtonShop.sprite = SpriteButtonShop[(unlocked) ? 0 : 1];
    }

    private void ChangeDoubleEarnButtonState()
    {
        // Once the button is showing this returns at once, so it stays shown; only a hidden button
        // is re-checked against ad readiness.
        if (ButtonDoubleMoney.activeSelf)
        {
            return;
        }
        var ready = PrironorAdController.GetInstance().IsVideoAdReady((int)AdRewardedVideoTypeGP.Money);
        ButtonDoubleMoney.SetActive(ready);

        // With an ad ready the album keeps its place; otherwise it moves into the hidden
        // double-money button's spot.
        ButtonAlbum.transform.localPosition = ready ? albumOriginalPos : doubleMoneyOriginalPos;
    }

    private void ChangeBBSButtonState()
    {
        // BBS and achievement buttons are always hidden here; share follows
        // HSwitchManager.isShareEnable.
        ButtonBBS.SetActive(false);
        ButtonAchievement.SetActive(false);
        LDButtonShare.SetActive(Singleton<HSwitchManager>.Instance.isShareEnable);
    }

    public void ChangeDoubleMoneyState(int time)
    {
        // Any positive time picks the second sprite pair; zero or negative picks the first.
        if (time > 0)
        {
            ImageButtonDoubleMoney.sprite = SpriteButtonDoubleMoney[2];

            // SpriteState is a struct, so it is copied, changed and assigned back; changing the
            // copy alone would not reach the Button.
            SpriteState spriteState = ButtonDoubleMoneyScript.spriteState;
            spriteState.pressedSprite = SpriteButtonDoubleMoney[3];
            ButtonDoubleMoneyScript.spriteState = spriteState;
        }
        else
        {
            ImageButtonDoubleMoney.sprite = SpriteButtonDoubleMoney[0];

            SpriteState spriteState = ButtonDoubleMoneyScript.spriteState;
            spriteState.pressedSprite = SpriteButtonDoubleMoney[1];
            ButtonDoubleMoneyScript.spriteState = spriteState;
        }
    }


    public void ShowExclamationShop()
    {
        // Markers are shown and hidden by position: shown at a fixed anchored offset, hidden by
        // moving to x 10000 while the object stays active.
        ImageExclamationShop.anchoredPosition = Vector2.right * -135f + Vector2.up * 82f;
    }

    public void HideExclamationShop()
    {
        ImageExclamationShop.anchoredPosition = Vector2.right * 10000f;
    }

    public void ShowExclamationAchievement()
    {
        ImageExclamationAchievement.anchoredPosition = Vector2.right * -65f + Vector2.up * 55f;
    }

    public void HideExclamationAchievement()
    {
        ImageExclamationAchievement.anchoredPosition = Vector2.right * 10000f;
    }
}
