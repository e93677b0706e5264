using System;

/// <summary>
/// Times stored as int seconds since 1970-01-01 on the local clock, so 0 and 1 read as long ago.
/// </summary>
public class DateTimeUtil
{
    private static readonly DateTime Origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local);

    public static int FromDateTime(DateTime time)
    {
        return (int)(time - Origin).TotalSeconds;
    }

    public static DateTime ToDateTime(int seconds)
    {
        return Origin.AddSeconds(seconds);
    }
}
