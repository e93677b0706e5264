/*
 * Shows the daily-task and daily-sign buttons once the player's max level reaches 7. It lights
 * their tip images when a reward can be received and refreshes whenever user data or either
 * manager's state changes. Each refresh also starts a check that may point a tutorial hand at the
 * sign button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MenuButton : MonoBehaviour
{
	[SerializeField]
	private Button _btnDailyTask;

	[SerializeField]
	private Image _imgDailyTaskTip;

	[SerializeField]
	private Button _btnDailySign;

	[SerializeField]
	private Image _imgDailySignTip;

	private void Start()
	{
		_UpdateContent();
		PlayerPrefsManager.onUserDataUpdated += PlayerPrefsManager_onUserDataUpdated;
        Singleton<HDailySignManager>.Instance.onStateUpdated += Instance_onStateUpdated;
        Singleton<HDailyTaskManager>.Instance.onStateUpdated += Instance_onStateUpdated;
		_btnDailyTask.onClick.AddListener(_OnClickBtnDailyTask);
		_btnDailySign.onClick.AddListener(_OnClickBtnDailySign);
	}

	/// <summary>
	/// Drops the static and singleton subscriptions, which would otherwise keep calling into this
	/// destroyed object.
	/// </summary>
	private void OnDestroy()
	{
		PlayerPrefsManager.onUserDataUpdated -= PlayerPrefsManager_onUserDataUpdated;
		Singleton<HDailySignManager>.Instance.onStateUpdated -= Instance_onStateUpdated;
		Singleton<HDailyTaskManager>.Instance.onStateUpdated -= Instance_onStateUpdated;
	}

	private void Instance_onStateUpdated()
	{
		_UpdateContent();
	}

	private void PlayerPrefsManager_onUserDataUpdated()
	{
		_UpdateContent();
	}

	private void _UpdateContent()
	{
		_btnDailyTask.gameObject.SetActive(PlayerPrefsManager.MaxLevel >= 7);
		_btnDailySign.gameObject.SetActive(PlayerPrefsManager.MaxLevel >= 7);
        _imgDailyTaskTip.enabled = Singleton<HDailyTaskManager>.Instance.IsReceiveEnable();
        _imgDailySignTip.enabled = Singleton<HDailySignManager>.Instance.IsReceiveEnable();
		StartCoroutine(_CheckShowTutorial());
	}

	/// <summary>
	/// Waits one frame, then until no other page is showing. The hand appears only at max level
	/// exactly 7, and FinishTutorial is called right after showing it. Each refresh starts its own
	/// copy of this coroutine.
	/// </summary>
	private IEnumerator _CheckShowTutorial()
	{
		yield return null;
        while (SingletonMono<PopupManager>.Instance.HasOtherPageShow())
		{
			yield return null;
		}
        if (Singleton<HDailySignManager>.Instance.IsTutorialEnable() && 7 == PlayerPrefsManager.MaxLevel)
		{
			PopupSpecialTutorial.Instance.ShowHand(_btnDailySign.gameObject, new Vector3(40f, -80f));
            Singleton<HDailySignManager>.Instance.FinishTutorial();
		}
	}

	public void _OnClickBtnDailyTask()
	{
		SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
		SingletonMono<PopupManager>.Instance.ShowHPopup(PopupDailyTask.NAME);
	}

	public void _OnClickBtnDailySign()
	{
		SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
		SingletonMono<PopupManager>.Instance.ShowHPopup(PopupDailySign.NAME);
	}
}
