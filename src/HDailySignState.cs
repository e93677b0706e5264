using System;

[Serializable]
public class HDailySignState
{
    /// <summary>
    /// Last claimed day, 0 before the first claim.
    /// </summary>
    public int day;
    /// <summary>
    /// Claim time as an int from DateTimeUtil; 0 never signed, 1 tutorial done.
    /// </summary>
    public int time;
}
