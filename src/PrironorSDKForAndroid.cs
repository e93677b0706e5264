/*
 * Passes SDK calls to the Android activity taken from UnityPlayer.currentActivity, calling Java
 * methods on it by name. The activity is fetched on the first GetInstance call and kept in a
 * static field that every later call shares.
 */
using UnityEngine;

public class PrironorSDKForAndroid : MonoBehaviour {
    private static AndroidJavaObject currentActivity;
    private static PrironorSDKForAndroid _instance = null;

    public static PrironorSDKForAndroid GetInstance()
    {
        if (_instance == null)
        {
            // Created with new instead of AddComponent, so this is a plain object attached to no
            // GameObject that receives no Unity messages.
            _instance = new PrironorSDKForAndroid();
            if (currentActivity != null)
            {
                Debug.Log("Java Current Activity is exist");
            }
            else
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }

        return _instance;
    }

    public void InitSDK(string key)
    {
        currentActivity.Call("InitSDK", key);
    }

    public void HideSplash()
    {
        currentActivity.Call("HideSplash");
    }

    public void PurchaseProduct(string key, string productId)
    {
    }

    public void ShowExit()
    {
        currentActivity.Call("ShowExit");
    }

    public void ShowBBS()
    {
    }

    public void CheckRestore()
    {
        currentActivity.Call("CheckRestore");
    }

    public string GetChannelID()
    {
        return currentActivity.Call<string>("GetChannelID");
    }
}
