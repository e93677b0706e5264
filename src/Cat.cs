using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A cat on a stand. Dragged onto a cat of its level (below the top level) the two merge into the
/// next level there; onto an empty open stand it moves; anything else sends it back to its seat.
/// </summary>
public class Cat : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public int Level;

    private Transform CatSit;

    private Transform BoxSit;

    /// <summary>
    /// Seats the cat under catSit and shows the sprite of its level.
    /// </summary>
    public void SetCatData(int level, Transform catSit, Transform boxSit)
    {
        Level = level;
        CatSit = catSit;
        BoxSit = boxSit;
        transform.SetParent(CatSit, false);
        transform.localPosition = Vector3.zero;
        GetComponent<Image>().sprite = SingletonMono<AllCatSprite>.Instance.GetCatSprite(Level);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // The carried cat lets the pointer through, so the drop finds what lies beneath it.
        GetComponent<Image>().raycastTarget = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        GetComponent<Image>().raycastTarget = true;
        GameObject target = eventData.pointerCurrentRaycast.gameObject;
        CatStand catStand = target == null ? null : target.GetComponentInParent<CatStand>();
        if (catStand != null && SingletonMono<CatObjectGroup>.Instance.CatStandList.Contains(catStand))
        {
            if (catStand.CatSit.childCount > 0)
            {
                Cat other = catStand.CatSit.GetChild(0).GetComponent<Cat>();
                if (other != this && other.Level == Level && Level < SingletonMono<GameInfo>.Instance.GetGameMaxLevel())
                {
                    CombineTo(other);
                    return;
                }
            }
            else if (catStand.BoxSit.childCount <= 0)
            {
                SetCatData(Level, catStand.CatSit, catStand.BoxSit);
                SingletonMono<CatObjectGroup>.Instance.SaveGroupState();
                return;
            }
        }
        transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// This cat and other go, and a cat of the next level appears on other's seat. A level above
    /// MaxLevel is a new cat: it is announced and opens its shop rows.
    /// </summary>
    public void CombineTo(Cat other)
    {
        int level = Level + 1;
        Transform catSit = other.CatSit;
        Transform boxSit = other.BoxSit;
        Remove();
        other.Remove();

        GameObject cat = Instantiate(SingletonMono<CatObjectGroup>.Instance.CatPrefab);
        cat.GetComponent<Cat>().SetCatData(level, catSit, boxSit);

        PopupAchievement.Instance.AddFuseTimes();
        SingletonMono<GameInfo>.Instance.DoFlyExp(level - 1, cat.transform.position);

        if (level > PlayerPrefsManager.MaxLevel)
        {
            // The tutorial's drag step is done by this first merge.
            if (PopupTutorial.Instance.Step == 4)
            {
                SingletonMono<PopupManager>.Instance.ClosePopupTutorialStep4();
            }
            PlayerPrefsManager.MaxLevel = level;
            SingletonMono<PopupManager>.Instance.ShowPopupNewCat(level);
            PopupShop.Instance.UnlockShopElement(level);
            Singleton<HDailyTaskManager>.Instance.IncProgress(HDailyTaskManager.Type.UnlockAdvanceCat, level);
            PopupAchievement.Instance.UpdateReachCatLevel();
        }

        SingletonMono<CatObjectGroup>.Instance.SaveGroupState();
    }

    /// <summary>
    /// Leaves the seat at once (Destroy only acts at the end of the frame), so the stand counts as
    /// empty for what follows in this frame.
    /// </summary>
    public void Remove()
    {
        transform.SetParent(null);
        Destroy(gameObject);
    }

    public void IAPUpgradeCat()
    {
        SetCatData(PlayerPrefsManager.MinLevel, CatSit, BoxSit);
        SingletonMono<CatObjectGroup>.Instance.SaveGroupState();
    }

    public void IAPDegradeCat()
    {
        SetCatData(PlayerPrefsManager.MinLevel, CatSit, BoxSit);
        SingletonMono<CatObjectGroup>.Instance.SaveGroupState();
    }
}
