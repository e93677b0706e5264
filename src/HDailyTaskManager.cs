/*
 * Tracks daily tasks of four kinds, each with a chain of levels read from the DailyTaskData table.
 * State is saved as JSON in player prefs and only becomes active once MaxLevel reaches 7; after
 * that, the first check on a new day resets every legal type to level 1. Gameplay calls
 * IncProgress to count actions, and ReceiveReward pays out a finished level, then moves the task
 * to its next level or marks it complete. Each change is saved and raised through onStateUpdated.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class HDailyTaskManager : Singleton<HDailyTaskManager>
{
    public event Action onStateUpdated;

    public enum Type
    {
        None,
        BuyCat,
        OpenBox,
        UnlockBoard,
        UnlockAdvanceCat
    }
    /// <summary>
    /// These are the types that get a state on each refresh; None is left out.
    /// </summary>
    private HDailyTaskManager.Type[] _legalTypes = new HDailyTaskManager.Type[] {
        HDailyTaskManager.Type.BuyCat, HDailyTaskManager.Type.OpenBox, HDailyTaskManager.Type.UnlockBoard, HDailyTaskManager.Type.UnlockAdvanceCat };
    public Type[] legalTypes
    {
        get
        {
            return _legalTypes;
        }
    }

    Dictionary<Type, List<HDailyTaskData>> _all;

    HAllDailyTaskState _states;

    public HDailyTaskManager()
    {
        _Init();
    }

    private void _Init()
    {
        // Load all daily tasks
        var textAsset = Resources.Load("Table/DailyTaskData") as TextAsset;
        if (textAsset != null)
        {
            var json = JsonUtility.FromJson<HAllDailyTaskData>(textAsset.text);
            // Groups the table rows by task type.
            _all = new Dictionary<Type, List<HDailyTaskData>>();
            for (var i = 0; i < json.all.Length; i++)
            {
                if (_all.ContainsKey(json.all[i].type))
                {
                    _all[json.all[i].type].Add(json.all[i]);
                }
                else
                {
                    _all.Add(json.all[i].type, new List<HDailyTaskData>() { json.all[i] });
                }
            }
            foreach (var kv in _all)
            {
                // Sorts each list from highest to lowest level, while lookups by level use Find,
                // so they do not depend on this order.
                kv.Value.Sort((a, b) => { return b.level.CompareTo(a.level); });
            }
        }

        // load state from local
        var stateJson = PlayerPrefsManager.DailyTask;
        if (!string.IsNullOrEmpty(stateJson))
        {
            _states = JsonUtility.FromJson<HAllDailyTaskState>(stateJson);
        }
        if (_states == null)
        {
            _states = new HAllDailyTaskState
            {
                all = new List<HDailyTaskState>(),
                refreshTime = 0
            };
        }

        // Applies the daily reset right away when the level gate is open and the saved refresh
        // time falls on another day.
        _CheckState();
    }

    public HDailyTaskData GetData(Type type, int level)
    {
        if (_all.ContainsKey(type))
        {
            return _all[type].Find((it) => { return it.level == level; });
        }
        return null;
    }

    public void IncProgress(Type type, int ext = 0)
    {
        if (_CheckState())
        {
            var state = GetState(type);
            // For UnlockAdvanceCat, only an ext equal to the target set at refresh counts, while
            // the other types count every call.
            if (type != Type.UnlockAdvanceCat || ext == state.conditionExt)
            {
                state.conditionValue++;
                _RecordState();
            }
        }
    }


    public HDailyTaskState GetState(Type type)
    {
        return _states.all.Find((it) => { return it.type == type; });
    }

    void _RecordState()
    {
        PlayerPrefsManager.DailyTask = JsonUtility.ToJson(_states);
        if (onStateUpdated != null)
        {
            onStateUpdated();
        }
    }

    public void CheckState()
    {
        _CheckState();
    }

    private bool _CheckState()
    {
        // Below level 7, nothing is refreshed and IncProgress ignores progress.
        if (PlayerPrefsManager.MaxLevel < 7)
        {
            return false;
        }
        var old = DateTimeUtil.ToDateTime(_states.refreshTime);
        var now = DateTime.Now;
        // Uses the same new-day rule as sign-in: a different day of the month, or more than one
        // whole day since the last refresh.
        if (old.Day != now.Day || (now - old).Days > 1)
        {
            for (int i = 0; i < legalTypes.Length; i++)
            {
                _BuildLevelBeginState(legalTypes[i], 1);
            }
            _states.refreshTime = DateTimeUtil.FromDateTime(now);
            _RecordState();
        }
        return true;
    }

    void _BuildLevelBeginState(Type type, int level)
    {
        var state = GetState(type);
        // Reuses the existing state for this type, so the list holds one entry per type.
        if (state == null)
        {
            state = new HDailyTaskState();
            _states.all.Add(state);
        }
        var data = GetData(type, level);

        state.type = type;
        state.level = level;
        state.conditionValue = 0;
        // The reward is the table reward scaled by the current earning rate and truncated; for
        // example, a reward of 10 with MoneyEarn 2.5 gives 25.
        state.reward = (int)(data.reward * SingletonMono<GameInfo>.Instance.MoneyEarn);
        state.isComplete = false;
        if (type == Type.UnlockAdvanceCat)
        {
            // The target is one above the highest level reached when this task level begins.
            state.conditionExt = PlayerPrefsManager.MaxLevel + 1;
        }
    }

    public bool IsReceiveEnable()
    {
        // True if any unfinished task has reached its condition count.
        return _states.all.Exists((it) => { return !it.isComplete && it.conditionValue >= GetData(it.type, it.level).condition; });
    }

    public void ReceiveReward(Type type, float ratio = 1)
    {
        var state = GetState(type);
        var data = GetData(type, state.level);
        if (state.conditionValue >= data.condition)
        {
            // Stops a completed final level from paying out again.
            if (state.isComplete)
            {
                return;
            }
            // The ratio scales the payout; for example, 2 doubles the stored reward.
            SingletonMono<GameInfo>.Instance.Money += state.reward * ratio;
            var next = GetData(type, state.level + 1);
            if (next != null)
            {
                _BuildLevelBeginState(type, next.level);
            }
            else
            {
                state.isComplete = true;
            }
            _RecordState();
        }
    }
}
