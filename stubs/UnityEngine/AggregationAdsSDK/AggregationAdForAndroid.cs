// Stands in for the aggregation ad SDK's Android side: no video, interstitial or native ad exists here.
using UnityEngine;

namespace AggregationAdsSDK
{
    public class AggregationAdForAndroid
    {
        public static AggregationAdForAndroid Instance { get; } = new AggregationAdForAndroid();

        public void Init()
        {
        }

        public bool IsVideoReady(string blockId)
        {
            return false;
        }

        public void ShowVideoAd(string blockId)
        {
            Debug.Log("AggregationAd: no video ad for " + blockId);
        }

        public void ShowInterstitialAd(string blockId)
        {
            Debug.Log("AggregationAd: no interstitial ad for " + blockId);
        }

        // No native ad: an empty description, which JsonUtility reads as no ad.
        public string GetNativeAdInfo(string blockId)
        {
            return string.Empty;
        }

        public void ShowNativeAd(string blockId)
        {
        }

        public void ClickNativeAd(string blockId)
        {
        }

        public void CloseNativeAd(string blockId)
        {
        }
    }
}
