/*
 * Runs the daily sign-in cycle. The constructor loads the reward table and the saved state, and
 * ReceiveReward grants at most one box reward per new day and advances the day counter. Each
 * successful claim is saved to player prefs and raised through onStateUpdated. The state's time
 * field serves both as the tutorial flag, where 0 means not done, and as the last claim time.
 */
using System;
using UnityEngine;

public class HDailySignManager : Singleton<HDailySignManager>
{
    public event Action onStateUpdated;

    private HDailySignData[] _all;
    public HDailySignData[] all
    {
        get
        {
            return _all;
        }
    }

    private HDailySignState _state;

    public HDailySignManager()
    {
        _Init();
    }

    private void _Init()
    {
        // Load all daily sign data
        var textAsset = Resources.Load("Table/DailySignData") as TextAsset;
        if (textAsset != null)
        {
            _all = JsonUtility.FromJson<HAllDailySignData>(textAsset.text).all;
        }

        // load state from local
        var stateJson = PlayerPrefsManager.DailySign;
        if (!string.IsNullOrEmpty(stateJson))
        {
            _state = JsonUtility.FromJson<HDailySignState>(stateJson);
        }
        // This covers both a missing save and JSON that yields nothing, so _state is not null
        // after init.
        if (_state == null)
        {
            _state = new HDailySignState
            {
                time = 0,
                day = 0
            };
        }
    }

    public HDailySignData GetByDay(int day)
    {
        // Returns null when no row has that day.
        return Array.Find(_all, (it) => { return it.day == day; });
    }

    public bool IsTutorialEnable()
    {
        return _state.time == 0;
    }

    public void FinishTutorial()
    {
        // 设置教程已完成
        if (_state.time == 0)
        {
            // Setting time to 1 marks the tutorial done, because IsTutorialEnable only checks for
            // 0.
            _state.time = 1;
            PlayerPrefsManager.DailySign = JsonUtility.ToJson(_state);
        }
    }

    public bool IsReceiveEnable()
    {
        var old = DateTimeUtil.ToDateTime(_state.time);
        var now = DateTime.Now;
        // True when the day of the month differs from the last claim's, or when more than one
        // whole day has passed since it.
        return old.Day != now.Day || (now - old).Days > 1;
    }

    public int GetNextSignDay()
    {
        return _state.day + 1;
    }

    public void ReceiveReward()
    {
        if (!IsReceiveEnable())
        {
            return;
        }

        var dayToReceive = _state.day + 1;
        // Wraps the cycle: with a 7-row table, a state at day 7 claims day 1 next.
        if(dayToReceive > _all.Length)
        {
            dayToReceive = 1;
        }

        var dailyData = GetByDay(dayToReceive);

        if (dailyData == null)
        {
            return;
        }
        // Generate reward
        var received = false;
        // Reward 2 gives box type 3 when ornaments can be upgraded and type 1 otherwise. Reward 3
        // gives two boxes, one of type 1 and one chosen by the same rule.
        switch (dailyData.reward)
        {
            case 1:
                // 发一个小箱子
                received = _ReceiveBox(1);
                break;
            case 2:
                // 发一个中箱子，如果中箱子修养没解锁，发个小箱子
                received = _ReceiveBox(Singleton<OrnamentManager>.Instance.IsCanUpgradeOrnaments() ? 3 : 1);
                break;
            case 3:
                received = _ReceiveBox(1, Singleton<OrnamentManager>.Instance.IsCanUpgradeOrnaments() ? 3 : 1);
                break;
            default:
                break;
        }

        // Nothing is saved when no box was handed out, so the same day stays claimable.
        if(!received)
        {
            return;
        }

        _state.day = dayToReceive;
        _state.time = DateTimeUtil.FromDateTime(DateTime.Now);
        PlayerPrefsManager.DailySign = JsonUtility.ToJson(_state);
        if (onStateUpdated != null)
        {
            onStateUpdated();
        }
    }

    private bool _ReceiveBox(params int[] types)
    {
        // One free stand is needed per requested box; otherwise the not-enough-land popup is shown
        // and false is returned.
        if (SpawnBox.Instance.CheckStandHasEmpty(types.Length))
        {
            return SpawnBox.Instance.CloneBox(types);
        }
        SingletonMono<PopupManager>.Instance.ShowPopupNotEnoughLand();
        return false;
    }
}
