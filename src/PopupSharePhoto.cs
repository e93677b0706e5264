/*
 * Album detail view for one cat. ShowSharePhoto clamps the id into the range 1 to the max level
 * and shows that cat's icon and name. Sharing deletes any old screenshot, raises the album share
 * overlay and captures the screen. It then polls for the file before passing it to the native
 * share sheet and logging a share event.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;

public class PopupSharePhoto : Popup
{
    [SerializeField] private Image ImageCatIcon;
    [SerializeField] private Text TextName;
    [SerializeField] private GameObject ButtonShare;
    [SerializeField] private GameObject ButtonClose;
    [SerializeField]
    private PopupLDShareImage _PopupShareImageScript;

    /// <summary>
    /// Clamped id from the last ShowSharePhoto call, used when sharing.
    /// </summary>
    int ID;

    private void Start()
    {
        AddClickEvent(ButtonShare, OnClickEvent);
        AddClickEvent(ButtonClose, OnClickEvent);
    }

    /// <summary>
    /// With a max level of 30, an id of 0 shows cat 1 and an id of 31 shows cat 30.
    /// </summary>
    public void ShowSharePhoto(int id)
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
        ImageCatIcon.sprite = SingletonMono<AllCatSprite>.Instance.GetCatSprite(ID);
        TextName.text = CatManager.Instance.Name(ID, SceneManager.GetActiveScene().buildIndex);
        MoveInScreen();
        // The share button stays hidden unless HSwitchManager enables sharing.
        ButtonShare.SetActive(Singleton<HSwitchManager>.Instance.isShareEnable);
    }
    private void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonShare))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // Removing the old file keeps the wait below from picking up a stale screenshot.
            if (File.Exists(Application.persistentDataPath + "/ScreenShot.png"))
            {
                File.Delete(Application.persistentDataPath + "/ScreenShot.png");
            }
            _PopupShareImageScript.ShowShareImageAlbum(ID);
            ScreenCapture.CaptureScreenshot("ScreenShot.png");
            StartCoroutine(WaitScreenShot());
        }
        else if (gameObjectClick.Equals(ButtonClose))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            MoveOutScreen();
        }
    }
    /// <summary>
    /// Polls about once a frame until the file exists or about 5 seconds of deltaTime have added
    /// up. The overlay is closed whether or not the file was found.
    /// </summary>
    IEnumerator WaitScreenShot()
    {
        float Timer = 0;
        while (!File.Exists(Application.persistentDataPath + "/ScreenShot.png"))
        {
            yield return new WaitForSeconds(Time.deltaTime);
            Timer += Time.deltaTime;
            if (Timer >= 5f)
            {
                break;
            }
        }
        Timer = 0;
        // This tracking event differs from the one in PopupNewCat's share only in its second
        // argument.
        if (File.Exists(Application.persistentDataPath + "/ScreenShot.png"))
        {
            Debug.Log("DoShareFunction");
            NativeShare.Share(Application.persistentDataPath + "/ScreenShot.png", string.Empty, string.Empty, true, "catcondonativeshare.test");
            TrackUtil.CustomEvent("share_group", "7", string.Empty, string.Empty);
        }
        _PopupShareImageScript.ClosePage();
    }
}
