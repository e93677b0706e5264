using UnityEngine;

/// <summary>
/// A box on a stand. Type 0 opens at a tap into a cat of SpawnLevel; types 1 and 2 open the slot
/// popup and type 3 the ornament slot popup, which place or remove what they give.
/// </summary>
public class Box : MonoBehaviour
{
    /// <summary>
    /// 0 normal, 1 surprise, 2 gift, 3 ornament.
    /// </summary>
    public int Type { get; private set; }

    public int SpawnLevel;

    private Transform BoxSit;

    private Transform CatSit;

    void Awake()
    {
        // Listened to from Awake, so a box is tappable in the frame it was made.
        EventTriggerListener.Get(gameObject).onClick += OnClickEvent;
    }

    /// <summary>
    /// Note the order: the box's own seat first, then the seat its cat will take.
    /// </summary>
    public void SetBoxData(int boxType, int level, Transform boxSit, Transform catSit)
    {
        Type = boxType;
        SpawnLevel = level;
        BoxSit = boxSit;
        CatSit = catSit;
        transform.SetParent(BoxSit, false);
        transform.localPosition = Vector3.zero;
    }

    private void OnClickEvent(GameObject gameObjectClick)
    {
        if (Type == 0)
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.OpenBox);
            TutorialCommonDo();
        }
        else if (Type == 1 || Type == 2)
        {
            SingletonMono<PopupManager>.Instance.ShowPopupSlotBox(Type, CatSit, BoxSit, gameObject);
        }
        else if (Type == 3)
        {
            SingletonMono<PopupManager>.Instance.ShowPopupOrnamentSlotBox(gameObject);
        }
    }

    /// <summary>
    /// Opens a normal box: a cat of SpawnLevel takes the stand and the box goes. Used by a tap and
    /// by the tutorial, which plays the sound itself.
    /// </summary>
    public void TutorialCommonDo()
    {
        GameObject cat = Instantiate(SingletonMono<CatObjectGroup>.Instance.CatPrefab);
        cat.GetComponent<Cat>().SetCatData(SpawnLevel, CatSit, BoxSit);
        // Leaves the seat before Destroy (which acts at the end of the frame), so the checks below
        // see the stand without it.
        transform.SetParent(null);
        Destroy(gameObject);

        SingletonMono<GameInfo>.Instance.DoFlyExp(SpawnLevel - 1, cat.transform.position);
        PopupAchievement.Instance.AddOpenBoxes();
        Singleton<HDailyTaskManager>.Instance.IncProgress(HDailyTaskManager.Type.OpenBox, 0);

        SingletonMono<CatObjectGroup>.Instance.SaveGroupState();
        SingletonMono<CatObjectGroup>.Instance.CheckNoMoreMove();
        SingletonMono<CatObjectGroup>.Instance.CheckAutoCombine();
    }

    public void IAPUpgradeLevel()
    {
        SpawnLevel = PlayerPrefsManager.MinLevel;
        SingletonMono<CatObjectGroup>.Instance.SaveGroupState();
    }

    public void IAPDegradeLevel()
    {
        SpawnLevel = PlayerPrefsManager.MinLevel;
        SingletonMono<CatObjectGroup>.Instance.SaveGroupState();
    }
}
