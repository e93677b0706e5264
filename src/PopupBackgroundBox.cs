/*
 * Popup for unlocking and applying the summer background. While it is locked, the player can watch
 * a video ad or share an image to get it. Once it is unlocked, a replace button applies it and
 * closes the popup. The background manager's state event refreshes the buttons while the popup is
 * visible.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class PopupBackgroundBox : Popup
{
    [SerializeField]
    private GameObject _btnClose;

    [SerializeField]
    private GameObject _btnShare;

    [SerializeField]
    private GameObject _btnVideo;

    [SerializeField]
    private GameObject _btnReplace;

    [SerializeField]
    private Text _txtContent;

    private float _shareActionBeginTime;

    private void Start()
    {
        EventTriggerListener.Get(_btnClose).onClick += _OnClickBtnClose;
        EventTriggerListener.Get(_btnShare).onClick += _OnClickBtnShare;
        EventTriggerListener.Get(_btnVideo).onClick += _OnClickBtnVideo;
        EventTriggerListener.Get(_btnReplace).onClick += _OnClickBtnReplace;
        Singleton<HBGManager>.Instance.onStateUpdated += Instance_onStateUpdated;
    }

    private void OnDestroy()
    {
        Singleton<HBGManager>.Instance.onStateUpdated -= Instance_onStateUpdated;
    }

    private void Instance_onStateUpdated()
    {
        if (IsShow)
        {
            _UpdateContent();
        }
    }

    private void _OnClickBtnShare(GameObject go)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
        StartCoroutine(_WaitSummerBG());
    }

    /// <summary>
    /// Copies the share image from streaming assets to persistent storage through WWW, because
    /// streaming assets are not a plain file path on every platform, then shares the copy.
    /// </summary>
    private IEnumerator _WaitSummerBG()
    {
        string srcPath = Application.streamingAssetsPath + "/share_summer.png";
        string dstPath = Application.persistentDataPath + "/share_summer.png";
        WWW www = new WWW(srcPath);
        yield return www;
        float timer = 0f;
        File.WriteAllBytes(dstPath, www.bytes);
        // Waits up to about 5 seconds for the written file to appear; if it is still missing,
        // nothing is shared and no start time is recorded.
        while (!File.Exists(dstPath))
        {
            yield return new WaitForSeconds(Time.deltaTime);
            timer += Time.deltaTime;
            if (timer >= 5f)
            {
                break;
            }
        }
        timer = 0f;
        if (File.Exists(dstPath))
        {
            NativeShare.Share(dstPath, string.Empty, string.Empty, true, "catcondonativeshare.test");
            // Start time that OnApplicationPause reads to decide whether the share counts.
            _shareActionBeginTime = Time.realtimeSinceStartup;
            TrackUtil.CustomEvent("share_group", "18", string.Empty, string.Empty);
        }
    }

    private void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            // On resume, the background is granted only if a share was started and more than 3
            // seconds passed; resetting to 0 afterwards means one share grants it at most once.
            if (_shareActionBeginTime > 1f && Time.realtimeSinceStartup - _shareActionBeginTime > 3f)
            {
                Singleton<HBGManager>.Instance.ReceiveSummerBG();
            }
            _shareActionBeginTime = 0f;
        }
    }

    private void _OnClickBtnVideo(GameObject go)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
        bool isAdReady = PrironorAdController.GetInstance().IsVideoAdReady(9);
        // With no ad ready, the click only plays the sound.
        if (isAdReady)
        {
            PrironorAdController.GetInstance().ShowVideoAd(9, delegate (int status, string blockId, string msg)
            {
                // Only a closed ad grants the background; every other status is just logged.
                if (status == AdCallBackStatus.onAdClosed)
                {
                    Singleton<HBGManager>.Instance.ReceiveSummerBG();
                    Debug.Log("PopupBackgroundBox play video success");
                }
                else
                {
                    Debug.Log("Play erro:blockId==" + blockId + "+Status==+Msg==" + msg);
                }
            });
        }
    }

    private void _OnClickBtnReplace(GameObject go)
    {
        Singleton<HBGManager>.Instance.ChangeBackground(HBGManager.Type.Summer);
        MoveOutScreen();
    }

    private void _OnClickBtnClose(GameObject go)
    {
        MoveOutScreen();
    }

    public void Show()
    {
        _UpdateContent();
        MoveInScreen();
    }

    private void _UpdateContent()
    {
        if (Singleton<HBGManager>.Instance.IsSummerBGEnable())
        {
            _btnReplace.SetActive(true);
            _btnVideo.SetActive(false);
            _btnShare.SetActive(false);
            _txtContent.text = HLocalizationManager.Localize("summer_bg_to_replace");
        }
        else
        {
            // The video button shows only when slot 9 has an ad ready, and the share button only
            // when sharing is switched on.
            bool isAdReady = PrironorAdController.GetInstance().IsVideoAdReady(9);
            _btnReplace.SetActive(false);
            _btnVideo.SetActive(isAdReady);
            _btnShare.SetActive(Singleton<HSwitchManager>.Instance.isShareEnable);
            _txtContent.text = HLocalizationManager.Localize("summer_bg_to_receive");
        }
    }
}
