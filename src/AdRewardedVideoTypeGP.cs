/// <summary>
/// Rewarded video slots (indexes of PrironorAdController.VideoAdBlockIds).
/// </summary>
public enum AdRewardedVideoTypeGP
{
    BackAdd = 0,
    Money = 1
}
