/// <summary>
/// Answer of a publisher SDK request: status 0 ok, 1 fail, 2 cancel.
/// </summary>
public delegate void RequestDelegate(int status, string msg);
