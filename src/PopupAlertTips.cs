/*
 * Message popup with one close button that runs an optional callback once when closed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopupAlertTips : Popup
{
    [SerializeField]
    GameObject _btnClose;
    [SerializeField]
    Text _txtContent;

    Action _callback;

    void Start()
    {
        EventTriggerListener.Get(_btnClose).onClick += _OnClickBtnClose;
    }

    void _OnClickBtnClose(GameObject go)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
        if (_callback != null)
        {
            _callback();
            _callback = null;
        }
        MoveOutScreen();
    }

    /// <summary>
    /// A new call replaces any pending callback without running it; closing invokes it and clears
    /// it, so a later close runs nothing.
    /// </summary>
    public void ShowTips(string content, Action callback)
    {
        MoveInScreen();
        _txtContent.text = content;
        _callback = callback;
    }
}
