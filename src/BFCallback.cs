using LitJson;

/// <summary>
/// Answer of the native side, matched to its request by msgID (HCallbackHelper).
/// </summary>
public delegate void BFCallback(JsonData data);
