/*
 * Declares the native iOS entry points, bound through DllImport("__Internal"), which resolves
 * functions linked into the iOS player binary. Most of them return nothing; only GetUUID and
 * GetChannelID return a string directly.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class PrironorSDKForIOS
{
    /// <summary>
    /// These bindings resolve only in an iOS build; calling one on another platform fails at call
    /// time because the entry point cannot be found.
    /// </summary>
    [DllImport("__Internal")]
    public static extern void InitSDK(string key);

    [DllImport("__Internal")]
    public static extern void PurchaseProduct(string key, string productId);

    [DllImport("__Internal")]
    public static extern void ShareWechat(string shareStr);

    [DllImport("__Internal")]
    public static extern void ShareSina(string shareStr);

    [DllImport("__Internal")]
    public static extern void ShareFacebook(string shareStr);

    [DllImport("__Internal")]
    public static extern void CheckRestore();

    [DllImport("__Internal")]
    public static extern void GetProductInfo(string productId);

    [DllImport("__Internal")]
    public static extern void GetActivityInfos();

    [DllImport("__Internal")]
    public static extern void ShowLeaderboard();

    [DllImport("__Internal")]
    public static extern void InitGamaCenter();

    [DllImport("__Internal")]
    public static extern string GetUUID();

    [DllImport("__Internal")]
    public static extern void ShowRateView(string languageCode);

    [DllImport("__Internal")]
    public static extern void ShowNativeRateView();

    [DllImport("__Internal")]
    public static extern void ShowAlert(string info);

    [DllImport("__Internal")]
    public static extern void ShowBBS();

    [DllImport("__Internal")]
    public static extern string GetChannelID();

}
