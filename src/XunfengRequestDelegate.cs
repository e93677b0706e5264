/// <summary>
/// Answer of the remote switch request: its event_ext text, empty when there is none.
/// </summary>
public delegate void XunfengRequestDelegate(string data);
