/*
 * Routes JSON messages to C# delegates by their msgID field. Static callbacks sit under a
 * caller-chosen key and stay until removed. Dynamic callbacks get a generated numeric key, which
 * is returned to the caller to pass along, and they fire at most once. HandleCallbacks parses the
 * incoming JSON and tries the dynamic table before the static one. A dynamic callback with a
 * positive timeout is also queued, and CheckTimeOut, called periodically, answers expired entries
 * with an error payload and then drops them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public static class BFCallbackExtensions
{
    /// <summary>
    /// Extension methods can be invoked on a null receiver, so this fires an optional delegate
    /// without a null check at the call site.
    /// </summary>
    public static void Call(this BFCallback callback, JsonData data)
    {
        if (callback != null)
        {
            callback(data);
        }
    }
}

public class HCallbackHelper {


    static List<TimeoutCallback> _timeoutCallbacks = new List<TimeoutCallback>();

    static Dictionary<string, BFCallback> _staticCallbacks = new Dictionary<string, BFCallback>();
    static Dictionary<string, BFCallback> _dynamicCallbacks = new Dictionary<string, BFCallback>();

    // Incrementing ID for dynamic callbacks
    static int id = 1;


    public struct TimeoutCallback
    {
        public string id;
        public float timeoutTime;
    }


    public static void AddCallback(string msgID, BFCallback callback)
    {
        // Dictionary.Add throws if msgID is already registered as a static callback.
        _staticCallbacks.Add(msgID, callback);
    }


    public static string AddCallback(BFCallback callback, int timeout = 0)
    {
        // Keys come from the post-incremented counter, so the first call returns "1", the next
        // "2", and so on.
        string callbackKey = Convert.ToString(id++);

        _dynamicCallbacks.Add(callbackKey, callback);

        // The timeout is in seconds of Time.time, which is scaled game time. A value of 0 or less
        // sets no expiry.
        if (timeout > 0)
        {
            _timeoutCallbacks.Add(new TimeoutCallback { id = callbackKey, timeoutTime = Time.time + timeout });
        }

        return callbackKey;
    }

    public static BFCallback GetCallback(string msgID)
    {
        if (!string.IsNullOrEmpty(msgID) && _dynamicCallbacks.ContainsKey(msgID))
            return _dynamicCallbacks[msgID];

        return null;
    }

    public static void RemoveCallback(string msgID)
    {
        if (!string.IsNullOrEmpty(msgID))
        {
            // Dynamic entries are checked first, so when a key exists in both tables only the
            // dynamic one is removed.
            if (_dynamicCallbacks.ContainsKey(msgID))
                _dynamicCallbacks.Remove(msgID);
            else if (_staticCallbacks.ContainsKey(msgID))
                _staticCallbacks.Remove(msgID);
        }
    }

    public static void HandleCallbacks(string dataJson)
    {
        // Parsing sits outside the try, so malformed JSON throws to the caller instead of being
        // logged.
        JsonData jsonData = JsonMapper.ToObject(dataJson);

        try {
            var msgID = jsonData["msgID"].ToString();
            if (_dynamicCallbacks.ContainsKey(msgID))
            {
                var callback = _dynamicCallbacks[msgID];
                if (callback != null) callback(jsonData);
                // Removal comes after the call, so a callback that throws stays registered. A
                // matching timeout entry is not removed here; CheckTimeOut later finds no dynamic
                // entry and drops it.
                _dynamicCallbacks.Remove(msgID);
            }
            else if (_staticCallbacks.ContainsKey(msgID))
            {
                var callback = _staticCallbacks[msgID];
                if (callback != null) callback(jsonData);
            }else{
                Debug.LogError("No callbackKey: {" + msgID + "} found in callbackDictionary");
            }
        }
        catch (Exception e) {
            Debug.LogError("Exception while attempting ZDK callback: " + e.StackTrace);
        }
    }


    public static void CheckTimeOut()
    {
        if (_timeoutCallbacks.Count <= 0)
            return;

        var curTime = Time.time;
        // Walking backwards keeps RemoveAt from shifting entries that have not been visited yet.
        for (var i = _timeoutCallbacks.Count - 1; i >= 0; --i)
        {
            var timeoutCallback = _timeoutCallbacks[i];
            if (curTime > timeoutCallback.timeoutTime)
            {
                if (_dynamicCallbacks.ContainsKey(timeoutCallback.id))
                {
                    var callback = _dynamicCallbacks[timeoutCallback.id];
                    if (callback != null)
                    {
                        var jsonData = new JsonData();
                        jsonData["STATUS"] = "Error";
                        jsonData["REASON"] = "Timeout";
                        callback.Call(jsonData);
                    }
                    _dynamicCallbacks.Remove(timeoutCallback.id);
                }
                _timeoutCallbacks.RemoveAt(i);
            }
        }
    }

}
