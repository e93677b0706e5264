using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts of the game by key, loaded once from Table/Localization. Numeric ids are keys written as
/// numbers; an unknown key gives an empty string.
/// </summary>
public class LocalizationManager : Singleton<LocalizationManager>
{
    [Serializable]
    private class LocalizationData
    {
        public string Key;
        public string Text;
    }

    [Serializable]
    private class AllLocalizationData
    {
        public LocalizationData[] LocalizationData;
    }

    private Dictionary<string, string> LocalizationTable = new Dictionary<string, string>();

    public LocalizationManager()
    {
        TextAsset textAsset = Resources.Load("Table/Localization") as TextAsset;
        if (textAsset != null)
        {
            AllLocalizationData tmpAllData = JsonUtility.FromJson<AllLocalizationData>(textAsset.text);
            for (int i = 0; i < tmpAllData.LocalizationData.Length; i++)
            {
                LocalizationTable.Add(tmpAllData.LocalizationData[i].Key, tmpAllData.LocalizationData[i].Text);
            }
        }
    }

    public string LocalizationText(int id)
    {
        return LocalizationText(id.ToString());
    }

    public string LocalizationText(string key)
    {
        if (!LocalizationTable.ContainsKey(key)) return string.Empty;
        return LocalizationTable[key];
    }
}
