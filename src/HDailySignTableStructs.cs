using System;

[Serializable]
public class HDailySignData
{
    /// <summary>
    /// Day number, matched against state day + 1.
    /// </summary>
    public int day;
    /// <summary>
    /// Reward kind: 1, 2 or 3; other values give nothing and block the claim.
    /// </summary>
    public int reward;
}

[Serializable]
public class HAllDailySignData
{
    public HDailySignData[] all;
}
