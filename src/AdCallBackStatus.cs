/// <summary>
/// Status codes passed to AdRequestDelegate.
/// </summary>
public class AdCallBackStatus
{
    /// <summary>
    /// The video was watched and closed: the reward is due.
    /// </summary>
    public const int onAdClosed = 0;
}
