/*
 * Feature switches that ignore their keys: GetOrDefault returns the given default, and sharing
 * always reports enabled.
 */
using UnityEngine;

public class HSwitchManager : Singleton<HSwitchManager>
{
    public bool GetOrDefault(string key, bool defaultValue)
    {
        return defaultValue;
    }

    public bool isShareEnable
    {
        get
        {
            return true;
        }
    }
}
