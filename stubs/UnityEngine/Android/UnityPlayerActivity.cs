// Stands in for the phone's game activity (the publisher SDK's side): SDK start, splash, exit dialog, channel and a store that has sold nothing.
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayerActivity
    {
        // Only a test may change these: whether CheckRestore finds purchases, and which product ids (";"-separated) it restores.
        public static bool RestoreAnswersSuccess;
        public static string RestoredProductIds = "";

        static UnityPlayerActivity()
        {
            Engine.OnReset += () =>
            {
                RestoreAnswersSuccess = false;
                RestoredProductIds = "";
            };
        }

        public void InitSDK(string key)
        {
            UnityPlayer.UnitySendMessage("PrironorSDKController", "onSDKInitSuccess", "{\"Status\":0,\"Key\":\"" + key + "\"}");
        }

        public void HideSplash()
        {
            Debug.Log("Activity: splash screen hidden");
        }

        public void ShowExit()
        {
            Debug.Log("Activity: exit dialog shown");
        }

        public string GetChannelID()
        {
            return "android";
        }

        public void CheckRestore()
        {
            if (RestoreAnswersSuccess)
            {
                UnityPlayer.UnitySendMessage("PrironorSDKController", "onRestoreSuccess", RestoredProductIds);
            }
            else
            {
                UnityPlayer.UnitySendMessage("PrironorSDKController", "onRestoreFail", "nothing to restore");
            }
        }
    }
}
