// Stands in for the aggregation ad SDK's interstitial ads: none is ever loaded, so there is nothing to show.
using UnityEngine;

namespace AggregationAdsSDK
{
    public static class AggregationInterstitialAd
    {
        public static void Preload(string blockId)
        {
        }

        public static void ShowCache(string blockId)
        {
            Debug.Log("AggregationAd: no interstitial ad cached for " + blockId);
        }
    }
}
