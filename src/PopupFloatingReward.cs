/*
 * Popup opened by the floating button. Each time it is shown, it picks one of two reward kinds at
 * random and describes it. Its play button shows a rewarded video for slot 8 and applies that same
 * reward kind when the ad is closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupFloatingReward : HPopup
{
    public const string NAME = "PopupFloatingReward";

    [SerializeField]
    private GameObject _btnPlay;

    [SerializeField]
    private GameObject _btnClose;

    [SerializeField]
    private Text _txtCount;

    [SerializeField]
    private Text _txtContent;

    private HFloatingManager.Type _type;

    private void Start()
    {
        EventTriggerListener.Get(_btnPlay).onClick += _OnClickBtnPlay;
        EventTriggerListener.Get(_btnClose).onClick += _OnClickBtnClose;
    }

    private void _OnClickBtnPlay(GameObject go)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // With no network, the play button shows an alert instead of an ad and the popup stays
            // open.
            PrironorSDKController.GetInstance().ShowAlert();
        }
        else
        {
            bool isAdReady = PrironorAdController.GetInstance().IsVideoAdReady(8);
            if (isAdReady)
            {
                PrironorAdController.GetInstance().ShowVideoAd(8, delegate (int status, string blockId, string msg)
                {
                    if (status == AdCallBackStatus.onAdClosed)
                    {
                        // _type is the kind picked at show time, so the reward matches what the
                        // text promised; the popup closes only after a closed ad.
                        Singleton<HFloatingManager>.Instance.ApplyReward(_type);
                        MoveOutScreen();
                        Debug.Log("PopupFloatingReward play video success");
                    }
                    else
                    {
                        Debug.Log("Play erro:blockId==" + blockId + "+Status==+Msg==" + msg);
                    }
                });
            }
            else
            {
                Debug.Log("PopupFloatingReward ad is not ready");
            }
        }
    }

    private void _OnClickBtnClose(GameObject go)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
        MoveOutScreen();
    }

    public override void Show(object data)
    {
        MoveInScreen();
        _UpdateContent();
    }

    private void _UpdateContent()
    {
        // Integer Random.Range excludes 200, so 0 to 199 divided by 100 gives 0 or 1 with equal
        // odds, cast to the reward type.
        _type = (HFloatingManager.Type)(Random.Range(0, 200) / 100);
        if (_type == HFloatingManager.Type.Direct)
        {
            // The coin amount is computed once at show time and passed through the unit-string
            // formatter.
            string text = SystemTools.ToUnitString(Singleton<HFloatingManager>.Instance.CalcDirectMultiplyCoins());
            _txtCount.text = text;
            _txtContent.text = HLocalizationManager.Localize("floating_reward_content_type1", text);
        }
        else
        {
            // The "5x" count label has to be changed together with DURATION_MULTIPLY.
            _txtCount.text = "5x";
            _txtContent.text = HLocalizationManager.Localize("floating_reward_content_type2", HFloatingManager.DURATION_MULTIPLY, HFloatingManager.DURATION_TIME);
        }
    }
}
