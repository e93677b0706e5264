/*
 * Rating prompt. Confirming marks the player as having rated and opens the app's store page, while
 * Later only closes the prompt.
 */
using UnityEngine;

public class PopupRateUs : Popup
{
    [SerializeField] private GameObject ButtonSure;
    [SerializeField] private GameObject ButtonLater;

    private void Start()
    {
        AddClickEvent(ButtonSure, OnClickEvent);
        AddClickEvent(ButtonLater, OnClickEvent);
    }

    public void ShowRateUs()
    {
        MoveInScreen();
    }
    private void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonSure))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // Setting IsRateUs stops PopupNewCat from raising this prompt at later milestones.
            // Later leaves the flag unset, so the prompt can return.
            PlayerPrefsManager.IsRateUs = true;
            string storeAppId = "YOUR_STORE_APP_ID";
            // The market scheme opens the app's listing directly in the store app.
            Application.OpenURL("market://details?id=" + storeAppId);
            MoveOutScreen();
        }
        else if (gameObjectClick.Equals(ButtonLater))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            MoveOutScreen();
        }
    }
}
