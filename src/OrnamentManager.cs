using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton that loads the ornament table and the saved owned copies once, on construction.
/// Copies raise an ornament's level: level n takes LevelCountMap[n - 1] more copies.
/// </summary>
public class OrnamentManager : Singleton<OrnamentManager>
{
    [Serializable]
    public class OwnedState
    {
        public List<OwnedOrnament> all;
    }

    /// <summary>
    /// Copies needed for each ornament level, e.g. levels 1 to 3 take 1 + 2 + 3 = 6 copies.
    /// </summary>
    public static int[] LevelCountMap = new int[] { 1, 2, 3, 4, 5 };

    private OrnamentData[] _all = new OrnamentData[0];

    private List<int> _ornamentIds = new List<int>();
    public List<int> ornamentIds
    {
        get
        {
            return _ornamentIds;
        }
    }

    private OwnedState _owned;

    public OrnamentManager()
    {
        _Init();
    }

    private void _Init()
    {
        // Load all ornaments
        var textAsset = Resources.Load("Table/OrnamentData") as TextAsset;
        if (textAsset != null)
        {
            _all = JsonUtility.FromJson<AllOrnamentData>(textAsset.text).all;
            for (int i = 0; i < _all.Length; i++)
            {
                _ornamentIds.Add(_all[i].id);
            }
        }

        // load owned copies from local
        var ownedJson = PlayerPrefsManager.OwnedOrnaments;
        if (!string.IsNullOrEmpty(ownedJson))
        {
            _owned = JsonUtility.FromJson<OwnedState>(ownedJson);
        }
        if (_owned == null)
        {
            _owned = new OwnedState
            {
                all = new List<OwnedOrnament>()
            };
        }
    }

    public OrnamentData GetOrnament(int id)
    {
        return Array.Find(_all, (it) => { return it.id == id; });
    }

    /// <summary>
    /// Null while the player owns no copy of it.
    /// </summary>
    public OwnedOrnament GetOwnedOrnament(int id)
    {
        return _owned.all.Find((it) => { return it.id == id; });
    }

    /// <summary>
    /// Highest ornament level: 5 for normal (rare 0), 3 for rare ones.
    /// </summary>
    public int MaxLevelByRare(int rare)
    {
        return rare > 0 ? 3 : 5;
    }

    /// <summary>
    /// True once the ornament's cat level is reached, while its copies are below its cap.
    /// </summary>
    public bool CanUpgrade(int id)
    {
        var data = GetOrnament(id);
        if (data.catId > PlayerPrefsManager.MaxLevel)
        {
            return false;
        }
        int maxCount = 0;
        for (int i = 0; i < MaxLevelByRare(data.rare); i++)
        {
            maxCount += LevelCountMap[i];
        }
        var owned = GetOwnedOrnament(id);
        return owned == null || owned.totalCount < maxCount;
    }

    public bool IsCanUpgradeOrnaments()
    {
        return _ornamentIds.Exists(CanUpgrade);
    }

    /// <summary>
    /// One of the ornaments that can take a copy, or 0 when none can.
    /// </summary>
    public int RandomCanUpgradeOrnament()
    {
        var ids = _ornamentIds.FindAll(CanUpgrade);
        if (ids.Count == 0)
        {
            return 0;
        }
        return ids[UnityEngine.Random.Range(0, ids.Count)];
    }

    public void ReceiveOrnament(int id, int count)
    {
        var owned = GetOwnedOrnament(id);
        if (owned == null)
        {
            owned = new OwnedOrnament
            {
                id = id,
                totalCount = 0
            };
            _owned.all.Add(owned);
        }
        owned.totalCount += count;
        PlayerPrefsManager.OwnedOrnaments = JsonUtility.ToJson(_owned);
    }
}
