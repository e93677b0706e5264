/*
 * Starts the third-party services in Awake. It starts the Prironor SDK with a callback that only
 * logs the outcome, then requests permissions, starts the ad SDK and starts tracking.
 */
using UnityEngine;

public class FBManager : MonoBehaviour
{
    void Awake()
    {
        PrironorSDKController.GetInstance().InitPrironorSDK(delegate(int status, string msg)
        {
            // A status of 0 means success, and any other value is logged as failure.
            if (status == 0)
            {
                Debug.Log("InitPrironorSdk Success");
            }
            else
            {
                Debug.Log("InitPrironorSdk Fail");
            }
        });

        SDKUnityCore.instance.RequestPermissionIfNecessary();
        PrironorAdController.GetInstance().InitPrironorAdSDK();
        TrackUtil.InitDlog();
    }

    void Start()
    {

    }
}
