using System;

/// <summary>
/// The whole of Table/CatData, one row per cat level.
/// </summary>
[Serializable]
public class AllCatData
{
    public CatData[] CatData;
}
