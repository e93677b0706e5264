/*
 * Popup that takes its GameObject's name at Awake and registers itself with the popup manager.
 */
using UnityEngine;

public class HPopup : Popup
{
    private string _popupName;
    public string popupName { get { return _popupName; } }

    void Awake()
    {
        _popupName = this.gameObject.name;
        SingletonMono<PopupManager>.Instance.RegisterHPopup(this);
    }

    public virtual void Show(object data)
    {
    }
}
