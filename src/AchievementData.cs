using System;

/// <summary>
/// One row of Table/AchievementData: names and info are localization ids, Times1..4 the targets
/// of the four tiers and Award1..4 their ornament ids.
/// </summary>
[Serializable]
public class AchievementData
{
    public int ID;
    public int Name1;
    public int Name2;
    public int Name3;
    public int Name4;
    public int Info;
    public int Times1;
    public int Times2;
    public int Times3;
    public int Times4;
    public int Award1;
    public int Award2;
    public int Award3;
    public int Award4;
}
