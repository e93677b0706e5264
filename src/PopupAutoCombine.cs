/*
 * Popup offering auto-combine in exchange for a rewarded video: the button plays ad slot 10 and,
 * once the ad closes, starts auto-combine through GameSystem, shows a tip and hides itself.
 * Callers drive the countdown display through SetTextRemainTime, SetSliderTime and
 * CheckButtonState.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupAutoCombine : Popup
{
    [SerializeField]
    GameObject ButtonDoIt;
    [SerializeField]
    GameObject ButtonClose;

    [SerializeField]
    Image ImageButtonDoIt;
    [SerializeField]
    Sprite[] SpriteButtonDoIt;
    [SerializeField]
    Button ButtonDoItScript;

    [SerializeField]
    Text TextRemainTime;
    [SerializeField]
    Slider SliderTime;

    [SerializeField]
    RectTransform RectTransformLight;

    void Start()
    {
        AddClickEvent(ButtonDoIt, OnClickEvent);
        AddClickEvent(ButtonClose, OnClickEvent);
    }

    public void Show()
    {
        MoveInScreen();
    }

    /// <summary>
    /// A DoIt click only acts while PlayerPrefsManager.AutoCombineTime is 0 or less; with time left
    /// the click matches neither branch and is ignored, without even a sound.
    /// </summary>
    private void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonDoIt) 
            && PlayerPrefsManager.AutoCombineTime <= 0)
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // Offline players get the SDK alert and no ad attempt.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                PrironorSDKController.GetInstance().ShowAlert(null);
                return;
            }
            bool isAdReady = PrironorAdController.GetInstance().IsVideoAdReady(10);
            if (isAdReady)
            {
                // Only the onAdClosed status grants the reward; any other status is just logged
                // and the popup stays open.
                PrironorAdController.GetInstance().ShowVideoAd(10, (status, blockId, msg) => {
                    if (status == AdCallBackStatus.onAdClosed)
                    {
                        SingletonMono<GameSystem>.Instance.StartAutoCombine();
                        SingletonMono<PopupManager>.Instance.ShowPopupAlertTips(HLocalizationManager.Localize("cat_autocombine_start_tip"), null);
                        MoveOutScreen();
                        Debug.Log("PopupAutoCombine play video success");
                    }
                    else
                    {
                        Debug.Log("Play erro:blockId==" + blockId + "+Status==+Msg==" + msg);
                    }
                });
            }
            else
            {
                // When no video is ready the click only logs.
                Debug.Log("PopupDoubleMoney ad is not ready");
            }
        }
        else if (gameObjectClick.Equals(ButtonClose))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            MoveOutScreen();
        }
    }

    public void SetTextRemainTime(string timeString)
    {
        TextRemainTime.text = timeString;
    }

    public void SetSliderTime(float timeValue)
    {
        SliderTime.value = timeValue;
    }

    /// <summary>
    /// Positive time means auto-combine is running: the light sits at y 275, the button shows
    /// sprite 1 and its Button component is disabled. Zero or less restores sprite 0, re-enables it
    /// and moves the light 10000 units to the right.
    /// </summary>
    public void CheckButtonState(float time)
    {
        if (time > 0f)
        {
            RectTransformLight.anchoredPosition = Vector2.up * 275f;
            ImageButtonDoIt.sprite = SpriteButtonDoIt[1];
            ButtonDoItScript.enabled = false;
        }
        else
        {
            RectTransformLight.anchoredPosition = Vector2.right * 10000f;
            ImageButtonDoIt.sprite = SpriteButtonDoIt[0];
            ButtonDoItScript.enabled = true;
        }
    }
}
