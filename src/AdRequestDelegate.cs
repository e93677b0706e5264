/// <summary>
/// Answer to a rewarded video: status 0 when the video was watched to the end, else 1.
/// </summary>
public delegate void AdRequestDelegate(int status, string blockId, string msg);
