/*
 * Shows the card for a newly unlocked cat. ShowNewCat clamps the id, fills in the sprite, name and
 * language-specific title, and slides the popup in. Closing the card can chain into the shop tips,
 * the rating prompt or tutorial step 5, depending on the id and saved flags. The share button
 * captures a screenshot and hands it to the native share sheet once the file appears.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.IO;

public class PopupNewCat : Popup
{
    [SerializeField] private Image ImageCat;
    [SerializeField] private Text TextName;
    [SerializeField] private GameObject ButtonClose;
    [SerializeField] private Image ImageTitle;
    [SerializeField] private GameObject LDButtonShare;
    /// <summary>
    /// Overlay shown over the card while the screenshot is taken, and closed when sharing finishes.
    /// </summary>
    [SerializeField]
    private PopupLDShareImage _PopupShareImageScript;
    /// <summary>
    /// Title images indexed by language in the order of the switch below. Eight entries are
    /// expected.
    /// </summary>
    [SerializeField]
    private Sprite[] SpriteTitle = new Sprite[8];

    /// <summary>
    /// Clamped cat id from the last ShowNewCat call, read again by the close and share handlers.
    /// </summary>
    int ID;

    private void Start()
    {
        AddClickEvent(ButtonClose, OnClickEvent);
        AddClickEvent(LDButtonShare, OnClickEvent);
    }

    /// <summary>
    /// Clamps id into the range 1 to the game's max level; with a max of 30, an id of 0 becomes 1
    /// and 42 becomes 30. The name is looked up using the active scene's build index.
    /// </summary>
    public void ShowNewCat(int id)
    {
        ID = id;
        if (ID < 1)
        {
            ID = 1;
        }
        if (ID > SingletonMono<GameInfo>.Instance.GetGameMaxLevel())
        {
            ID = SingletonMono<GameInfo>.Instance.GetGameMaxLevel();
        }
        ImageCat.sprite = SingletonMono<AllCatSprite>.Instance.GetCatSprite(ID);
        TextName.text = CatManager.Instance.Name(ID, SceneManager.GetActiveScene().buildIndex);
        // Picks the title sprite by language code, falling back to index 0.
        switch (PlayerPrefsManager.NowLanguage)
        {
            case "EN":
                ImageTitle.sprite = SpriteTitle[0];
                break;
            case "ES":
                ImageTitle.sprite = SpriteTitle[1];
                break;
            case "ZH_TW":
                ImageTitle.sprite = SpriteTitle[2];
                break;
            case "ZH_CH":
                ImageTitle.sprite = SpriteTitle[3];
                break;
            case "JA":
                ImageTitle.sprite = SpriteTitle[4];
                break;
            case "DE":
                ImageTitle.sprite = SpriteTitle[5];
                break;
            case "FR":
                ImageTitle.sprite = SpriteTitle[6];
                break;
            case "IT":
                ImageTitle.sprite = SpriteTitle[7];
                break;
            default:
                ImageTitle.sprite = SpriteTitle[0];
                break;
        }
        MoveInScreen();
        // The share button only appears when HSwitchManager enables sharing.
        LDButtonShare.SetActive(Singleton<HSwitchManager>.Instance.isShareEnable);
    }

    private void OnClickEvent(GameObject gameObjectClick)
    {
        // Level milestones: 5 opens the shop tips and switches the page to shop state, and 9, 13,
        // 16 or 20 ask for a rating unless one was already given. Either popup opens just before
        // this card slides out.
        if (gameObjectClick.Equals(ButtonClose))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            if (ID == 5)
            {
                SingletonMono<PopupManager>.Instance.ShowPopupShopTips();
                SingletonMono<PageClick>.Instance.ChangeShopState(true);
            }
            if (ID == 9 || ID == 13 || ID == 16 || ID == 20)
            {
                if (!PlayerPrefsManager.IsRateUs)
                {
                    SingletonMono<PopupManager>.Instance.ShowPopupRateUs();
                }
            }
            MoveOutScreen();
            // Until the tutorial is finished, closing this card moves the tutorial to step 5.
            if (!PlayerPrefsManager.IsFinishTutorial)
            {
                SingletonMono<PopupManager>.Instance.ShowPopupTutorial(5);
            }
        }
        else if (gameObjectClick.Equals(LDButtonShare))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // Deleting any old screenshot first means the polling below only succeeds once the new
            // capture has been written.
            if (File.Exists(Application.persistentDataPath + "/ScreenShot.png"))
            {
                File.Delete(Application.persistentDataPath + "/ScreenShot.png");
            }
            _PopupShareImageScript.ShowShareImageUnlock(ID);
            // The capture is written at the end of the frame rather than during this call, so the
            // file is polled for instead of being read right away.
            ScreenCapture.CaptureScreenshot("ScreenShot.png");
            StartCoroutine(WaitScreenShot());
        }
    }
    /// <summary>
    /// Waits roughly one frame per pass and adds deltaTime, until the file exists or about 5
    /// seconds have passed. If the file never appears, nothing is shared, but the overlay is still
    /// closed.
    /// </summary>
    IEnumerator WaitScreenShot()
    {
        float Timer = 0;
        while (!File.Exists(Application.persistentDataPath + "/ScreenShot.png"))
        {
            yield return new WaitForSeconds(Time.deltaTime);
            Timer += Time.deltaTime;
            if(Timer >= 5f)
            {
                break;
            }
        }
        Timer = 0;
        if (File.Exists(Application.persistentDataPath + "/ScreenShot.png"))
        {
            NativeShare.Share(Application.persistentDataPath + "/ScreenShot.png", string.Empty, string.Empty, true, "catcondonativeshare.test");
            TrackUtil.CustomEvent("share_group", "8", string.Empty, string.Empty);
        }
        _PopupShareImageScript.ClosePage();
    }
}
