/*
 * UI cell for one cat level: it shows the level number and sprite, applies the undiscovered
 * material to levels beyond the player's saved max level, and opens the share-photo popup for
 * discovered levels.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhotoElement : MonoBehaviour
{
    [SerializeField]
    GameObject ElementBack;
    [SerializeField]
    Text TextNum;
    [SerializeField]
    Image ImageCatIcon;
    [SerializeField]
    Material CatNotDiscoverMaterial;

    int ID;

    void Start()
    {
        EventTriggerListener.Get(ElementBack).onClick += OnClickEvent;
    }

    /// <summary>
    /// The id is clamped to 1..game max level before use, and numbers below 10 get a leading zero,
    /// so 0 becomes 1 and shows "01", while 7 shows "07".
    /// </summary>
    public void SetElementData(int id)
    {
        ID = id;
        if (ID < 1)
        {
            ID = 1;
        }
        if (ID > SingletonMono<GameInfo>.Instance.GetGameMaxLevel())
        {
            ID = SingletonMono<GameInfo>.Instance.GetGameMaxLevel();
        }
        TextNum.text = ID < 10 ? "0" + ID.ToString() : ID.ToString();
        ImageCatIcon.sprite = SingletonMono<AllCatSprite>.Instance.GetCatSprite(ID);
        if (PlayerPrefsManager.MaxLevel >= ID)
        {
            ImageCatIcon.material = null;
        }
        else
        {
            ImageCatIcon.material = CatNotDiscoverMaterial;
        }
    }

    private void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ElementBack))
        {
            // Undiscovered levels ignore clicks without playing any sound.
            if (PlayerPrefsManager.MaxLevel < ID)
            {
                return;
            }
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            SingletonMono<PopupManager>.Instance.ShowPopupSharePhoto(ID);
        }
    }
}
