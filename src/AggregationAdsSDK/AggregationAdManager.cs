using UnityEngine;

namespace AggregationAdsSDK
{
/// <summary>
/// Static facade over AggregationAdForAndroid; the only instance exists so native code has a named
/// GameObject to send messages to.
/// </summary>
public class AggregationAdManager : MonoBehaviour
{
	public delegate void VideoAdListener(string msg,string blockId);
	private static AggregationAdManager _instance;
	private static VideoAdListener videoAdListener = null;

	/// <summary>
	/// Init聚合广告SDK。
	/// </summary>
	public static void InitSDK()
	{
		AggregationAdForAndroid.Instance.Init();
	}

	/// <summary>
	/// 初始化运行时的回调对象
	/// </summary>
	public static void InitReceiver()
	{
		// Creates the receiver once; the object is named "AggregationAdManager" and survives scene
		// loads so native callbacks always find it.
		if (_instance == null) 
		{
			GameObject go = new GameObject("AggregationAdManager");
			GameObject.DontDestroyOnLoad(go);
			_instance = go.AddComponent<AggregationAdManager> ();
		}
	}

	/// <summary>
	/// 添加视频广告播放回调监听
	/// </summary>
	/// <param name="listener">Listener.</param>
	public static void SetVideoAdListener(VideoAdListener listener)
	{
		// The receiver is created before the listener is stored, so a listener can't be set
		// without a target for the callbacks.
		InitReceiver();
		// Only one listener is kept; a later call replaces the earlier one for every block id.
		videoAdListener = listener;
	}

	/// <summary>
	/// 检查视频广告是否加载完成
	/// </summary>
	/// <returns><c>true</c>, if video ad ready was ised, <c>false</c> otherwise.</returns>
	/// <param name="blockId">Block identifier.</param>
	public static bool IsVideoAdReady(string blockId)
	{
		return AggregationAdForAndroid.Instance.IsVideoReady(blockId);
	}
	
	/// <summary>
	/// 显示视频广告
	/// </summary>
	/// <param name="blockId">Block identifier.</param>
	public static void ShowVideoAd(string blockId)
	{
		AggregationAdForAndroid.Instance.ShowVideoAd(blockId);
	}

	/// <summary>
	/// 显示插屏广告
	/// </summary>
	/// <param name="blockId">Block identifier.</param>
	public static void ShowInterstitialAd(string blockId)
	{
		AggregationAdForAndroid.Instance.ShowInterstitialAd(blockId);
	}

	//Native
	/// <summary>
	/// 获取原生广告信息
	/// </summary>
	/// <returns>The native ad info.</returns>
	/// <param name="blockId">Block identifier.</param>
	public static string GetNativeAdInfo(string blockId)
	{
		return AggregationAdForAndroid.Instance.GetNativeAdInfo(blockId);
	}

	public static void ShowNativeAd(string blockId)
	{
		AggregationAdForAndroid.Instance.ShowNativeAd(blockId);
	}

	public static void ClickNativeAd(string blockId)
	{
		AggregationAdForAndroid.Instance.ClickNativeAd(blockId);
	}

	public static void CloseNativeAd(string blockId)
	{
		AggregationAdForAndroid.Instance.CloseNativeAd(blockId);
	}

	/// <summary>
	/// Called by native code with "msg,blockId"; a message without a comma makes strArr[1] throw.
	/// </summary>
	public void OnSetVideoAdCallback(string msg)
	{
		string[] strArr = msg.Split (',');
		SetVideoAdCallbackForBlockId(strArr[0],strArr[1]);
	}

	private void SetVideoAdCallbackForBlockId(string msg,string blockId)
	{
		// With no listener set, callbacks are dropped silently.
		if (videoAdListener != null) 
		{
			videoAdListener (msg,blockId);
		}
	}
}
}
