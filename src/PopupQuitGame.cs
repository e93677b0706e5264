/*
 * Confirmation popup for leaving the game. Yes logs the tracking session out and quits the
 * application, while No just slides the popup away.
 */
using UnityEngine;

public class PopupQuitGame : Popup
{
    [SerializeField] private GameObject ButtonYes;
    [SerializeField] private GameObject ButtonNo;

    private void Start()
    {
        AddClickEvent(ButtonYes, OnClickEvent);
        AddClickEvent(ButtonNo, OnClickEvent);
    }

    public void ShowQuitGame()
    {
        MoveInScreen();
    }
    private void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonYes))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // Logout runs before Application.Quit so the tracker is told before the process ends.
            TrackUtil.Logout();
            Application.Quit();
        }
        else if (gameObjectClick.Equals(ButtonNo))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            MoveOutScreen();
        }
    }
}
