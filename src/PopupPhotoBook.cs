/*
 * Paged album of cat photos with ten slots per page, running up to the game's max level. Next and
 * Back move NowPage one page at a time, show or hide each other at the ends, and call SetPageData
 * to refill the slots. Closing, switching to achievements and switching to the ornament book all
 * go through _ClosePanel, so the book tutorial closes along with the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupPhotoBook : Popup
{
    [SerializeField] private GameObject ButtonNext;
    [SerializeField] private GameObject ButtonBack;
    [SerializeField] private GameObject CloseButton;
    [SerializeField] private GameObject AchievementButton;
    /// <summary>
    /// Tab that swaps this book for the ornament book. The book tutorial points its hand at it.
    /// </summary>
    [SerializeField]
    private GameObject _btnOrnamentTag;
    private int NowPage;
    [SerializeField] private List<PhotoElement> PhotoElementList = new List<PhotoElement>();

    private void Start()
    {
        AddClickEvent(ButtonNext, OnClickEvent);
        AddClickEvent(ButtonBack, OnClickEvent);
        AddClickEvent(CloseButton, OnClickEvent);
        AddClickEvent(AchievementButton, OnClickEvent);
        EventTriggerListener.Get(_btnOrnamentTag).onClick += _OnClickBtnOrnamentTag;
    }

    /// <summary>
    /// Closes this panel, and its tutorial, before opening the ornament book.
    /// </summary>
    private void _OnClickBtnOrnamentTag(GameObject go)
    {
        _ClosePanel();
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
        SingletonMono<PopupManager>.Instance.ShowPopupOrnamentBook();
    }

    /// <summary>
    /// Always reopens at page 0 with Back hidden. Next shows only when there is more than one page:
    /// a max level of 10 gives (10 - 1) / 10 = 0 and hides it, while 11 shows it.
    /// </summary>
    public void ShowPhotoBook()
    {
        MoveInScreen();
        NowPage = 0;
        if (NowPage == 0)
        {
            ButtonBack.SetActive(false);
            ButtonNext.SetActive(NowPage < (SingletonMono<GameInfo>.Instance.GetGameMaxLevel() - 1) / 10);
        }
        SetPageData();
        // While the book tutorial is running, the hand points at the ornament tab, offset 70 units
        // below it.
        if (PopupSpecialTutorial.Instance.isBookTutorialDoing) {
            PopupSpecialTutorial.Instance.ShowHand(_btnOrnamentTag, new Vector3(0,-70,0));
        }
    }

    private void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonNext))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // The last page index is (maxLevel - 1) / 10 using integer division. For example, a
            // max level of 25 gives pages 0 to 2, and one of 30 as well.
            if (NowPage >= (SingletonMono<GameInfo>.Instance.GetGameMaxLevel() - 1) / 10)
            {
                return;
            }
            NowPage++;
            // Leaving page 0 always makes Back available. Next is hidden on reaching the last
            // page, for example page 2 with a max level of 25.
            if (!ButtonBack.activeSelf)
            {
                ButtonBack.SetActive(true);
            }

            if (NowPage >= (SingletonMono<GameInfo>.Instance.GetGameMaxLevel() - 1) / 10)
            {
                ButtonNext.SetActive(false);
            }
            SetPageData();
        }
        else if (gameObjectClick.Equals(ButtonBack))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // This guard keeps NowPage from going below 0 if Back is clicked while still on page
            // 0.
            if (NowPage <= 0)
            {
                return;
            }
            NowPage--;
            if (!ButtonNext.activeSelf)
            {
                ButtonNext.SetActive(true);
            }

            if (NowPage <= 0)
            {
                ButtonBack.SetActive(false);
            }
            SetPageData();
        }
        else if (gameObjectClick.Equals(CloseButton))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            _ClosePanel();
        }
        else if (gameObjectClick.Equals(AchievementButton))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            _ClosePanel();
            SingletonMono<PopupManager>.Instance.ShowPopupAchievement();
        }
    }

    /// <summary>
    /// Slot i on page p shows item p*10+i+1. On the last page, slots from (maxLevel - 1) % 10 + 1
    /// onward are hidden. Example: with a max level of 25 on page 2, slots 5 to 9 are hidden. This
    /// code assumes PhotoElementList holds at least ten elements.
    /// </summary>
    private void SetPageData()
    {
        for (int i = 0; i < PhotoElementList.Count; i++)
        {
            // Every slot is filled, even those that are hidden afterwards on the last page.
            PhotoElementList[i].SetElementData(NowPage * 10 + i + 1);
        }
        int LastPageNum = (SingletonMono<GameInfo>.Instance.GetGameMaxLevel() - 1) % 10 + 1;
        // When the max level is a multiple of 10, the last page is full and every slot shows.
        if (LastPageNum < 10 && NowPage == (SingletonMono<GameInfo>.Instance.GetGameMaxLevel() - 1) / 10)
        {
            for (int i = LastPageNum; i < 10; i++)
            {
                PhotoElementList[i].gameObject.SetActive(false);
            }
        }
        else
        {
            // Reactivates all ten slots, because an earlier visit to the last page may have hidden
            // some.
            for (int i = 0; i < 10; i++)
            {
                PhotoElementList[i].gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Shared close path that also ends the book tutorial if it is running.
    /// </summary>
    private void _ClosePanel() {
        MoveOutScreen();
        if (PopupSpecialTutorial.Instance.isBookTutorialDoing) {
            PopupSpecialTutorial.Instance.Close();
        }
    }
}
