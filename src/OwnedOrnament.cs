using System;

/// <summary>
/// Copies of one ornament the player owns, saved by OrnamentManager.
/// </summary>
[Serializable]
public class OwnedOrnament
{
    public int id;
    public int totalCount;
}
