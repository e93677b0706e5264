/*
 * Settings popup that toggles music and sound mute, restores purchases and closes itself. Each
 * open and each toggle increments its own slot in TestMode.cheatActionCounters, and closing checks
 * those counts to decide whether to show the cheat panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupOption : Popup
{
    [SerializeField] private GameObject ButtonBGM;
    [SerializeField] private GameObject ButtonSound;
    [SerializeField] private Image ImageBGM;
    [SerializeField] private Image ImageSound;
    [SerializeField] private GameObject ButtonRestorePurchase;
    [SerializeField] private GameObject ButtonX;
    [SerializeField] private PurchaserManager PurchaserManagerScript;
    /// <summary>
    /// In both arrays, index 0 is the unmuted icon and index 1 the muted one.
    /// </summary>
    [SerializeField] private Sprite[] SpriteBGM = new Sprite[2];
    [SerializeField] private Sprite[] SpriteSound = new Sprite[2];

    private void Start()
    {
        ImageBGM.sprite = PlayerPrefsManager.IsMuteBGM ? SpriteBGM[1] : SpriteBGM[0];
        ImageSound.sprite = PlayerPrefsManager.IsMuteSound ? SpriteSound[1] : SpriteSound[0];
        // The mute toggles react on pointer down, while restore and close react on click.
        AddDownEvent(ButtonBGM, OnDownEvent);
        AddDownEvent(ButtonSound, OnDownEvent);
        AddClickEvent(ButtonRestorePurchase, OnClickEvent);
        AddClickEvent(ButtonX, OnClickEvent);
    }
    public void ShowSetting()
    {
        MoveInScreen();
        TestMode.cheatActionCounters[0]++;
    }

    private void OnDownEvent(GameObject gameObjectDown)
    {
        if (gameObjectDown.Equals(ButtonBGM))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // Flips the stored flag, then redraws the icon from PlayerPrefsManager, so the icon
            // shows whatever the mute call saved.
            SingletonMono<MusicManager>.Instance.SetBGMMute(!PlayerPrefsManager.IsMuteBGM);
            ImageBGM.sprite = PlayerPrefsManager.IsMuteBGM ? SpriteBGM[1] : SpriteBGM[0];
            TestMode.cheatActionCounters[1]++;
        }
        else if (gameObjectDown.Equals(ButtonSound))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            SingletonMono<MusicManager>.Instance.SetSoundMute(!PlayerPrefsManager.IsMuteSound);
            ImageSound.sprite = PlayerPrefsManager.IsMuteSound ? SpriteSound[1] : SpriteSound[0];
            TestMode.cheatActionCounters[2]++;
        }
    }

    private void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonRestorePurchase))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            PurchaserManagerScript.Prironor_RestorePurchase();
        }
        else if (gameObjectClick.Equals(ButtonX))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            MoveOutScreen();
            // Requires more than 5 opens, more than 10 music toggles and more than 10 sound
            // toggles, for example 6, 11 and 11. The counters are not reset here. The remote
            // switch data must also be present with cheatEnable set.
            if (TestMode.cheatActionCounters[0] > 5 && TestMode.cheatActionCounters[1] > 10 && TestMode.cheatActionCounters[2] > 10)
            {
                if (PrironorSDKController.switchData != null && PrironorSDKController.switchData.cheatEnable) {
                    TestMode.ShowCheatPanel();
                }
            }
        }
    }
}
