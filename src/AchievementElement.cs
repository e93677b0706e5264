/*
 * Fills one row of the achievement list from an achievement index and the player's current count.
 * It reads the saved state of four tiers and shows the trophy, name, description, progress bar and
 * reward button for the tier the player is working on. Names, descriptions, targets and reward
 * ornaments come from the achievement manager. They are looked up by a one-based table id and the
 * build index of the active scene. The reward icon is found through the ornament's icon name, and
 * AwardShow switches the reward button between its claimable and greyed-out looks.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AchievementElement : MonoBehaviour
{
    [SerializeField]
    private Image ImageTrophy;

    [SerializeField]
    private Material MaterialTrophySingleColor;

    [SerializeField]
    private Slider SliderProgress;

    [SerializeField]
    private Text TextProgress;

    [SerializeField]
    private Text TextName;

    [SerializeField]
    private Text TextInfo;

    [SerializeField]
    private Text TextGet;

    [SerializeField]
    private GameObject ButtonReward;

    [SerializeField]
    private Image ImageButtonReward;

    [SerializeField]
    private Button ButtonRewardScript;

    /// <summary>
    /// Trophy art indexed 0 to 3 by tier; a tier still pending shows the sprite one step below its
    /// own, and a claimable tier shows its own.
    /// </summary>
    [SerializeField]
    private Sprite[] TrophySprite = new Sprite[4];

    /// <summary>
    /// Index 0 is the claimable button look and index 1 the inactive one, as picked in AwardShow.
    /// </summary>
    [SerializeField]
    private Sprite[] SpriteButtonReward = new Sprite[2];

    /// <summary>
    /// Filled on the first SetState call and reused afterwards.
    /// </summary>
    private Image _imgRewardIcon;

    private void Start()
    {
    }

    /// <summary>
    /// Hands the reward button object to callers, for example to hook up click handling outside
    /// this row.
    /// </summary>
    public GameObject GetButtonReward()
    {
        return ButtonReward;
    }

    /// <summary>
    /// Tier checks run from 4 down to 1 with no else, so each matching block overwrites the one
    /// before and the lowest tier in state 0 or 1 decides what is shown. Example: Get1 = 2, Get2 =
    /// 1, Get3 = 0, Get4 = 0 runs the tier 4, 3 and 2 blocks in turn and ends on tier 2, claimable,
    /// with trophy sprite 1. State 0 greys the reward, 1 makes it claimable, and 2 hides the
    /// button.
    /// </summary>
    public void SetState(int id, int now)
    {
        // Stays 0 if no block matches, for example a state value outside 0 to 2, which leaves the
        // slider with a maximum of 0.
        int num = 0;
        int buildIndex = SceneManager.GetActiveScene().buildIndex;
        string text = string.Empty;
        // Achievement tables are one-based, so list index 0 reads table id 1.
        int tableId = id + 1;
        // Indexes with no saved state leave the row as it was; with 5 saved entries, id 5 returns
        // here.
        if (PlayerPrefsManager.AchievementGetState.Count - 1 < id)
        {
            return;
        }
        TextGet.enabled = false;
        // The reward button must keep a child named ImageMoneyIcon carrying an Image, or this
        // lookup throws.
        if (_imgRewardIcon == null)
        {
            _imgRewardIcon = ButtonReward.transform.Find("ImageMoneyIcon").GetComponent<Image>();
        }
        // Tier 4 is checked first so that any lower tier still open overrides it.
        if (PlayerPrefsManager.AchievementGetState[id].Get4 == 0)
        {
            AwardShow(false);
            ButtonReward.SetActive(true);
            // The award id names an ornament whose icon string selects the sprite; a name not
            // found yields a null sprite.
            int award = Singleton<AchievementManager>.Instance.Award4(tableId, buildIndex);
            string icon = Singleton<OrnamentManager>.Instance.GetOrnament(award).icon;
            _imgRewardIcon.sprite = SingletonMono<AllCatSprite>.Instance.GetOrnamentIconSprite(icon);
            ImageTrophy.sprite = TrophySprite[2];
            ImageTrophy.material = null;
            TextName.text = Singleton<AchievementManager>.Instance.Name4(tableId, buildIndex);
            // Info returns a format string whose first placeholder receives this tier's target
            // count.
            TextInfo.text = string.Format(Singleton<AchievementManager>.Instance.Info(tableId, buildIndex), Singleton<AchievementManager>.Instance.Times4(tableId, buildIndex));
            num = Singleton<AchievementManager>.Instance.Times4(tableId, buildIndex);
            text = string.Format("{0}/{1}", now.ToString(), Singleton<AchievementManager>.Instance.Times4(tableId, buildIndex));
        }
        if (PlayerPrefsManager.AchievementGetState[id].Get4 == 1)
        {
            AwardShow(true);
            ButtonReward.SetActive(true);
            int award = Singleton<AchievementManager>.Instance.Award4(tableId, buildIndex);
            string icon = Singleton<OrnamentManager>.Instance.GetOrnament(award).icon;
            _imgRewardIcon.sprite = SingletonMono<AllCatSprite>.Instance.GetOrnamentIconSprite(icon);
            ImageTrophy.sprite = TrophySprite[3];
            ImageTrophy.material = null;
            TextName.text = Singleton<AchievementManager>.Instance.Name4(tableId, buildIndex);
            TextInfo.text = string.Format(Singleton<AchievementManager>.Instance.Info(tableId, buildIndex), Singleton<AchievementManager>.Instance.Times4(tableId, buildIndex));
            num = Singleton<AchievementManager>.Instance.Times4(tableId, buildIndex);
            text = string.Format("{0}/{1}", now.ToString(), Singleton<AchievementManager>.Instance.Times4(tableId, buildIndex));
        }
        // Only tier 4 handles state 2; when every tier is at 2, this block alone applies and the
        // row shows the top trophy with no reward button.
        if (PlayerPrefsManager.AchievementGetState[id].Get4 == 2)
        {
            AwardShow(false);
            ButtonReward.SetActive(false);
            int award = Singleton<AchievementManager>.Instance.Award4(tableId, buildIndex);
            string icon = Singleton<OrnamentManager>.Instance.GetOrnament(award).icon;
            _imgRewardIcon.sprite = SingletonMono<AllCatSprite>.Instance.GetOrnamentIconSprite(icon);
            ImageTrophy.sprite = TrophySprite[3];
            ImageTrophy.material = null;
            TextName.text = Singleton<AchievementManager>.Instance.Name4(tableId, buildIndex);
            TextInfo.text = string.Format(Singleton<AchievementManager>.Instance.Info(tableId, buildIndex), Singleton<AchievementManager>.Instance.Times4(tableId, buildIndex));
            num = Singleton<AchievementManager>.Instance.Times4(tableId, buildIndex);
            text = string.Format("{0}/{1}", now.ToString(), Singleton<AchievementManager>.Instance.Times4(tableId, buildIndex));
        }
        if (PlayerPrefsManager.AchievementGetState[id].Get3 == 0)
        {
            AwardShow(false);
            ButtonReward.SetActive(true);
            int award = Singleton<AchievementManager>.Instance.Award3(tableId, buildIndex);
            string icon = Singleton<OrnamentManager>.Instance.GetOrnament(award).icon;
            _imgRewardIcon.sprite = SingletonMono<AllCatSprite>.Instance.GetOrnamentIconSprite(icon);
            ImageTrophy.sprite = TrophySprite[1];
            ImageTrophy.material = null;
            TextName.text = Singleton<AchievementManager>.Instance.Name3(tableId, buildIndex);
            TextInfo.text = string.Format(Singleton<AchievementManager>.Instance.Info(tableId, buildIndex), Singleton<AchievementManager>.Instance.Times3(tableId, buildIndex));
            num = Singleton<AchievementManager>.Instance.Times3(tableId, buildIndex);
            text = string.Format("{0}/{1}", now.ToString(), Singleton<AchievementManager>.Instance.Times3(tableId, buildIndex));
        }
        if (PlayerPrefsManager.AchievementGetState[id].Get3 == 1)
        {
            AwardShow(true);
            ButtonReward.SetActive(true);
            int award = Singleton<AchievementManager>.Instance.Award3(tableId, buildIndex);
            string icon = Singleton<OrnamentManager>.Instance.GetOrnament(award).icon;
            _imgRewardIcon.sprite = SingletonMono<AllCatSprite>.Instance.GetOrnamentIconSprite(icon);
            ImageTrophy.sprite = TrophySprite[2];
            ImageTrophy.material = null;
            TextName.text = Singleton<AchievementManager>.Instance.Name3(tableId, buildIndex);
            TextInfo.text = string.Format(Singleton<AchievementManager>.Instance.Info(tableId, buildIndex), Singleton<AchievementManager>.Instance.Times3(tableId, buildIndex));
            num = Singleton<AchievementManager>.Instance.Times3(tableId, buildIndex);
            text = string.Format("{0}/{1}", now.ToString(), Singleton<AchievementManager>.Instance.Times3(tableId, buildIndex));
        }
        if (PlayerPrefsManager.AchievementGetState[id].Get2 == 0)
        {
            AwardShow(false);
            ButtonReward.SetActive(true);
            int award = Singleton<AchievementManager>.Instance.Award2(tableId, buildIndex);
            string icon = Singleton<OrnamentManager>.Instance.GetOrnament(award).icon;
            _imgRewardIcon.sprite = SingletonMono<AllCatSprite>.Instance.GetOrnamentIconSprite(icon);
            ImageTrophy.sprite = TrophySprite[0];
            ImageTrophy.material = null;
            TextName.text = Singleton<AchievementManager>.Instance.Name2(tableId, buildIndex);
            TextInfo.text = string.Format(Singleton<AchievementManager>.Instance.Info(tableId, buildIndex), Singleton<AchievementManager>.Instance.Times2(tableId, buildIndex));
            num = Singleton<AchievementManager>.Instance.Times2(tableId, buildIndex);
            text = string.Format("{0}/{1}", now.ToString(), Singleton<AchievementManager>.Instance.Times2(tableId, buildIndex));
        }
        if (PlayerPrefsManager.AchievementGetState[id].Get2 == 1)
        {
            AwardShow(true);
            ButtonReward.SetActive(true);
            int award = Singleton<AchievementManager>.Instance.Award2(tableId, buildIndex);
            string icon = Singleton<OrnamentManager>.Instance.GetOrnament(award).icon;
            _imgRewardIcon.sprite = SingletonMono<AllCatSprite>.Instance.GetOrnamentIconSprite(icon);
            ImageTrophy.sprite = TrophySprite[1];
            ImageTrophy.material = null;
            TextName.text = Singleton<AchievementManager>.Instance.Name2(tableId, buildIndex);
            TextInfo.text = string.Format(Singleton<AchievementManager>.Instance.Info(tableId, buildIndex), Singleton<AchievementManager>.Instance.Times2(tableId, buildIndex));
            num = Singleton<AchievementManager>.Instance.Times2(tableId, buildIndex);
            text = string.Format("{0}/{1}", now.ToString(), Singleton<AchievementManager>.Instance.Times2(tableId, buildIndex));
        }
        // Tier 1 pending is the only case that sets the single-colour material on the base trophy;
        // every other block clears it, so a later call on the same row drops the tint.
        if (PlayerPrefsManager.AchievementGetState[id].Get1 == 0)
        {
            AwardShow(false);
            ButtonReward.SetActive(true);
            int award = Singleton<AchievementManager>.Instance.Award1(tableId, buildIndex);
            string icon = Singleton<OrnamentManager>.Instance.GetOrnament(award).icon;
            _imgRewardIcon.sprite = SingletonMono<AllCatSprite>.Instance.GetOrnamentIconSprite(icon);
            ImageTrophy.sprite = TrophySprite[0];
            ImageTrophy.material = MaterialTrophySingleColor;
            TextName.text = Singleton<AchievementManager>.Instance.Name1(tableId, buildIndex);
            TextInfo.text = string.Format(Singleton<AchievementManager>.Instance.Info(tableId, buildIndex), Singleton<AchievementManager>.Instance.Times1(tableId, buildIndex));
            num = Singleton<AchievementManager>.Instance.Times1(tableId, buildIndex);
            text = string.Format("{0}/{1}", now.ToString(), Singleton<AchievementManager>.Instance.Times1(tableId, buildIndex));
        }
        if (PlayerPrefsManager.AchievementGetState[id].Get1 == 1)
        {
            AwardShow(true);
            ButtonReward.SetActive(true);
            int award = Singleton<AchievementManager>.Instance.Award1(tableId, buildIndex);
            string icon = Singleton<OrnamentManager>.Instance.GetOrnament(award).icon;
            _imgRewardIcon.sprite = SingletonMono<AllCatSprite>.Instance.GetOrnamentIconSprite(icon);
            ImageTrophy.sprite = TrophySprite[0];
            ImageTrophy.material = null;
            TextName.text = Singleton<AchievementManager>.Instance.Name1(tableId, buildIndex);
            TextInfo.text = string.Format(Singleton<AchievementManager>.Instance.Info(tableId, buildIndex), Singleton<AchievementManager>.Instance.Times1(tableId, buildIndex));
            num = Singleton<AchievementManager>.Instance.Times1(tableId, buildIndex);
            text = string.Format("{0}/{1}", now.ToString(), Singleton<AchievementManager>.Instance.Times1(tableId, buildIndex));
        }
        // Max is set before value because the slider clamps value into its current range. Example:
        // target 10 and now 3 gives a bar at 3 of 10 and the text 3/10; the text uses now as
        // given, so 12 reads 12/10 while the bar is full.
        SliderProgress.maxValue = num;
        SliderProgress.value = now;
        TextProgress.text = text;
    }

    /// <summary>
    /// True shows the first sprite and lets the button take clicks; false shows the second sprite
    /// and turns off both the raycast and the Button component, so the greyed button cannot be
    /// pressed.
    /// </summary>
    private void AwardShow(bool show)
    {
        ImageButtonReward.sprite = ((!show) ? SpriteButtonReward[1] : SpriteButtonReward[0]);
        ImageButtonReward.raycastTarget = show;
        ButtonRewardScript.enabled = show;
    }
}
