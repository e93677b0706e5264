/// <summary>
/// Rewarded video slots (indexes of PrironorAdController.VideoAdBlockIds).
/// </summary>
public enum AdType
{
    LuckyDraw = 7,
    DailyTask = 11
}
