/*
 * Offers a timed money boost in exchange for a rewarded video. A DoIt click acts only while
 * PlayerPrefsManager.DoubleMoneyTime is zero or less. It then checks the connection and video
 * readiness and plays the Money video; when the video closes, GameSystem starts the boost and the
 * activation popup is shown. Outside callers drive SetTextRemainTime, SetSliderTime and
 * CheckButtonState to show the remaining boost time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 双倍金币的按钮
/// </summary>
public class PopupDoubleMoney : Popup
{
	[SerializeField] private GameObject ButtonDoIt;
	[SerializeField] private GameObject ButtonClose;
	[SerializeField] private Image ImageButtonDoIt;
	[SerializeField] private Sprite[] SpriteButtonDoIt;

	[SerializeField] private Button ButtonDoItScript;

	[SerializeField] private Text TextRemainTime;
	[SerializeField] private Slider SliderTime;
	[SerializeField] private RectTransform RectTransformLight;

	// Use this for initialization
	private void Start()
	{
		AddClickEvent(ButtonDoIt, OnClickEvent);
		AddClickEvent(ButtonClose, OnClickEvent);
	}

	public void ShowDoubleMoney()
	{
		MoveInScreen();
	}

	private void OnClickEvent(GameObject gameObjectClick)
	{
		// While the boost is running, a DoIt click falls through to the close check, which does
		// not match, so the click does nothing.
		if (gameObjectClick.Equals(ButtonDoIt) && PlayerPrefsManager.DoubleMoneyTime <= 0)
		{
			SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				PrironorSDKController.GetInstance().ShowAlert();
				return;
			}

			bool adReady = PrironorAdController.GetInstance().IsVideoAdReady((int) AdRewardedVideoTypeGP.Money);
			if (adReady)
			{
				PrironorAdController.GetInstance().ShowVideoAd((int) AdRewardedVideoTypeGP.Money,
					(status, blockId, msg) =>
					{
						if (status == AdCallBackStatus.onAdClosed)
						{
							SingletonMono<GameSystem>.Instance.StartDoubleMoney();
							SingletonMono<PopupManager>.Instance.ShowPopup2XMoneyActive();
							MoveOutScreen();
							Debug.Log("PopupDoubleMoney play video success");
						}
						else
						{
							// Any status other than onAdClosed leaves the popup open, so the
							// player can try again.
							Debug.Log("Play erro:blockId==" + blockId + "+Status==+Msg==" + msg);
						}
					});
			}
			else
			{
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
	/// A positive time sets sprite 1, puts the light 275 units up and disables the Button
	/// component. Zero or less moves the light 10000 units to the right, restores sprite 0 and
	/// re-enables the button.
	/// </summary>
	public void CheckButtonState(float time)
	{
		if (time > 0)
		{
			RectTransformLight.anchoredPosition = Vector2.up * 275;
			ImageButtonDoIt.sprite = SpriteButtonDoIt[1];
			ButtonDoItScript.enabled = false;
		}
		else
		{
			RectTransformLight.anchoredPosition = Vector2.right * 10000;
			ImageButtonDoIt.sprite = SpriteButtonDoIt[0];
			ButtonDoItScript.enabled = true;
		}
	}
}
