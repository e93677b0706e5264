/*
 * Loads the purchase price table for stage 1 from a JSON text resource into a dictionary keyed by
 * level when the singleton is constructed, then answers upgrade-box and spawn-time lookups from
 * it. Only stage 1 has data; other stages and unknown levels return 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class LDPurchaseDataManager : Singleton<LDPurchaseDataManager>
{
    private Dictionary<int, PriceData> PurchasePriceDic = new Dictionary<int, PriceData>();
    public LDPurchaseDataManager()
    {
        // Runs once, at construction; if the resource is missing, the dictionary stays empty and
        // every lookup returns 0.
        SetTable(1, out PurchasePriceDic);
    }
    private void SetTable(int stage, out Dictionary<int, PriceData> table)
    {
        // Stage 1 uses the bare resource name, other stages add the number, e.g. 3 gives
        // "Table/PrironorPurchaseData3".
        string _stage = stage == 1 ? string.Empty : stage + "";
        TextAsset table_text = Resources.Load("Table/PrironorPurchaseData" + _stage) as TextAsset;
        table = new Dictionary<int, PriceData>();
        if (table_text != null)
        {
            AllPriceData data_list = JsonUtility.FromJson<AllPriceData>(table_text.text);//Json转换
            for (int i = 0; i < data_list.PriceData.Length; i++)
            {
                // Add throws on a duplicate Level, so each level must appear only once in the
                // JSON.
                table.Add(data_list.PriceData[i].Level, data_list.PriceData[i]);
            }

        }
        Debug.Log("++++" + table);
    }
    public float UpgradeBox(int level, int stage)
    {
        if (stage == 1)
        {
            if (!PurchasePriceDic.ContainsKey(level))
                return 0;
            return PurchasePriceDic[level].UpgradeBox;
        }
        else return 0;
    }
    public float SpawnTime(int level, int stage)
    {
        if (stage == 1)
        {
            if (!PurchasePriceDic.ContainsKey(level))
                return 0;
            return PurchasePriceDic[level].SpawnTime;
        }
        else return 0;
    }
}
