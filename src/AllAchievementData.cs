/*
 * Holds every AchievementData row of Table/AchievementData as one serializable array.
 */
using System;

[Serializable]
public class AllAchievementData
{
    public AchievementData[] AchievementData;
}
