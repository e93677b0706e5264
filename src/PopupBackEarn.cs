/*
 * Offers a popup for money earned while away, with a rewarded video that doubles it. ShowBackEarn
 * stores the amount, shows it with a title for the current language, and polls once a second for
 * the video through DetectAdReady. The watch button plays the BackAdd video; when it closes, Earn
 * is added to GameInfo.Money and the tips popup opens with twice the amount. Both buttons, and
 * every video outcome, stop the poll and slide the popup out.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupBackEarn : Popup
{
	[SerializeField] private GameObject ButtonWatch;
	[SerializeField] private Text TextGet;
	[SerializeField] private Text DoubleText;
	[SerializeField] private GameObject ButtonClose;
	
	[SerializeField] private Image ImageTitle;
	/// <summary>
	/// Indexed by language code: EN 0, ES 1, ZH_TW 2, ZH_CH 3, JA 4, DE 5, FR 6, IT 7. Unknown
	/// codes fall back to index 0, so all eight slots must be assigned.
	/// </summary>
	[SerializeField] private Sprite[] SpriteTitle = new Sprite[8];
	private float Earn;
	// Use this for initialization
	private void Start()
	{
		AddClickEvent(ButtonWatch, OnClickEvent);
		AddClickEvent(ButtonClose, OnClickEvent);
	}

	public void ShowBackEarn(float earn)
	{
		Earn = earn;
		TextGet.text = SystemTools.ToUnitString(earn);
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

		// The first check runs after 0.5 s, then one runs every second. The name string must match
		// the method exactly, because Invoke finds it by name.
		InvokeRepeating("DetectAdReady",0.5f,1);
		MoveInScreen();
	}

	//判断进来获得2倍
	private void DetectAdReady()
	{
		// The watch button and the 2x label are hidden while no video is loaded. Once one is ready
		// they stay visible and polling stops.
		bool adReady = PrironorAdController.GetInstance().IsVideoAdReady((int) AdRewardedVideoTypeGP.BackAdd);
		DoubleText.gameObject.SetActive(adReady);
		ButtonWatch.SetActive(adReady);
		if (adReady)
		{
			CancelInvoke("DetectAdReady");
		}
	}
	
	private void OnClickEvent(GameObject gameObjectClick)
	{
		if (gameObjectClick.Equals(ButtonWatch))
		{
			SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
			if (Application.internetReachability==NetworkReachability.NotReachable)
			{
				PrironorSDKController.GetInstance().ShowAlert();
				return;
			}
			bool adReady = PrironorAdController.GetInstance().IsVideoAdReady((int)AdRewardedVideoTypeGP.BackAdd);
			if (adReady)
			{
				PrironorAdController.GetInstance().ShowVideoAd((int) AdRewardedVideoTypeGP.BackAdd,
					(status, blockId, msg) =>
					{
						if (status==AdCallBackStatus.onAdClosed)
						{
                            SingletonMono<GameInfo>.Instance.Money += Earn;
							SingletonMono<PopupManager>.Instance.ShowPopupBackEarnDoubleTips(Earn * 2f);//给玩家 奖励
							CancelInvoke("DetectAdReady");
							MoveOutScreen();
							Debug.Log("PopupBackEarn play video success");
						}
						else
						{
							// Any status other than onAdClosed also closes the popup, with no
							// money added.
							CancelInvoke("DetectAdReady");
							MoveOutScreen();
							Debug.Log("Play erro:blockId=="+blockId+"+Status==+Msg=="+msg);
						}
					});
			}
			else
			{
				Debug.Log("PopupBackEarn video is not reday");
			}
		}else if (gameObjectClick.Equals(ButtonClose))
		{
			SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
			CancelInvoke("DetectAdReady");
			MoveOutScreen();
		}
	}
}
