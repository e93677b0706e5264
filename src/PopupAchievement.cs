using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Achievement popup: six rows, one per counter, each filled by its observer. A row's reward
/// button claims the lowest reached tier and gives that tier's ornament.
/// </summary>
public class PopupAchievement : Popup
{
    [SerializeField]
    private GameObject ButtonClose;
    /// <summary>
    /// Six rows in observer order: tap box, reach level, buy cats, open boxes, fuse, reach cat level.
    /// </summary>
    [SerializeField]
    private List<AchievementElement> AchievementElementList = new List<AchievementElement>();

    private SubjectAchievement SubjectAchievement;

    private static PopupAchievement instance = null;
    public static PopupAchievement Instance
    {
        get
        {
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    void Awake()
    {
        instance = this;
        SubjectAchievement = new SubjectAchievement();
        // Attach order is the index Notify picks, so it must follow the row order.
        SubjectAchievement.Attach(new ObserverTapBox(SubjectAchievement, this));
        SubjectAchievement.Attach(new ObserverReachLevel(SubjectAchievement, this));
        SubjectAchievement.Attach(new ObserverBuyCatTimes(SubjectAchievement, this));
        SubjectAchievement.Attach(new ObserverOpenBoxes(SubjectAchievement, this));
        SubjectAchievement.Attach(new ObserverFuseTimes(SubjectAchievement, this));
        SubjectAchievement.Attach(new ObserverReachCatLevel(SubjectAchievement, this));
        ReadCounters();
    }

    void Start()
    {
        AddClickEvent(ButtonClose, OnClickEvent);
        for (int i = 0; i < AchievementElementList.Count; i++)
        {
            AddClickEvent(AchievementElementList[i].GetButtonReward(), OnClickEvent);
        }
    }

    void ReadCounters()
    {
        SubjectAchievement.TapBox = PlayerPrefsManager.TapBox;
        SubjectAchievement.ReachLevel = PlayerPrefsManager.Level;
        SubjectAchievement.BuyCatTimes = PlayerPrefsManager.BuyCatTimes;
        SubjectAchievement.OpenBoxes = PlayerPrefsManager.OpenBoxes;
        SubjectAchievement.FuseTimes = PlayerPrefsManager.FuseTimes;
        SubjectAchievement.ReachCatLevel = PlayerPrefsManager.MaxLevel;
    }

    /// <summary>
    /// SpawnBox has already counted the tap in PlayerPrefsManager.TapBox.
    /// </summary>
    public void AddTapBox()
    {
        SubjectAchievement.TapBox = PlayerPrefsManager.TapBox;
        SubjectAchievement.Notify(0);
    }

    public void UpdateReachLevel()
    {
        SubjectAchievement.ReachLevel = PlayerPrefsManager.Level;
        SubjectAchievement.Notify(1);
    }

    public void AddBuyCatTimes()
    {
        PlayerPrefsManager.BuyCatTimes++;
        SubjectAchievement.BuyCatTimes = PlayerPrefsManager.BuyCatTimes;
        SubjectAchievement.Notify(2);
    }

    public void AddOpenBoxes()
    {
        PlayerPrefsManager.OpenBoxes++;
        SubjectAchievement.OpenBoxes = PlayerPrefsManager.OpenBoxes;
        SubjectAchievement.Notify(3);
    }

    public void AddFuseTimes()
    {
        PlayerPrefsManager.FuseTimes++;
        SubjectAchievement.FuseTimes = PlayerPrefsManager.FuseTimes;
        SubjectAchievement.Notify(4);
    }

    public void UpdateReachCatLevel()
    {
        SubjectAchievement.ReachCatLevel = PlayerPrefsManager.MaxLevel;
        SubjectAchievement.Notify(5);
    }

    public void SetElementData(int index, int value)
    {
        AchievementElementList[index].SetState(index, value);
    }

    /// <summary>
    /// Every observer runs once, so tiers reached meanwhile become claimable and every row is
    /// filled.
    /// </summary>
    public void ShowAchievement()
    {
        MoveInScreen();
        ReadCounters();
        for (int i = 0; i < AchievementElementList.Count; i++)
        {
            SubjectAchievement.Notify(i);
        }
    }

    private void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonClose))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            MoveOutScreen();
            return;
        }
        for (int i = 0; i < AchievementElementList.Count; i++)
        {
            if (gameObjectClick.Equals(AchievementElementList[i].GetButtonReward()))
            {
                GetReward(i);
            }
        }
    }

    /// <summary>
    /// Claims the lowest tier in state 1: its Award ornament is given and the state becomes 2.
    /// Nothing happens when no tier is claimable.
    /// </summary>
    private void GetReward(int index)
    {
        var achievementGetState = PlayerPrefsManager.AchievementGetState;
        var state = achievementGetState[index];
        int id = index + 1;
        int buildIndex = SceneManager.GetActiveScene().buildIndex;
        int award = 0;
        if (state.Get1 == 1)
        {
            state.Get1 = 2;
            award = Singleton<AchievementManager>.Instance.Award1(id, buildIndex);
        }
        else if (state.Get2 == 1)
        {
            state.Get2 = 2;
            award = Singleton<AchievementManager>.Instance.Award2(id, buildIndex);
        }
        else if (state.Get3 == 1)
        {
            state.Get3 = 2;
            award = Singleton<AchievementManager>.Instance.Award3(id, buildIndex);
        }
        else if (state.Get4 == 1)
        {
            state.Get4 = 2;
            award = Singleton<AchievementManager>.Instance.Award4(id, buildIndex);
        }
        else
        {
            return;
        }
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Confetti);
        Singleton<OrnamentManager>.Instance.ReceiveOrnament(award, 1);
        PlayerPrefsManager.AchievementGetState = achievementGetState;
        // Runs the row's observer again, which refills the row from the saved states.
        SubjectAchievement.Notify(index);
    }
}
