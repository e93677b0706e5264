/*
 * Loads achievement rows from a JSON text asset under Resources into a dictionary keyed by ID, and
 * answers lookups of single fields. The table is read once, when the singleton is first built.
 * Each lookup takes an achievement ID and a stage. Only stage 1 is served from the loaded table,
 * and any other stage or an unknown ID yields an empty string or 0 rather than throwing. Name and
 * Info values go through LocalizationManager before they are returned, while Times and Award
 * values are returned as stored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AchievementManager : Singleton<AchievementManager>
{
    /// <summary>
    /// Filled by the constructor through SetTable's out parameter, which replaces this initial
    /// empty dictionary.
    /// </summary>
    private Dictionary<int, AchievementData> AchievementTable = new Dictionary<int, AchievementData>();

    /// <summary>
    /// Runs when Singleton&lt;AchievementManager&gt;.Instance is first read, so the table file is
    /// loaded lazily on first use and only once per instance.
    /// </summary>
    public AchievementManager()
    {
        SetTable(1, out AchievementTable);
    }

    /// <summary>
    /// Builds a fresh dictionary for one stage. The resource name has no suffix for stage 1 and has
    /// the stage number appended otherwise, so stage 1 reads Table/AchievementData and stage 2
    /// reads Table/AchievementData2.
    /// </summary>
    private void SetTable(int stage, out Dictionary<int, AchievementData> table)
    {
        string stageStr = (stage == 1) ? string.Empty : stage.ToString();
        TextAsset textAsset = Resources.Load("Table/AchievementData" + (stageStr)) as TextAsset;
        table = new Dictionary<int, AchievementData>();

        // A missing asset leaves the table empty, so every getter then falls back to its empty or
        // zero result.
        if (textAsset != null)
        {
            // 把表格資料(AllAchievementData)從TextAsset反序列化為類別資料
            AllAchievementData tmpAllData = JsonUtility.FromJson<AllAchievementData>(textAsset.text);
            // Dictionary.Add throws on a repeated key, so each row in the JSON must carry a
            // distinct ID.
            for (int i = 0; i < tmpAllData.AchievementData.Length; i++)
            {
                // 將表格資料塞進成就Table Dictionary
                table.Add(tmpAllData.AchievementData[i].ID, tmpAllData.AchievementData[i]);
            }
        }
    }
    /// <summary>
    /// Any stage other than 1 returns empty even when the ID exists, because only the stage 1 table
    /// is loaded.
    /// </summary>
    public string Name1(int id, int stage)
    {
        if (stage == 1)
        {
            // Checking the key first avoids the KeyNotFoundException the indexer would throw for
            // an unknown ID.
            if (!AchievementTable.ContainsKey(id)) return string.Empty;
            return Singleton<LocalizationManager>.Instance.LocalizationText(AchievementTable[id].Name1);
        }
        return string.Empty;
    }
    public string Name2(int id, int stage)
    {
        if (stage == 1)
        {
            if (!AchievementTable.ContainsKey(id)) return string.Empty;
            return Singleton<LocalizationManager>.Instance.LocalizationText(AchievementTable[id].Name2);
        }
        return string.Empty;
    }
    public string Name3(int id, int stage)
    {
        if (stage == 1)
        {
            if (!AchievementTable.ContainsKey(id)) return string.Empty;
            return Singleton<LocalizationManager>.Instance.LocalizationText(AchievementTable[id].Name3);
        }
        return string.Empty;
    }
    public string Name4(int id, int stage)
    {
        if (stage == 1)
        {
            if (!AchievementTable.ContainsKey(id)) return string.Empty;
            return Singleton<LocalizationManager>.Instance.LocalizationText(AchievementTable[id].Name4);
        }
        return string.Empty;
    }
    public string Info(int id, int stage)
    {
        if (stage == 1)
        {
            if (!AchievementTable.ContainsKey(id)) return string.Empty;
            return Singleton<LocalizationManager>.Instance.LocalizationText(AchievementTable[id].Info);
        }
        return string.Empty;

    }
    /// <summary>
    /// The Times and Award getters use the same stage and ID checks but fall back to 0, so a caller
    /// cannot tell a missing row from a stored 0.
    /// </summary>
    public int Times1(int id, int stage)
    {
        if (stage == 1)
        {
            if (!AchievementTable.ContainsKey(id)) return 0;
            return AchievementTable[id].Times1;
        }
        return 0;
    }
    public int Times2(int id, int stage)
    {
        if (stage == 1)
        {
            if (!AchievementTable.ContainsKey(id)) return 0;
            return AchievementTable[id].Times2;
        }
        return 0;
    }
    public int Times3(int id, int stage)
    {
        if (stage == 1)
        {
            if (!AchievementTable.ContainsKey(id)) return 0;
            return AchievementTable[id].Times3;
        }
        return 0;
    }
    public int Times4(int id, int stage)
    {
        if (stage == 1)
        {
            if (!AchievementTable.ContainsKey(id)) return 0;
            return AchievementTable[id].Times4;
        }
        return 0;
    }
    public int Award1(int id, int stage)
    {
        if (stage == 1)
        {
            if (!AchievementTable.ContainsKey(id)) return 0;
            return AchievementTable[id].Award1;
        }
        return 0;
    }
    public int Award2(int id, int stage)
    {
        if (stage == 1)
        {
            if (!AchievementTable.ContainsKey(id)) return 0;
            return AchievementTable[id].Award2;
        }
        return 0;
    }
    public int Award3(int id, int stage)
    {
        if (stage == 1)
        {
            if (!AchievementTable.ContainsKey(id)) return 0;
            return AchievementTable[id].Award3;
        }
        return 0;
    }
    public int Award4(int id, int stage)
    {
        if (stage == 1)
        {
            if (!AchievementTable.ContainsKey(id)) return 0;
            return AchievementTable[id].Award4;
        }
        return 0;
    }
}
