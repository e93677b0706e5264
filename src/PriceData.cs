using System;

/// <summary>
/// One row of Table/PrironorPurchaseData: the coin price of raising the box level to Level.
/// </summary>
[Serializable]
public class PriceData
{
    public int Level;
    public float UpgradeBox;
    public float SpawnTime;
}
