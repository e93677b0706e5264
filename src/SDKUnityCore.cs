/*
 * Wraps Android Java bridge objects behind a lazily created singleton. The constructor gets the
 * current Activity from UnityPlayer and gets each bridge object by calling its class's static
 * GetInstance. Any failure there is swallowed and leaves that field null. The video methods check
 * for null and return a default, while ShowExit and the phone-info methods call through directly
 * and throw NullReferenceException when their object is null.
 */
using LitJson;
using UnityEngine;

public class SDKUnityCore
{
    AndroidJavaObject _context = null;
    AndroidJavaObject _phoneManager = null;
    AndroidJavaObject _videoManager = null;

    static SDKUnityCore _instance = null;
    public static SDKUnityCore instance
    {
        get
        {
            if(_instance ==null)
                _instance = new SDKUnityCore();
            return _instance;
        }
    }

    public SDKUnityCore()
    {
        // The instance getter assigns _instance only after this constructor returns, so the first
        // construction passes. Any later direct new logs an error and leaves every field null.
        if (_instance != null)
        {
            Debug.LogError("Please Call instance to get SDKUnityCore");
            return;
        }


        try {
             // The using block disposes only the AndroidJavaClass; the Activity object it returns
             // is kept.
             using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) 
             _context = jc.GetStatic<AndroidJavaObject> ("currentActivity");
        } catch {
        }


        _phoneManager = _GetAndroidJavaObject("com.velnovan.bridge.PhoneManager");
        _videoManager = _GetAndroidJavaObject("com.velnovan.bridge.IDSAdManager");
    }

    /// <summary>
    /// Returns null on any failure, such as a missing class or a missing static GetInstance.
    /// </summary>
    AndroidJavaObject _GetAndroidJavaObject(string className){
        try {
            using (AndroidJavaClass jc = new AndroidJavaClass (className)) 
             return jc.CallStatic<AndroidJavaObject> ("GetInstance");
        } catch {
             return null;
        }
    }

    //--------------------------------------------------------
    //              D_Log_SDK
    //--------------------------------------------------------
    public string GetDeviceID(){
        return _phoneManager.Call<string>("GetDeviceID");
    }

    //--------------------------------------------------------
    //              退出
    //--------------------------------------------------------
    public void ShowExit()
    {
        _context.Call("ShowExit");
    }

    //--------------------------------------------------------
    //              视频插件
    //--------------------------------------------------------
    public void LoadAd(string vId)
    {
        if (_videoManager == null)
            return;

        Debug.Log("---HasVideo  :" + vId);
        _videoManager.Call("LoadAd", vId);
    }

    public bool HasCachedVideo(string vId)
    {
        if (_videoManager == null)
            return false;

        Debug.Log("---HasVideo  :" + vId);
        return _videoManager.Call<bool>("IsReady", vId);
    }

    public void ShowVideoAd(string vId, BFCallback callback)
    {
        if (_videoManager == null)
            return;

        Debug.Log("---ShowInsertId  :" + vId);
        // The callback is registered with no timeout, and the generated key goes to Java as the
        // msgID that HCallbackHelper.HandleCallbacks later looks up. When _videoManager is null
        // the callback is never registered or invoked.
        _videoManager.Call("ShowVideoAd", HCallbackHelper.AddCallback(callback, 0), vId);
    }

    public void RequestPermissionIfNecessary()
    {
        if (_videoManager == null)
            return;

        // The flag is written only after the Java call returns, so an exception there leaves it at
        // 0 and the request is tried again on the next call.
        if (PlayerPrefs.GetInt("isADPermissionRequested", 0) == 0)
        {
            _videoManager.Call("RequestPermissionIfNecessary");
            PlayerPrefs.SetInt("isADPermissionRequested", 1);
            PlayerPrefs.Save();
        }
    }


    //--------------------------------------------------------
    //              综合插件
    //--------------------------------------------------------
    public string NetType()
    {
        return _phoneManager.Call<string>("getCurrentNetType");
    }

    public string PhoneIp()
    {
        return _phoneManager.Call<string>("getPhoneIp");
    }

    public string IMEI()
    {
        return _phoneManager.Call<string>("getIMEI");
    }

    public string SystemModel()
    {
        return _phoneManager.Call<string>("getSystemModel");
    }

    public string SystemVersion()
    {
        return _phoneManager.Call<string>("getSystemVersion");
    }

    public string VersionCode()
    {
        // The Java method returns an int, which is converted to a string here.
        return _phoneManager.Call<int>("getVersionCode").ToString();
    }

    public string VersionName()
    {
        return _phoneManager.Call<string>("getVersionName");
    }

    //--------------------------------------------------------
    //             Bugly::Init
    //--------------------------------------------------------
    public void InitBugly()
    {
    }
}
