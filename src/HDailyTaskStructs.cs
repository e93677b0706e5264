/*
 * Serializable shapes for JsonUtility: table rows that describe each task level, plus the per-type
 * progress saved to player prefs together with the shared refresh time.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HDailyTaskData
{
    public int id;
    public HDailyTaskManager.Type type;
    public int level;
    public int condition;
    public int reward;
    public int limit;
    public string content;
}

[Serializable]
public class HAllDailyTaskData
{
    public HDailyTaskData[] all;
}

[Serializable]
public class HDailyTaskState
{
    public HDailyTaskManager.Type type;
    public int level;
    public int conditionValue;
    public int conditionExt;
    /// <summary>
    /// Stored already scaled by the earning rate that applied when the level began.
    /// </summary>
    public int reward;
    public bool isComplete;
}

[Serializable]
public class HAllDailyTaskState
{
    public List<HDailyTaskState> all;
    public int refreshTime;
}
