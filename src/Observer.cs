/*
 * Achievement observers: each concrete subclass reads one counter from a shared
 * SubjectAchievement, passes it with a fixed row index (0 to 5) to CheckFinish, then hands the
 * same value to PopupAchievement for display. CheckFinish compares the counter with four tier
 * thresholds for the current scene, flips any newly reached tier flag in the saved achievement
 * state and raises the achievement exclamation mark. The subject and popup are held by reference,
 * so every observer built with the same pair reads and writes the same objects. The saved state is
 * read and rewritten through PlayerPrefsManager on every Update.
 */
using UnityEngine.SceneManagement;

public abstract class Observer
{
    protected SubjectAchievement SubjectAchievement;
    protected PopupAchievement PopupAchievement;

    public abstract void Update();

    public Observer(SubjectAchievement subjectAchievement, PopupAchievement popupAchievement)
	{
		this.SubjectAchievement = subjectAchievement;
        this.PopupAchievement = popupAchievement;
	}

    /// <summary>
    /// Tier thresholds are looked up with index + 1 and the active scene's build index, so row 0
    /// uses achievement 1. Each tier is tested separately: a value that passes tiers 1 and 2 at
    /// once sets both flags and shows the exclamation twice, while a tier already at 1 is never
    /// reset or announced again.
    /// </summary>
    protected void CheckFinish(int index, int checkValue)
    {
        var achievementGetState = PlayerPrefsManager.AchievementGetState;
        if (checkValue >= Singleton<AchievementManager>.Instance.Times1(index + 1, SceneManager.GetActiveScene().buildIndex) && 
            achievementGetState[index].Get1 == 0)
        {
            achievementGetState[index].Get1 = 1;
            SingletonMono<PageClick>.Instance.ShowExclamationAchievement();
        }

        if (checkValue >= Singleton<AchievementManager>.Instance.Times2(index + 1, SceneManager.GetActiveScene().buildIndex) &&
            achievementGetState[index].Get2 == 0)
        {
            achievementGetState[index].Get2 = 1;
            SingletonMono<PageClick>.Instance.ShowExclamationAchievement();
        }

        if (checkValue >= Singleton<AchievementManager>.Instance.Times3(index + 1, SceneManager.GetActiveScene().buildIndex) &&
            achievementGetState[index].Get3 == 0)
        {
            achievementGetState[index].Get3 = 1;
            SingletonMono<PageClick>.Instance.ShowExclamationAchievement();
        }

        if (checkValue >= Singleton<AchievementManager>.Instance.Times4(index + 1, SceneManager.GetActiveScene().buildIndex) &&
            achievementGetState[index].Get4 == 0)
        {
            achievementGetState[index].Get4 = 1;
            SingletonMono<PageClick>.Instance.ShowExclamationAchievement();
        }

        // Written back even when no flag changed, so every Update persists the state.
        PlayerPrefsManager.AchievementGetState = achievementGetState;
    }
}

public class ObserverTapBox : Observer
{
    public ObserverTapBox(SubjectAchievement subjectAchievement, PopupAchievement popupAchievement) : base(subjectAchievement, popupAchievement)
    {
    }

    /// <summary>
    /// The row index 0 is used both for the tier check and for the popup row; the other subclasses
    /// follow the same pattern with rows 1 to 5.
    /// </summary>
    public override void Update()
    {
        CheckFinish(0, SubjectAchievement.TapBox);
        PopupAchievement.SetElementData(0, SubjectAchievement.TapBox);
    }
}

public class ObserverReachLevel : Observer
{
    public ObserverReachLevel(SubjectAchievement subjectAchievement, PopupAchievement popupAchievement) : base(subjectAchievement, popupAchievement)
    {
    }

    public override void Update()
    {
        CheckFinish(1, SubjectAchievement.ReachLevel);
        PopupAchievement.SetElementData(1, SubjectAchievement.ReachLevel);
    }
}

public class ObserverBuyCatTimes : Observer
{
    public ObserverBuyCatTimes(SubjectAchievement subjectAchievement, PopupAchievement popupAchievement) : base(subjectAchievement, popupAchievement)
    {
    }

    public override void Update()
    {
        CheckFinish(2, SubjectAchievement.BuyCatTimes);
        PopupAchievement.SetElementData(2, SubjectAchievement.BuyCatTimes);
    }
}

public class ObserverOpenBoxes : Observer
{
    public ObserverOpenBoxes(SubjectAchievement subjectAchievement, PopupAchievement popupAchievement) : base(subjectAchievement, popupAchievement)
    {
    }

    public override void Update()
    {
        CheckFinish(3, SubjectAchievement.OpenBoxes);
        PopupAchievement.SetElementData(3, SubjectAchievement.OpenBoxes);
    }
}

public class ObserverFuseTimes : Observer
{
    public ObserverFuseTimes(SubjectAchievement subjectAchievement, PopupAchievement popupAchievement) : base(subjectAchievement, popupAchievement)
    {
    }

    public override void Update()
    {
        CheckFinish(4, SubjectAchievement.FuseTimes);
        PopupAchievement.SetElementData(4, SubjectAchievement.FuseTimes);
    }
}

public class ObserverReachCatLevel : Observer
{
    public ObserverReachCatLevel(SubjectAchievement subjectAchievement, PopupAchievement popupAchievement) : base(subjectAchievement, popupAchievement)
    {
    }

    public override void Update()
    {
        CheckFinish(5, SubjectAchievement.ReachCatLevel);
        PopupAchievement.SetElementData(5, SubjectAchievement.ReachCatLevel);
    }
}
