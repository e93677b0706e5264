using System;

/// <summary>
/// Claim state of one achievement's four tiers, saved in PlayerPrefsManager.AchievementGetState:
/// 0 not reached, 1 reached and claimable, 2 claimed.
/// </summary>
[Serializable]
public class AchievementGetState
{
    public int Get1;
    public int Get2;
    public int Get3;
    public int Get4;
}
