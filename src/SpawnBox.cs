/*
 * Drives box spawning onto the cat stands. A countdown, SpawnTimer, runs from
 * PlayerPrefsManager.SpawnTime to zero. A small state machine (update, spawn, stop), ticked from
 * Update, counts it down, calls CloneBox at zero and shows the full label when no stand is empty.
 * Taps take one second off the timer, and after a resume boxes are added for the time spent
 * paused. The background images follow HBGManager's current type.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class SpawnBox : MonoBehaviour
{
    [SerializeField]
    private GameObject BoxPrefab;

    [SerializeField]
    private GameObject ButtonSpawnBox;

    [SerializeField]
    private RectTransform ImageSpawnBoxRectTransform;

    [SerializeField]
    private Image ImageSpawnBox;

    [SerializeField]
    private Text TextSpawnTimer;

    [SerializeField]
    private RectTransform TimerRectTransform;

    [SerializeField]
    private RectTransform FullRectTransform;

    [SerializeField]
    private RectTransform TipsHandRectTransform;

    [SerializeField]
    private Image _imgBackground1;

    [SerializeField]
    private Image _imgBackground2;

    [SerializeField]
    private Image _imgBackgroundSummer;

    [SerializeField]
    private Image _imgBackgroundSummer2;

    private SpawnBoxStateContent SpawnBoxStateContentScript;

    private float CheckNoTapTimer = 0;

    private bool IsFull = false;

    private float spawntimer = 10;

    /// <summary>
    /// The setter also redraws the label and fill: with SpawnTime 10 and a value of 7.3, the text
    /// reads 8 and fillAmount is 0.27.
    /// </summary>
    public float SpawnTimer
    {
        get
        {
            return this.spawntimer;
        }
        set
        {
            this.spawntimer = value;
            this.TextSpawnTimer.text = Mathf.Ceil(this.spawntimer).ToString();
            this.ImageSpawnBox.fillAmount = (PlayerPrefsManager.SpawnTime - this.spawntimer) / PlayerPrefsManager.SpawnTime;
        }
    }

    /// <summary>
    /// Set in Awake; the state classes reach SpawnBox only through this, so it must be set before
    /// any state is built.
    /// </summary>
    private static SpawnBox instance = null;

    public static SpawnBox Instance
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
        this.SpawnTimer = PlayerPrefsManager.SpawnTime;
    }

    void Start()
    {
        EventTriggerListener.Get(ButtonSpawnBox).onDown += this.onDownEvent;
        EventTriggerListener.Get(ButtonSpawnBox).onUp   += this.onUpEvent;
        // Built in Start, after Awake has set Instance, because the first state's constructor
        // calls SpawnBox.Instance.ShowFull.
        this.SpawnBoxStateContentScript = new SpawnBoxStateContent();

        HBGManager.Instance.onStateUpdated += Instance_onStateUpdated;
        _UpdateBackground();
    }

    void OnDestroy()
    {
        HBGManager.Instance.onStateUpdated -= Instance_onStateUpdated;
    }

    void Instance_onStateUpdated()
    {
        _UpdateBackground();
    }

    private void _UpdateBackground()
    {
        if (HBGManager.Instance.GetCurrentBGType() == HBGManager.Type.Summer)
        {
            _imgBackgroundSummer.enabled = true;
            _imgBackgroundSummer2.gameObject.SetActive(true);
            _imgBackground1.enabled = false;
            _imgBackground2.enabled = false;
        }
        else
        {
            _imgBackgroundSummer.enabled = false;
            _imgBackgroundSummer2.gameObject.SetActive(false);
            _imgBackground1.enabled = true;
            _imgBackground2.enabled = true;
        }
    }

    void Update()
    {
        this.SpawnBoxStateContentScript.StateWork();
        this.MathNoTapTimer();
    }

    private void onDownEvent(GameObject gameObjectDown)
    {
        // Taps count only while a stand is empty, so a full board ignores them.
        if (gameObjectDown.Equals(this.ButtonSpawnBox) && this.CheckStandHasEmpty())
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.TapBox);
            // A tap can push the timer below zero; the next StateWork clamps it to 0 and spawns,
            // so 0.5 becomes -0.5 and then 0.
            this.SpawnTimer--;
            this.CheckNoTapTimer = 0;
            // Shrinks the box to 0.9 until onUpEvent restores it.
            this.ImageSpawnBoxRectTransform.localScale = Vector2.one * 0.9f;
            PlayerPrefsManager.TapBox++;
            PopupAchievement.Instance.AddTapBox();
        }
    }

    private void onUpEvent(GameObject gameObjectUp)
    {
        if (gameObjectUp.Equals(this.ButtonSpawnBox))
        {
            this.ImageSpawnBoxRectTransform.localScale = Vector2.one;
        }
    }

    private void MathNoTapTimer()
    {
        if (!PlayerPrefsManager.IsFinishTutorial)
        {
            return;
        }

        // Only taps reset this, so the hint hand appears after 12 seconds without a tap, unless
        // the board is full.
        this.CheckNoTapTimer += Time.deltaTime;

        if (this.CheckNoTapTimer >= 12 && !this.IsFull)
        {
            this.TipsHandRectTransform.anchoredPosition = Vector2.right * 135f + Vector2.up * -70f;
        }
        else
        {
            this.TipsHandRectTransform.anchoredPosition = Vector2.right * 10000f;
        }
    }

    public bool CheckStandHasEmpty(int count = 1)
    {
        // A stand counts as empty only when both its CatSit and BoxSit have no children. Returns
        // true as soon as count empty stands are found, so count 2 needs two; with no empty stands
        // it returns false for any count.
        for (int i = 0; i < SingletonMono<CatObjectGroup>.Instance.CatStandList.Count; i++)
        {
            if (SingletonMono<CatObjectGroup>.Instance.CatStandList[i].CatSit.childCount <= 0 && SingletonMono<CatObjectGroup>.Instance.CatStandList[i].BoxSit.childCount <= 0)
            {
                count--;
                if (count <= 0)
                {
                    return true;
                }
            }
        }

        return false;
    }
    /// <summary>
    /// One-in-six chance of an ornament box once the 7% special roll passes.
    /// </summary>
    private float _ornamentHackProbability = 1.0f / 6.0f;
    public void CloneBox()
    {
        List<int> EmptyStandIndex = new List<int>();
        for (int i = 0; i < SingletonMono<CatObjectGroup>.Instance.CatStandList.Count; i++)
        {
            if (SingletonMono<CatObjectGroup>.Instance.CatStandList[i].CatSit.childCount <= 0 && SingletonMono<CatObjectGroup>.Instance.CatStandList[i].BoxSit.childCount <= 0)
            {
                EmptyStandIndex.Add(i);
            }
        }

        if (EmptyStandIndex.Count <= 0)
        {
            return;
        }

        // Range with int arguments excludes its maximum, so this picks an index from 0 to Count -
        // 1.
        int SelectedIndex = UnityEngine.Random.Range(0, EmptyStandIndex.Count);
        if (SelectedIndex < 0)
        {
            SelectedIndex = 0;
        }
        if (SelectedIndex > EmptyStandIndex.Count - 1)
        {
            SelectedIndex = EmptyStandIndex.Count - 1;
        }

        int StandIndex = EmptyStandIndex[SelectedIndex];

        int BoxType = 0;
        int baseLevel = PlayerPrefsManager.MinLevel;
        // From MaxLevel 5, 7 of 100 rolls are special. Of those, if ornaments can be upgraded, one
        // in six becomes type 3, about 1.2% overall. The rest become type 1 at MinLevel + 1 to
        // MinLevel + 4, e.g. 4 to 7 for MinLevel 3.
        if (PlayerPrefsManager.MaxLevel >= 5 && UnityEngine.Random.Range(0, 100) < 7)
        {
            if (Singleton<OrnamentManager>.Instance.IsCanUpgradeOrnaments() && UnityEngine.Random.Range(0f, 1f) < _ornamentHackProbability)
            {
                BoxType = 3;
            }
            else
            {
                BoxType = 1;
                baseLevel = UnityEngine.Random.Range(PlayerPrefsManager.MinLevel + 1, PlayerPrefsManager.MinLevel + 5);
            }
        }

        GameObject Box = GameObject.Instantiate(this.BoxPrefab);
        Box.GetComponent<Box>().SetBoxData(BoxType, baseLevel, SingletonMono<CatObjectGroup>.Instance.CatStandList[StandIndex].BoxSit, SingletonMono<CatObjectGroup>.Instance.CatStandList[StandIndex].CatSit);

        SingletonMono<CatObjectGroup>.Instance.SaveGroupState();
    }

    /// <summary>
    /// All or nothing: with fewer empty stands than types it places none and returns false.
    /// Otherwise it fills the first empty stands in list order, not at random, one per entry. An
    /// empty call places nothing, saves and returns true.
    /// </summary>
    public bool CloneBox(params int[] boxTypes)
    {
        List<int> EmptyStandIndex = new List<int>();
        for (int i = 0; i < SingletonMono<CatObjectGroup>.Instance.CatStandList.Count; i++)
        {
            if (SingletonMono<CatObjectGroup>.Instance.CatStandList[i].CatSit.childCount <= 0 && SingletonMono<CatObjectGroup>.Instance.CatStandList[i].BoxSit.childCount <= 0)
            {
                EmptyStandIndex.Add(i);
            }
        }

        if (EmptyStandIndex.Count < boxTypes.Length)
        {
            return false;
        }

        for (int i = 0; i < boxTypes.Length; i++)
        {
            var basicLevel = PlayerPrefsManager.MinLevel;
            // Type 1 gets MinLevel + 1 to MinLevel + 4, type 2 always gets level 1, and any other
            // type gets MinLevel.
            if (boxTypes[i] == 1)
            {
                basicLevel = UnityEngine.Random.Range(PlayerPrefsManager.MinLevel + 1, PlayerPrefsManager.MinLevel + 5);
            }
            else if (boxTypes[i] == 2)
            {
                basicLevel = 1;
            }

            GameObject Box = GameObject.Instantiate(this.BoxPrefab);
            Box.GetComponent<Box>().SetBoxData(boxTypes[i], basicLevel, SingletonMono<CatObjectGroup>.Instance.CatStandList[EmptyStandIndex[i]].BoxSit, SingletonMono<CatObjectGroup>.Instance.CatStandList[EmptyStandIndex[i]].CatSit);
        }

        SingletonMono<CatObjectGroup>.Instance.SaveGroupState();

        return true;
    }

    public void ShowFull(bool show)
    {
        // While full, the timer moves off to x 10000 and the full label moves to the origin;
        // otherwise the timer sits at y 190. IsFull also hides the hint hand.
        this.TimerRectTransform.anchoredPosition = show ? Vector2.right * 10000f : Vector2.up * 190f;
        this.FullRectTransform.anchoredPosition = show ? Vector2.zero : Vector2.right * 10000f;
        this.IsFull = show;
    }

    /// <summary>
    /// Refreshed from UnbiasedTime on each pause; FocusTimes counts resumes.
    /// </summary>
    DateTime PauseTime = DateTime.Now;
    int FocusTimes = 0;

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            PauseTime = UnbiasedTime.Instance.Now();
        }
        else
        {
            // The coroutine first waits 0.1 s, so FocusTimes has already been raised when it
            // checks it.
            StartCoroutine(WaitToClone());
            FocusTimes++;
        }
    }

    System.Collections.IEnumerator WaitToClone()
    {
        yield return new WaitForSeconds(0.1f);
        if (!PlayerPrefsManager.IsFinishTutorial || FocusTimes < 1)
        {
            yield break;
        }

        // Whole spawn periods spent paused, truncated: 95 seconds away with SpawnTime 10 gives 9.
        int spawnBoxToEmptyTimes = (int)(new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PauseTime.Ticks).TotalSeconds / PlayerPrefsManager.SpawnTime);

        for (int i = 1; i <= spawnBoxToEmptyTimes; i++)
        {
            // Each call fills one random empty stand; once none is empty, the remaining calls
            // return without placing.
            CloneBox();
        }
    }
}

/// <summary>
/// Holds the current spawn state. Update calls StateWork on it every frame, and a state swaps
/// itself out through SetState. A state's constructor does its entry work, so building one has
/// effects at once.
/// </summary>
public class SpawnBoxStateContent
{
    private ISpawnBoxState SpawnBoxStateScript;

    public SpawnBoxStateContent()
    {
        this.SpawnBoxStateScript = new SpawnBoxUpdateState(this);
    }

    public void StateWork()
    {
        this.SpawnBoxStateScript.StateWork();
    }

    public void SetState(ISpawnBoxState spawnBoxState)
    {
        this.SpawnBoxStateScript = spawnBoxState;
    }
}

/// <summary>
/// Abstract base that keeps the shared context so each state can install its successor.
/// </summary>
public abstract class ISpawnBoxState
{
    protected SpawnBoxStateContent SpawnBoxStateContentScript;

    public ISpawnBoxState(SpawnBoxStateContent spawnBoxStateContent)
    {
        this.SpawnBoxStateContentScript = spawnBoxStateContent;
    }

    public abstract void StateWork();
}

public class SpawnBoxUpdateState : ISpawnBoxState
{
    public SpawnBoxUpdateState(SpawnBoxStateContent spawnBoxStateContent) : base(spawnBoxStateContent)
    {
        this.SpawnBoxStateContentScript = spawnBoxStateContent;
        SpawnBox.Instance.ShowFull(false);
    }

    public override void StateWork()
    {
        SpawnBox.Instance.SpawnTimer -= Time.deltaTime;

        // Pulls the timer back down if SpawnTime is now smaller than the current value.
        if (SpawnBox.Instance.SpawnTimer > PlayerPrefsManager.SpawnTime)
        {
            SpawnBox.Instance.SpawnTimer = PlayerPrefsManager.SpawnTime;
        }
        if (SpawnBox.Instance.SpawnTimer <= 0)
        {
            SpawnBox.Instance.SpawnTimer = 0;
            this.CheckGround();
        }

        this.CheckGround();

        // Also runs after any switch made above, so when the spawned box fills the last stand, the
        // stop state replaces the spawn state in the same frame.
        if (!SpawnBox.Instance.CheckStandHasEmpty(1))
        {
            this.SpawnBoxStateContentScript.SetState(new SpawnBoxStopState(this.SpawnBoxStateContentScript));
        }
    }

    private void CheckGround()
    {
        // At zero, spawns if a stand is free, otherwise stops.
        if (SpawnBox.Instance.SpawnTimer <= 0)
        {
            if (SpawnBox.Instance.CheckStandHasEmpty(1))
            {
                this.SpawnBoxStateContentScript.SetState(new SpawnBoxDoSpawnState(this.SpawnBoxStateContentScript));
            }
            else
            {
                this.SpawnBoxStateContentScript.SetState(new SpawnBoxStopState(this.SpawnBoxStateContentScript));
            }
        }
    }
}

public class SpawnBoxDoSpawnState : ISpawnBoxState
{
    /// <summary>
    /// Places a box and restarts the countdown as soon as it is built; its StateWork on the next
    /// frame only picks the next state.
    /// </summary>
    public SpawnBoxDoSpawnState(SpawnBoxStateContent spawnBoxStateContent) : base(spawnBoxStateContent)
    {
        this.SpawnBoxStateContentScript = spawnBoxStateContent;
        SpawnBox.Instance.CloneBox();
        SpawnBox.Instance.SpawnTimer = PlayerPrefsManager.SpawnTime;
        SpawnBox.Instance.ShowFull(false);
    }

    public override void StateWork()
    {
        if (SpawnBox.Instance.CheckStandHasEmpty(1))
        {
            this.SpawnBoxStateContentScript.SetState(new SpawnBoxUpdateState(this.SpawnBoxStateContentScript));
        }
        else
        {
            this.SpawnBoxStateContentScript.SetState(new SpawnBoxStopState(this.SpawnBoxStateContentScript));
        }
    }
}

public class SpawnBoxStopState : ISpawnBoxState
{
    /// <summary>
    /// Entering stop resets the timer to a full period and shows the full label; it waits until a
    /// stand frees, then the countdown restarts from SpawnTime.
    /// </summary>
    public SpawnBoxStopState(SpawnBoxStateContent spawnBoxStateContent) : base(spawnBoxStateContent)
    {
        this.SpawnBoxStateContentScript = spawnBoxStateContent;
        SpawnBox.Instance.SpawnTimer = PlayerPrefsManager.SpawnTime;
        SpawnBox.Instance.ShowFull(true);
    }

    public override void StateWork()
    {
        if (SpawnBox.Instance.CheckStandHasEmpty(1))
        {
            this.SpawnBoxStateContentScript.SetState(new SpawnBoxUpdateState(this.SpawnBoxStateContentScript));
        }
    }
}
