using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the cat table of stage 1 once, when the singleton is built; ids are cat levels 1 to 44.
/// </summary>
public class CatManager : Singleton<CatManager>
{
    private Dictionary<int, CatData> CatTable = new Dictionary<int, CatData>();

    public CatManager()
    {
        SetTable(1, out CatTable);
    }

    private void SetTable(int stage, out Dictionary<int, CatData> table)
    {
        string stageStr = (stage == 1) ? string.Empty : stage.ToString();
        TextAsset textAsset = Resources.Load("Table/CatData" + (stageStr)) as TextAsset;
        table = new Dictionary<int, CatData>();

        if (textAsset != null)
        {
            AllCatData tmpAllCatData = JsonUtility.FromJson<AllCatData>(textAsset.text);
            for (int i = 0; i < tmpAllCatData.CatData.Length; i++)
            {
                table.Add(tmpAllCatData.CatData[i].ID, tmpAllCatData.CatData[i]);
            }
        }
    }

    public string Name(int id, int stage)
    {
        if (stage == 1)
        {
            if (!CatTable.ContainsKey(id)) return string.Empty;
            return Singleton<LocalizationManager>.Instance.LocalizationText(CatTable[id].Name);
        }
        return string.Empty;
    }

    /// <summary>
    /// Coins per second of one cat of this level.
    /// </summary>
    public float Earn(int id, int stage)
    {
        if (stage == 1)
        {
            if (!CatTable.ContainsKey(id)) return 0;
            return CatTable[id].Earn;
        }
        return 0;
    }

    /// <summary>
    /// Shop price before any purchase of this level.
    /// </summary>
    public float Cost(int id, int stage)
    {
        if (stage == 1)
        {
            if (!CatTable.ContainsKey(id)) return 0;
            return CatTable[id].Cost;
        }
        return 0;
    }

    /// <summary>
    /// Exp given when a cat of this level appears.
    /// </summary>
    public float Exp(int id, int stage)
    {
        if (stage == 1)
        {
            if (!CatTable.ContainsKey(id)) return 0;
            return CatTable[id].Exp;
        }
        return 0;
    }
}
