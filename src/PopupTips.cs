/*
 * A close-only popup: ShowTips stores an optional callback, and the close button plays a sound,
 * runs that callback if one is set and moves the popup out.
 */
using UnityEngine;

public class PopupTips : Popup
{
    [SerializeField]
    private GameObject ButtonClose;

    public delegate void AfterDo();
    private AfterDo CloseAfterDo;

    void Start()
    {
        AddClickEvent(ButtonClose, OnClickEvent);
    }

    public void ShowTips(AfterDo afterDo = null)
    {
        MoveInScreen();

        CloseAfterDo = afterDo;
    }

    private void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonClose))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);

            // The callback stays stored until the next ShowTips, so it runs on every close click.
            if ((CloseAfterDo != null)) { CloseAfterDo(); }

            MoveOutScreen();
        }
    }
}
