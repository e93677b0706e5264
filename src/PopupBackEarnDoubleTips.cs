/*
 * Shows a confirmation popup with a formatted amount and slides it out when the close button is
 * pressed. PopupBackEarn opens it with twice its earn.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupBackEarnDoubleTips : Popup
{
	[SerializeField] private Text TextGet;
	[SerializeField] private GameObject ButtonClose;
	
	// Use this for initialization
	private void Start()
	{
		AddClickEvent(ButtonClose, OnClickEvent);
	}

	public void ShowBackEarnTips(float earn)
	{
		TextGet.text = SystemTools.ToUnitString(earn);
		MoveInScreen();
	}
	
	private void OnClickEvent(GameObject gameObjectClick)
	{
		if (gameObjectClick.Equals(ButtonClose))
		{
			SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
			MoveOutScreen();
		}
	}
}
