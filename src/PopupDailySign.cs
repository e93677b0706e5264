/*
 * Daily sign-in popup that lays out each day's title and state from the sign manager. Every day
 * button and the main receive button ask the manager to hand out the current reward. The manager's
 * state event redraws the slots while the popup is shown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopupDailySign : HPopup
{
	[Serializable]
	public class SignItem
	{
		public Button btnItem;

		public Image imgItem;

		public Text txtItem;

        public Image imgIcon;

        public Image imgReceived;
	}

	public const string NAME = "PopupDailySign";

	[SerializeField]
	private SignItem[] _items;

	[SerializeField]
	private Button _btnReceive;

	[SerializeField]
	private Button _btnClose;

    [SerializeField]
    private Sprite[] _spIcons;

	private void Start()
	{
		for (int i = 0; i < _items.Length; i++)
		{
			// Every day button triggers the same receive call; only the current day's button is
			// left interactable.
			_items[i].btnItem.onClick.AddListener(_OnClickBtnReceive);
		}
		_btnReceive.onClick.AddListener(_OnClickBtnReceive);
		_btnClose.onClick.AddListener(_OnClickBtnClose);
        Singleton<HDailySignManager>.Instance.onStateUpdated += Instance_onStateUpdated;
	}

	private void OnDestroy()
	{
		Singleton<HDailySignManager>.Instance.onStateUpdated -= Instance_onStateUpdated;
	}

	private void _OnClickBtnClose()
	{
		SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
		MoveOutScreen();
	}

	private void Instance_onStateUpdated()
	{
		if (IsShow)
		{
			_UpdateContent();
		}
	}

	private void _OnClickBtnReceive()
	{
		SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
        Singleton<HDailySignManager>.Instance.ReceiveReward();
	}

	public override void Show(object data)
	{
		MoveInScreen();
		// Opening the popup closes any tutorial overlay still up, such as the hand pointing at the
		// sign button.
		if (PopupSpecialTutorial.Instance.IsShow)
		{
			PopupSpecialTutorial.Instance.Close();
		}
		_UpdateContent();
	}

	private void _UpdateContent()
	{
        bool isReceiveEnable = Singleton<HDailySignManager>.Instance.IsReceiveEnable();
		int nextSignDay = Singleton<HDailySignManager>.Instance.GetNextSignDay();
		if (isReceiveEnable)
		{
			// Days past 7 wrap once into the week, so next day 9 becomes 2; this happens only when
			// a reward can be received.
			if (nextSignDay > 7)
			{
				nextSignDay -= 7;
			}
			for (int i = 0; i < _items.Length; i++)
			{
                HDailySignData hdailySignData = Singleton<HDailySignManager>.Instance.GetByDay(i + 1);
                _items[i].txtItem.text = hdailySignData.title;
				// The current day gets an active, clickable button. Earlier days get a
				// non-interactable button with the received mark. Later days hide the button and
				// show the item image instead.
				if (i + 1 == nextSignDay)
				{
                    _UpdateItemContent(_items[i], true, true, false, false, hdailySignData.reward);
				}
				else if (i + 1 < nextSignDay)
				{
                    _UpdateItemContent(_items[i], true, false, false, true, hdailySignData.reward);
				}
				else
				{
                    _UpdateItemContent(_items[i], false, false, true, false, hdailySignData.reward);
				}
			}
		}
		else
		{
			for (int j = 0; j < _items.Length; j++)
			{
                HDailySignData hdailySignData = Singleton<HDailySignManager>.Instance.GetByDay(j + 1);
                _items[j].txtItem.text = hdailySignData.title;
				// With nothing to receive, days before nextSignDay show as received and the rest
				// as not reached; next day 3 marks days 1 and 2.
				if (j + 1 < nextSignDay)
				{
                    _UpdateItemContent(_items[j], true, false, false, true, hdailySignData.reward);
				}
				else
				{
                    _UpdateItemContent(_items[j], false, false, true, false, hdailySignData.reward);
				}
			}
		}
		_btnReceive.interactable = isReceiveEnable;
	}

    private void _UpdateItemContent(SignItem item, bool btnEnable, bool btnInteractable, bool imgEnable, bool isReceived, int rewardType)
	{
        item.btnItem.gameObject.SetActive(btnEnable);
        item.btnItem.interactable = btnInteractable;
        item.imgItem.enabled = imgEnable;
        if (item.imgReceived != null)
        {
            item.imgReceived.enabled = isReceived;
        }
        if (item.imgIcon != null)
        {
            // Reward type 2 switches to the second icon when an ornament can be upgraded; the null
            // checks allow slots that have none of these images.
            if (rewardType == 2 && Singleton<OrnamentManager>.Instance.IsCanUpgradeOrnaments())
            {
                item.imgIcon.sprite = _spIcons[1];
            }
            else
            {
                item.imgIcon.sprite = _spIcons[0];
            }
        }
	}
}
