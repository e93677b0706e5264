using System;

/// <summary>
/// One row of Table/OrnamentData.
/// </summary>
[Serializable]
public class OrnamentData
{
    public int id;
    public string name;
    public string desc;
    /// <summary>
    /// Sprite name for AllCatSprite's ornament icons and photos.
    /// </summary>
    public string icon;
    public int rare;
    /// <summary>
    /// Cat level that must be reached before the ornament can take copies.
    /// </summary>
    public int catId;
}

[Serializable]
public class AllOrnamentData
{
    public OrnamentData[] all;
}
