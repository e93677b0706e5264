// Stands in for the phone's com.velnovan.bridge.IDSAdManager (rewarded video ads): LoadAd readies a block, ShowVideoAd plays it and answers HUnityCallbacks on a later frame.
using System.Collections.Generic;
using com.unity3d.player;
using UnityEngine;

namespace com.velnovan.bridge
{
    public class IDSAdManager
    {
        static readonly IDSAdManager instance = new IDSAdManager();
        static readonly HashSet<string> ready = new HashSet<string>();

        static IDSAdManager()
        {
            Engine.OnReset += ready.Clear;
        }

        public static IDSAdManager GetInstance()
        {
            return instance;
        }

        public void LoadAd(string blockId)
        {
            ready.Add(blockId);
        }

        public bool IsReady(string blockId)
        {
            return ready.Contains(blockId);
        }

        public void RequestPermissionIfNecessary()
        {
            Debug.Log("IDSAdManager: ad permissions requested");
        }

        // A shown ad is used up until the block is loaded again.
        public void ShowVideoAd(string callbackId, string blockId)
        {
            string status = ready.Remove(blockId) ? "OK" : "Error";
            Debug.Log("IDSAdManager: video ad " + blockId + (status == "OK" ? " played to the end" : " not loaded"));
            UnityPlayer.UnitySendMessage("HUnityCallbacks", "HandleCallbacks", "{\"msgID\":\"" + callbackId + "\",\"STATUS\":\"" + status + "\"}");
        }
    }
}
