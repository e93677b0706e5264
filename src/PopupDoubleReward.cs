/*
 * A reward popup that reports its outcome through Data.callback. It passes true when a video
 * finished or the app resumed after sharing, and false on close. Show takes a Data object and
 * fills the text and the icon, using the coin sprite when no icon is given. It enables the video
 * button only if the ad at adIndex is ready at that moment. Sharing copies an image out of
 * streaming assets to persistent storage, opens the native share sheet and grants the reward when
 * the app resumes.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class PopupDoubleReward : HPopup
{
    /// <summary>
    /// Settings supplied by the caller. adIndex is passed straight to the ad controller as the
    /// rewarded video type.
    /// </summary>
    public class Data
    {
        public int adIndex;
        public string txtVideo;
        public Action<bool> callback;
        public string content;
        public Sprite icon;
        public string sharePicture;
        public string shareDlogParam;
    }

    public const string NAME = "PopupDoubleReward";

    [SerializeField] private Image _imgReward;
    [SerializeField] private Text _txtReward;
    [SerializeField] private Button _btnShare;
    [SerializeField] private Button _btnVideo;
    [SerializeField] private Sprite _spCoin;
    [SerializeField] private Text _txtVideo;

    private Data _data;
    /// <summary>
    /// Set after the share sheet opens, so that OnApplicationPause can tell a resume after sharing
    /// from any other resume.
    /// </summary>
    private bool _isShareAction;

    public override void Show(object data)
    {
        MoveInScreen();
        _data = data as Data;
        _txtReward.text = _data.content;
        if (_data.icon != null)
        {
            _imgReward.sprite = _data.icon;
        }
        else
        {
            _imgReward.sprite = _spCoin;
        }

        _txtVideo.text = _data.txtVideo;

        bool adReady = PrironorAdController.GetInstance().IsVideoAdReady(_data.adIndex);
        _btnVideo.interactable = adReady;

        // The share button appears only when sharing is switched on and a share picture name is
        // given.
        _btnShare.gameObject.SetActive(Singleton<HSwitchManager>.Instance.isShareEnable &&
                                       !string.IsNullOrEmpty(_data.sharePicture));
    }

    public void OnClickBtnVideo()
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
        
        bool adReady = PrironorAdController.GetInstance().IsVideoAdReady(_data.adIndex);

        if (adReady)
        {
            PrironorAdController.GetInstance().ShowVideoAd(_data.adIndex,
                (status, blockId, msg) =>
                {
                    if (status == AdCallBackStatus.onAdClosed)
                    {
                        _ClosePopup(true);
                        Debug.Log("PopupDoubleReward play video success");
                    }
                    else
                    {
                        Debug.Log("Play erro:blockId==" + blockId + "+Status==+Msg==" + msg);
                    }
                });
        }
    }

    public void OnClickBtnShare()
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
        StartCoroutine(_WaitShare());
    }

    private IEnumerator _WaitShare()
    {
        string srcPath = Application.streamingAssetsPath + "/share_summer.png";

        string dstPath = Application.persistentDataPath + "/share_summer.png";

        // On some platforms streaming assets sit inside a compressed package, so the file is read
        // through WWW and then written to a normal path that the share plugin can open.
        WWW www = new WWW(srcPath);
        yield return www;

        float timer = 0;

        File.WriteAllBytes(dstPath, www.bytes);

        // Waits up to about 5 seconds, counted in frame-length steps, for the written file to
        // appear. If it still is not there, nothing is shared.
        while (!File.Exists(dstPath))
        {
            yield return new WaitForSeconds(Time.deltaTime);
            timer += Time.deltaTime;
            if (timer >= 5f)
            {
                break;
            }
        }

        timer = 0;

        if (File.Exists(dstPath))
        {
            NativeShare.Share(dstPath, string.Empty, string.Empty, true, "catcondonativeshare.test");
            _isShareAction = true;
            TrackUtil.CustomEvent("share_group", _data.shareDlogParam, string.Empty, string.Empty);
        }
    }

    private void OnApplicationPause(bool pause)
    {
        // Only the first resume after a share grants the reward, because the flag is cleared here.
        if (!pause && _isShareAction)
        {
            _ClosePopup(true);
            _isShareAction = false;
        }
    }

    public void OnClickBtnClose()
    {
        _ClosePopup(false);
    }

    /// <summary>
    /// Hides the popup and invokes the callback once, then drops _data. If no callback was
    /// supplied, _data is kept.
    /// </summary>
    private void _ClosePopup(bool flag)
    {
        MoveOutScreen();
        if (_data.callback != null)
        {
            _data.callback(flag);
            _data = null;
        }
    }
}
