/*
 * Shows the page of one ornament from OrnamentManager data. ShowOrnamentInfo(id) fills the photo,
 * name, description and owned count, then slides the popup in. The close button plays the button
 * sound and slides it out. Start only wires that button, so showing needs nothing else set up
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Page of one ornament: photo, name, description and the copies owned.
/// </summary>
public class PopupOrnamentInfo : Popup
{
    [SerializeField] private Image ImagePhoto;
    [SerializeField] private Text TextName;
    [SerializeField] private Text TextDesc;
    [SerializeField] private Text TextCount;
    [SerializeField] private GameObject ButtonClose;

    private string StringCount = "已收集 {0} 个";

    private void Start()
    {
        AddClickEvent(ButtonClose, OnClickEvent);
    }

    public void ShowOrnamentInfo(int id)
    {
        var data = Singleton<OrnamentManager>.Instance.GetOrnament(id);
        var owned = Singleton<OrnamentManager>.Instance.GetOwnedOrnament(id);
        ImagePhoto.sprite = SingletonMono<AllCatSprite>.Instance.GetOrnamentPhotoSprite(data.icon);
        TextName.text = data.name;
        TextDesc.text = data.desc;
        // An ornament with no owned record counts as 0 copies rather than failing on null.
        TextCount.text = string.Format(StringCount, owned == null ? 0 : owned.totalCount);
        // Every field is set before MoveInScreen, so the page comes in already showing this
        // ornament.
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
