using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board: twelve stands, of which the first 5 + player Level are open. It restores what sat on
/// them at Start, saves it after every change, merges one pair a second while auto combine runs,
/// and offers to clear the five lowest cats when no move is left.
/// </summary>
public class CatObjectGroup : SingletonMono<CatObjectGroup>
{
    /// <summary>
    /// Stand 1 is index 0.
    /// </summary>
    public CatStand[] AllCatStands = new CatStand[12];

    public GameObject CatPrefab;

    public GameObject BoxPrefab;

    /// <summary>
    /// The open stands, in board order.
    /// </summary>
    public List<CatStand> CatStandList = new List<CatStand>();

    private float AutoCombineTimer = 0;

    /// <summary>
    /// What one stand holds in the save: a cat level (0 for none), or a box type (-1 for none) and
    /// its level.
    /// </summary>
    [Serializable]
    public class StandState
    {
        public int CatLevel = 0;
        public int BoxType = -1;
        public int BoxLevel = 0;
    }

    [Serializable]
    public class GroupState
    {
        public List<StandState> Stands = new List<StandState>();
    }

    void Awake()
    {
        RefreshCatStandList();
    }

    void Start()
    {
        if (string.IsNullOrEmpty(PlayerPrefsManager.BoardState))
        {
            return;
        }
        GroupState state = JsonUtility.FromJson<GroupState>(PlayerPrefsManager.BoardState);
        for (int i = 0; i < state.Stands.Count; i++)
        {
            if (state.Stands[i].CatLevel > 0)
            {
                GameObject cat = Instantiate(CatPrefab);
                cat.GetComponent<Cat>().SetCatData(state.Stands[i].CatLevel, AllCatStands[i].CatSit, AllCatStands[i].BoxSit);
            }
            else if (state.Stands[i].BoxType >= 0)
            {
                GameObject box = Instantiate(BoxPrefab);
                box.GetComponent<Box>().SetBoxData(state.Stands[i].BoxType, state.Stands[i].BoxLevel, AllCatStands[i].BoxSit, AllCatStands[i].CatSit);
            }
        }
    }

    void Update()
    {
        // GameSystem counts AutoCombineTime down; this only looks once a second whether it runs.
        AutoCombineTimer += Time.deltaTime;
        if (AutoCombineTimer >= 1)
        {
            AutoCombineTimer -= 1;
            CheckAutoCombine();
        }
    }

    /// <summary>
    /// Not every change saves at once (the ornament box goes without a save), so leaving saves too.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            SaveGroupState();
        }
    }

    void OnApplicationQuit()
    {
        SaveGroupState();
    }

    /// <summary>
    /// Opens stands up to 5 + PlayerPrefsManager.Level (at most 12). The first fill, at load, is
    /// silent; each stand a level-up opens later is announced and counts for the daily task.
    /// </summary>
    public void RefreshCatStandList()
    {
        bool isLevelUp = CatStandList.Count > 0;
        int count = Mathf.Min(5 + PlayerPrefsManager.Level, AllCatStands.Length);
        while (CatStandList.Count < count)
        {
            CatStandList.Add(AllCatStands[CatStandList.Count]);
            if (isLevelUp)
            {
                SingletonMono<PopupManager>.Instance.ShowPopupNewLand();
                Singleton<HDailyTaskManager>.Instance.IncProgress(HDailyTaskManager.Type.UnlockBoard, 0);
            }
        }
    }

    private Cat GetCat(CatStand catStand)
    {
        return catStand.CatSit.childCount > 0 ? catStand.CatSit.GetChild(0).GetComponent<Cat>() : null;
    }

    /// <summary>
    /// Saves every open stand and sets GameInfo.MoneyEarn to the sum of the cats' earnings. A box
    /// under a cat is the one a popup is opening (it destroys it next), so the cat is kept.
    /// </summary>
    public void SaveGroupState()
    {
        GroupState state = new GroupState();
        float moneyEarn = 0;
        for (int i = 0; i < CatStandList.Count; i++)
        {
            StandState standState = new StandState();
            Cat cat = GetCat(CatStandList[i]);
            if (cat != null)
            {
                standState.CatLevel = cat.Level;
                moneyEarn += Singleton<CatManager>.Instance.Earn(cat.Level, 1);
            }
            else if (CatStandList[i].BoxSit.childCount > 0)
            {
                Box box = CatStandList[i].BoxSit.GetChild(0).GetComponent<Box>();
                standState.BoxType = box.Type;
                standState.BoxLevel = box.SpawnLevel;
            }
            state.Stands.Add(standState);
        }
        PlayerPrefsManager.BoardState = JsonUtility.ToJson(state);
        SingletonMono<GameInfo>.Instance.MoneyEarn = moneyEarn;
    }

    /// <summary>
    /// While auto combine runs, merges one pair of equal cats, the lowest level first; the later
    /// stand's cat goes onto the earlier one.
    /// </summary>
    public void CheckAutoCombine()
    {
        if (PlayerPrefsManager.AutoCombineTime <= 0)
        {
            return;
        }
        Cat from = null;
        Cat to = null;
        for (int i = 0; i < CatStandList.Count; i++)
        {
            Cat cat1 = GetCat(CatStandList[i]);
            if (cat1 == null || cat1.Level >= SingletonMono<GameInfo>.Instance.GetGameMaxLevel() || (to != null && cat1.Level >= to.Level))
            {
                continue;
            }
            for (int j = i + 1; j < CatStandList.Count; j++)
            {
                Cat cat2 = GetCat(CatStandList[j]);
                if (cat2 != null && cat2.Level == cat1.Level)
                {
                    to = cat1;
                    from = cat2;
                    break;
                }
            }
        }
        if (to != null)
        {
            from.CombineTo(to);
        }
    }

    /// <summary>
    /// Offers the tips when every open stand holds a cat, no box waits and no two cats can merge.
    /// </summary>
    public void CheckNoMoreMove()
    {
        List<int> levels = new List<int>();
        for (int i = 0; i < CatStandList.Count; i++)
        {
            if (CatStandList[i].BoxSit.childCount > 0)
            {
                return;
            }
            Cat cat = GetCat(CatStandList[i]);
            if (cat == null)
            {
                return;
            }
            if (levels.Contains(cat.Level) && cat.Level < SingletonMono<GameInfo>.Instance.GetGameMaxLevel())
            {
                return;
            }
            levels.Add(cat.Level);
        }
        SingletonMono<PopupManager>.Instance.ShowPopupNoMoreMove();
    }

    public void RemoveLowest5Building()
    {
        List<Cat> cats = new List<Cat>();
        for (int i = 0; i < CatStandList.Count; i++)
        {
            Cat cat = GetCat(CatStandList[i]);
            if (cat != null)
            {
                cats.Add(cat);
            }
        }
        cats.Sort((a, b) => a.Level.CompareTo(b.Level));
        for (int i = 0; i < 5 && i < cats.Count; i++)
        {
            cats[i].Remove();
        }
        SaveGroupState();
    }
}
