/*
 * Keeps the home-background choice and the time the summer background was last received. The state
 * is loaded from PlayerPrefsManager.Background as JSON when the manager is built and written back
 * on every change. Summer counts only within three days of receipt, and each change raises
 * onStateUpdated so listeners can redraw.
 */
using System;
using UnityEngine;

public class HBGManager : Singleton< HBGManager >
{
    public enum Type
    {
        Normal = 0,
        Summer = 1
    }

    [Serializable]
    public class HBGState
    {
        public int lastSummerTime;
        public Type currentBG;
    }

    private HBGState _state;

    public HBGManager()
    {
        _Init();
    }

    public event Action onStateUpdated;

    private void _Init()
    {
        string str = PlayerPrefsManager.Background;
        if (!string.IsNullOrEmpty(str))
        {
            _state = JsonUtility.FromJson< HBGState >( str );
        }

        // Covers both an empty saved string and a string that parses to nothing.
        if (_state == null)
        {
            _state = new HBGState()
            {
                lastSummerTime = 0,
                currentBG = Type.Normal,
            };
        }
    }

    public Type GetCurrentBGType()
    {
        // A stored Summer choice stays saved after it expires but reads back as Normal.
        return _state.currentBG == Type.Summer && IsSummerBGEnable()
            ? _state.currentBG
            : Type.Normal;
    }

    public bool IsSummerBGEnable()
    {
        var lastSummerTime = DateTimeUtil.ToDateTime( _state.lastSummerTime );
        var now = DateTime.Now;
        // Days counts whole days only, so 2 days 23 hours gives 2 and passes, while 3 days gives 3
        // and fails.
        return ( now - lastSummerTime ).Days < 3;
    }

    public void ReceiveSummerBG()
    {
        _state.lastSummerTime = DateTimeUtil.FromDateTime( DateTime.Now );
        PlayerPrefsManager.Background = JsonUtility.ToJson(_state);

        if (onStateUpdated != null)
        {
            onStateUpdated();
        }
    }

    public void ChangeBackground(Type type)
    {
        _state.currentBG = type;
        PlayerPrefsManager.Background = JsonUtility.ToJson(_state);

        if (onStateUpdated != null)
        {
            onStateUpdated();
        }
    }
}
