/*
 * Puts reward video, interstitial and native ads behind one component attached to the
 * PrironorSDKController object. Callers address video ads by an index into VideoAdBlockIds. Every
 * id is preloaded at init, readiness is checked against the cache, and each show loads the same
 * block again once its result callback fires. Interstitial and native calls pass a block id on to
 * AggregationAdManager. Native ad info arrives as JSON and is parsed into NativeAd, and native
 * images are read from a local file path into a RawImage.
 */
using UnityEngine;
using System;
using System.IO;
using AggregationAdsSDK;
using LitJson;
using UnityEngine.UI;

/// <summary>
/// Field names must match the keys in the native ad JSON, because JsonUtility maps fields by name.
/// </summary>
public class NativeAd
{
    public string blockId;
    public string title;
    public string description;
    public string iconUrl;
    public string imageUrl;
    public string clickUrl;
}

/// <summary>
/// Reward video, interstitial and native ad entry point; lives on the PrironorSDKController object.
/// </summary>
public class PrironorAdController : MonoBehaviour
{

    public static string VideoAdAppkey = "YOUR_VIDEO_AD_APPKEY";
    /// <summary>
    /// Callers pass an index into this array, so reordering it changes which block each index
    /// shows.
    /// </summary>
    public static string[] VideoAdBlockIds = new string[]
    {
        "YOUR_VIDEO_AD_BLOCK_ID","YOUR_VIDEO_AD_BLOCK_ID","YOUR_VIDEO_AD_BLOCK_ID","YOUR_VIDEO_AD_BLOCK_ID","YOUR_VIDEO_AD_BLOCK_ID","YOUR_VIDEO_AD_BLOCK_ID","YOUR_VIDEO_AD_BLOCK_ID","YOUR_VIDEO_AD_BLOCK_ID","YOUR_VIDEO_AD_BLOCK_ID","YOUR_VIDEO_AD_BLOCK_ID","YOUR_VIDEO_AD_BLOCK_ID","YOUR_VIDEO_AD_BLOCK_ID","YOUR_VIDEO_AD_BLOCK_ID",
    };

    public static string InterstitialAdAppkey = string.Empty;
    /// <summary>
    /// ShowInterstitialAd(int) indexes this array with no bounds check, so while it is empty any
    /// index is out of range.
    /// </summary>
    public static string[] InterstitialBlockIds = new string[]
    {
    };

    private static PrironorAdController _instance;

    /// <summary>
    /// On the first call, this adds the component to the PrironorSDKController object, creating
    /// that object if needed; later calls return the cached component.
    /// </summary>
    public static PrironorAdController GetInstance()
    {
        if (_instance == null)
        {
            _instance = PrironorSDKController.GetInstance().gameObject.AddComponent<PrironorAdController>();
        }
        return _instance;
    }


    /// <summary>
    /// 初始化视频广告，预加载视频广告
    /// </summary>
    public void InitPrironorAdSDK()
    {
        // Preloading every entry is what lets IsVideoAdReady report true later; a block id listed
        // twice is loaded once per entry.
        for(int i = 0;i<VideoAdBlockIds.Length;i++)
        {
            SDKUnityCore.instance.LoadAd(VideoAdBlockIds[i]);
        }
    }

    /// <summary>
    /// 视频广告是否已经准备好
    /// </summary>
    /// <param name="idIndex"></param>
    /// <returns></returns>
    public bool IsVideoAdReady(int idIndex)
    {
        // Only the upper bound is checked. With N ids, index N logs and returns false, while a
        // negative index reaches the array access.
        if (VideoAdBlockIds.Length > idIndex)
        {
            return SDKUnityCore.instance.HasCachedVideo(VideoAdBlockIds[idIndex]);
        }
        Debug.Log("VideoAdBlockId is out of list:" + idIndex);
        return false;
    }

    /// <summary>
    /// 显示视频广告
    /// </summary>
    /// <param name="idIndex"></param>
    /// <param name="del"></param>
    public void ShowVideoAd(int idIndex, AdRequestDelegate del)
    {
        TrackUtil.CustomEvent("watch_reward", AD_BLOCKID_INDEX.ConvertToDlogParam(idIndex).ToString(), "", "");
        // Taken before showing so the failure branch can report elapsed real time; a start of 10.0
        // and a result at 12.5 send "2.5".
        float before = Time.realtimeSinceStartup;
        string blockId = VideoAdBlockIds[idIndex];

        // The lambda runs later, when the SDK reports a result, and captures blockId, idIndex and
        // before from this call.
        SDKUnityCore.instance.ShowVideoAd(blockId, (JsonData data) =>
        {
            if (del != null)
            {
                // Both branches run only when del is non-null, so without a delegate no failure
                // events are sent, but the block is still loaded again below.
                if (data["STATUS"].ToString() == "OK")
                {
                    del(AdCallBackStatus.onAdClosed, blockId, string.Empty);
                }
                else
                {
                    // Failure passes the literal status 1, where success passes
                    // AdCallBackStatus.onAdClosed.
                    del(1, blockId, string.Empty);
                    TrackUtil.CustomEvent("watch_fail", AD_BLOCKID_INDEX.ConvertToDlogParam(idIndex).ToString(), "", "");
                    TrackUtil.CustomEvent("close_reward", (Time.realtimeSinceStartup - before).ToString(), AD_BLOCKID_INDEX.ConvertToDlogParam(idIndex).ToString(), "");
                }
            }
            //重新加载视频广告
            SDKUnityCore.instance.LoadAd(blockId);
        });
    }

    /// <summary>
    /// 预加载插屏广告
    /// </summary>
    /// <param name="blockId"></param>
    public void PreloadInterstitialAd(string blockId)
    {
        AggregationInterstitialAd.Preload(blockId);
    }
    

    /// <summary>
    /// 聚合 - 插屏广告
    /// </summary>
    /// <param name="blockId"></param>
    private void ShowInterstitialAd(string blockId)
    {
        // The aggregation manager is told first, then the cached interstitial for the same block
        // id is shown.
        AggregationAdManager.ShowInterstitialAd(blockId);
        AggregationInterstitialAd.ShowCache(blockId);
    }

    /// <summary>
    /// 显示插屏广告
    /// </summary>
    /// <param name="idIndex"></param>
    public void ShowInterstitialAd(int idIndex)
    {
        ShowInterstitialAd(InterstitialBlockIds[idIndex]);
    }

    /// <summary>
    /// 原生广告是否已经准备好
    /// </summary>
    /// <param name="blockId"></param>
    /// <param name="callback"></param>
    public bool IsNativeAdAvailable(string blockId ,Action<NativeAd> callback)
    {
        // When a callback is given, it always receives the parsed object, even a null one, before
        // availability is returned.
        NativeAd ad = JsonUtility.FromJson<NativeAd>(GetNativeAdInfo(blockId));
        if(callback !=null){
            callback(ad);
        }
        return ad != null;
    }

    /// <summary>
    /// 获取原生广告信息
    /// </summary>
    /// <param name="blockId"></param>
    /// <returns></returns>
    public string GetNativeAdInfo(string blockId)
    {
        return AggregationAdManager.GetNativeAdInfo(blockId);
    }
    /// <summary>
    /// 加载原生广告图片
    /// </summary>
    /// <param name="image"></param>
    /// <param name="url"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public void LoadNativeAdTexture(RawImage image,string url,int width,int height)
    {
        if (!string.IsNullOrEmpty(url))
        {
            image.gameObject.SetActive(true);
            // url is opened as a local file path, not fetched over the network, and the whole file
            // is read into a byte array.
            FileStream fileStream = new FileStream(url, FileMode.Open, FileAccess.Read);
            fileStream.Seek(0, SeekOrigin.Begin);
            byte[] iconData = new byte[fileStream.Length];
            fileStream.Read(iconData, 0, (int)fileStream.Length);//读取数据进字节数组
            fileStream.Close();
            fileStream.Dispose();
            fileStream = null;
            // The width and height are only initial sizes, because LoadImage resizes the texture
            // to the decoded image.
            Texture2D iconTexture = new Texture2D(width,height);
            iconTexture.LoadImage(iconData);
            image.texture = iconTexture;
        }
        else
        {
            // With no url, the image is hidden instead of keeping whatever texture it showed
            // before.
            image.gameObject.SetActive(false);
            Debug.Log("Native Image Url is Null");
        }
    }

    /// <summary>
    /// 通知广告已显示
    /// </summary>
    /// <param name="blockId"></param>
    public void ShowNativeAd(string blockId)
    {
        AggregationAdManager.ShowNativeAd(blockId);
    }

    /// <summary>
    /// 通知广告已点击
    /// </summary>
    /// <param name="blockId"></param>
    public void ClickNativeAd(string blockId)
    {
        AggregationAdManager.ClickNativeAd(blockId);
    }

    /// <summary>
    /// 通知广告已关闭
    /// </summary>
    /// <param name="blockId"></param>
    public void CloseNativeAd(string blockId)
    {
        AggregationAdManager.CloseNativeAd(blockId);
    }
    private static AdRequestDelegate adRequestDelegate = null;
}
