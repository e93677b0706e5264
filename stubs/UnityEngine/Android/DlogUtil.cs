// Stands in for the phone's com.velnovan.bridge.DlogUtil (tracking): prints each event it is sent.
using UnityEngine;

namespace com.velnovan.bridge
{
    public class DlogUtil
    {
        public static void Init(string deviceUniqueIdentifier, string deviceId)
        {
            Debug.Log("Dlog Init: " + deviceUniqueIdentifier + ", " + deviceId);
        }

        public static void Logout()
        {
            Debug.Log("Dlog Logout");
        }

        public static void EventFlow(string id, string param, string value, string ext)
        {
            Debug.Log("Dlog EventFlow: " + id + ", " + param + ", " + value + ", " + ext);
        }
    }
}
