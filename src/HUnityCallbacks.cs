/*
 * A persistent component that keeps the first instance alive across scene loads, passes JSON
 * strings to HCallbackHelper, and polls CheckTimeOut from Update.
 */
using UnityEngine;
using LitJson;

public class HUnityCallbacks : MonoBehaviour
{
    private static HUnityCallbacks _instance;

    public const float CHECK_INTERVAL = 0.5f;

    float _time = 0;

    void Awake()
    {
        if(_instance ==null){
            _instance = this;
            DontDestroyOnLoad(_instance);
        }else{
            Destroy(this);
        }
    }

//--------------------------------------------------------
//              Prironor_Game_SDK
//--------------------------------------------------------
    private void HandleCallbacks(string dataJson)
    {
        HCallbackHelper.HandleCallbacks(dataJson);
    }

    void Update()
    {
        _time += Time.deltaTime;
        if (_time > CHECK_INTERVAL)
        {
            // Subtracting the interval instead of zeroing keeps the overshoot, so a total of 0.6
            // seconds leaves 0.1 toward the next check.
            _time -= CHECK_INTERVAL;
            HCallbackHelper.CheckTimeOut();
        }
    }
}
