// Stands in for the UnbiasedTime plugin: the device clock, moved on by the host's `away` (Engine.ClockOffset).
using System;
using UnityEngine;

public class UnbiasedTime
{
    public static UnbiasedTime Instance { get; } = new UnbiasedTime();

    public DateTime Now()
    {
        return DateTime.Now + Engine.ClockOffset;
    }
}
