using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Ornament book: one row per ornament with its icon, name and copies, or the cat level that
/// unlocks it. Tapping an unlocked row opens its page.
/// </summary>
public class PopupOrnamentBook : Popup
{
    /// <summary>
    /// Row template; needs the children "ImageIcon" (Image), "TextName" (Text), "TextCount" (Text)
    /// and "ImageLock" (shown while locked).
    /// </summary>
    [SerializeField]
    private GameObject OrnamentElementGameObject;
    [SerializeField]
    private RectTransform ScrollViewContent;
    [SerializeField]
    private GameObject ButtonClose;

    /// <summary>
    /// Rows in the order of OrnamentManager.ornamentIds.
    /// </summary>
    private List<GameObject> OrnamentElementList = new List<GameObject>();

    private string StringCount = "已收集 {0} 个";
    private string StringLock = "猫咪达到 {0} 级解锁";

    void Start()
    {
        AddClickEvent(ButtonClose, OnClickEvent);
        SpawnOrnamentElement();
    }

    void SpawnOrnamentElement()
    {
        List<int> ids = Singleton<OrnamentManager>.Instance.ornamentIds;
        for (int i = 0; i < ids.Count; i++)
        {
            var ornamentElementObject = Instantiate(OrnamentElementGameObject);
            ornamentElementObject.transform.SetParent(ScrollViewContent, false);
            // Named after the ornament so each row can be told apart.
            ornamentElementObject.name = "Ornament" + ids[i];
            AddClickEvent(ornamentElementObject, OnClickElement);
            OrnamentElementList.Add(ornamentElementObject);
        }
        // The template stays in the scene, so hide it after cloning.
        OrnamentElementGameObject.SetActive(false);
    }

    public void ShowOrnamentBook()
    {
        MoveInScreen();
        List<int> ids = Singleton<OrnamentManager>.Instance.ornamentIds;
        for (int i = 0; i < OrnamentElementList.Count; i++)
        {
            SetElementData(OrnamentElementList[i].transform, ids[i]);
        }
    }

    void SetElementData(Transform element, int id)
    {
        var data = Singleton<OrnamentManager>.Instance.GetOrnament(id);
        var owned = Singleton<OrnamentManager>.Instance.GetOwnedOrnament(id);
        bool locked = data.catId > PlayerPrefsManager.MaxLevel;
        element.Find("ImageIcon").GetComponent<Image>().sprite = SingletonMono<AllCatSprite>.Instance.GetOrnamentIconSprite(data.icon);
        element.Find("TextName").GetComponent<Text>().text = data.name;
        element.Find("TextCount").GetComponent<Text>().text = locked ? string.Format(StringLock, data.catId) : string.Format(StringCount, owned == null ? 0 : owned.totalCount);
        element.Find("ImageLock").gameObject.SetActive(locked);
    }

    private void OnClickElement(GameObject gameObjectClick)
    {
        int id = Singleton<OrnamentManager>.Instance.ornamentIds[OrnamentElementList.IndexOf(gameObjectClick)];
        // Ornaments of cats above the player's max level are still locked, so the tap is ignored.
        if (Singleton<OrnamentManager>.Instance.GetOrnament(id).catId > PlayerPrefsManager.MaxLevel)
        {
            return;
        }
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
        SingletonMono<PopupManager>.Instance.ShowPopupOrnamentInfo(id);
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
