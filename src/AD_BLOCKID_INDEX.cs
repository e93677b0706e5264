/// <summary>
/// Tracking numbers of the rewarded video slots.
/// </summary>
public class AD_BLOCKID_INDEX
{
    /// <summary>
    /// The tracking events number the slots from 1, e.g. slot 0 is 1.
    /// </summary>
    public static int ConvertToDlogParam(int index)
    {
        return index + 1;
    }
}
