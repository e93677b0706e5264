/*
 * Connects game code to the native platform SDK and to a remote switch service. Each request that
 * expects a native reply registers its delegate under a new GUID key, and that key is sent to the
 * native side. The native reply returns to one of the on* handlers as a NativeMessage JSON
 * carrying the key, and NotifyToDelegate then invokes and removes the delegate. Switch requests
 * follow the same pattern but key the delegate by URL and fetch the data in a coroutine. Product
 * prices arrive as a JSON list and are cached for GetProductPrice.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using LitJson;
public class PrironorSDKController : MonoBehaviour
{

    Dictionary<string, string> productPriceDic;

    public Action<string[]> OnGetRestoreProductIdSuccess;
    public static SwitchData switchData;

    private static PrironorSDKController _instance = null;

    /// <summary>
    /// Pending native requests, keyed by the GUID sent to the native side; an entry is removed when
    /// its reply is delivered.
    /// </summary>
    private Dictionary<string, RequestDelegate> delegateDic = new Dictionary<string, RequestDelegate>();

    /// <summary>
    /// Pending switch requests, keyed by the full request URL, so only one callback per game id can
    /// wait at a time.
    /// </summary>
    private Dictionary<string, XunfengRequestDelegate> xunfengDelegateDic = new Dictionary<string, XunfengRequestDelegate>();

    private string _switchUrl = "https://switch.example/querySwitch?gameId=";
    public SwitchData currentSwitchData = new SwitchData();
    /// <summary>
    /// Creates a GameObject that survives scene loads on first use and parents it under an object
    /// named DontDestory if one exists; later calls return the cached component.
    /// </summary>
    public static PrironorSDKController GetInstance()
    {
        if (_instance == null)
        {
            var obj = new GameObject("PrironorSDKController");
            DontDestroyOnLoad(obj);
            GameObject gameObject = GameObject.Find("DontDestory");
            if (gameObject != null)
            {
                obj.transform.parent = gameObject.transform;
            }
            _instance = obj.AddComponent<PrironorSDKController>();
        }
        return _instance;
    }

    void Awake()
    {
        // AddComponent runs Awake immediately, so the price dictionary exists before GetInstance
        // returns.
        productPriceDic = new Dictionary<string, string>();
    }

    /// <summary>
    /// 初始化sdk
    /// </summary>
    /// <param name="reqDelegate">Req delegat.</param>
    public void InitPrironorSDK(RequestDelegate reqDelegate)
    {
        // The native init reply must echo this key back, or reqDelegate never fires.
        string key = GetDelegateKey(reqDelegate);
        PrironorSDKForAndroid.GetInstance().InitSDK(key);
    }

    public void PurchaseProduct(string productId, RequestDelegate reqDelegate)
    {
        string key = GetDelegateKey(reqDelegate);
        Debug.Log("购买道具:" + productId);
        PrironorSDKForAndroid.GetInstance().PurchaseProduct(key, productId);
    }


    public void GetProductInfo(string productIds)
    {

    }

    public void ShowExit()
    {
        Debug.Log("Show game exit");
        PrironorSDKForAndroid.GetInstance().ShowExit();
    }

    public void ShowAlert(string info = null)
    {

    }

    /// <summary>
    /// Returns the literal "buy" for any id with no received price, for example before
    /// onGetProductInfo has run.
    /// </summary>
    public string GetProductPrice(string productId)
    {
        if (productPriceDic.ContainsKey(productId))
        {
            return productPriceDic[productId];
        }
        return "buy";
    }

    public void CheckRestore()
    {
        PrironorSDKForAndroid.GetInstance().CheckRestore();
    }

    public void ShowBBS()
    {
        PrironorSDKForAndroid.GetInstance().ShowBBS();
    }

    public string GetChannelID()
    {
        return PrironorSDKForAndroid.GetInstance().GetChannelID();
    }

    #region 讯飞配置相关
    public void RequestXunfengConfig(string gameId, XunfengRequestDelegate reqDelegate)
    {
        string url = _switchUrl + gameId;

        // The URL is also the lookup key, so GetSwitchData must answer with that same URL string.
        AddXunfengCallbackDelegate(url, reqDelegate);
        StartCoroutine(GetSwitchData(url));
    }


    IEnumerator GetSwitchData(string url)
    {
        WWW getData = new WWW(url);
        yield return getData;

        // A network error answers with an empty string, as a failed parse does.
        if (getData.error != null)
        {
            Debug.Log("============== Switch Error:" + getData.error);
            PostXunfengCallback(getData.url, string.Empty);
        }
        else
        {
            try
            {
                var tempSwitchData = JsonMapper.ToObject(getData.text);
                // Expects a JSON array and forwards only its first element's event_ext value; for
                // example, [{"event_ext":"abc"}] posts "abc". An empty array, an empty value or an
                // exception all post an empty string.
                if (tempSwitchData != null && tempSwitchData.Count > 0)
                {
                    string arrStr = tempSwitchData[0]["event_ext"].ToString();
                    if (!string.IsNullOrEmpty(arrStr))
                    {
                        PostXunfengCallback(getData.url, arrStr);
                    }
                    else
                    {
                        PostXunfengCallback(getData.url, string.Empty);
                    }
                }
                else
                {
                    PostXunfengCallback(getData.url, string.Empty);
                }
            }
            catch(Exception e)
            {
                //异常时回调
                PostXunfengCallback(getData.url, string.Empty);

                Debug.LogError("url:" + getData.url + "Exception: "+e.StackTrace);
            }
        }
    }

    private void PostXunfengCallback(string url ,string data)
    {
        XunfengRequestDelegate xunfengDelegate = null;
        // Delivers at most once: the delegate is removed after it runs, and a URL with no waiting
        // delegate is ignored.
        xunfengDelegateDic.TryGetValue(url, out xunfengDelegate);
        if (xunfengDelegate != null)
        {
            xunfengDelegate(data);
            xunfengDelegateDic.Remove(url);
        }
    }

    private void AddXunfengCallbackDelegate(string url, XunfengRequestDelegate reqDelegate)
    {
        XunfengRequestDelegate tempReqDelegate = null;
        xunfengDelegateDic.TryGetValue(url, out tempReqDelegate);
        // Any delegate already waiting on this URL is replaced, so a second request for the same
        // game id drops the first caller's callback; removing first keeps Add from throwing on a
        // duplicate key.
        if (tempReqDelegate != null)
        {
            xunfengDelegateDic.Remove(url);
        }
        xunfengDelegateDic.Add(url, reqDelegate);
    }
    #endregion

    #region for java

    /// <summary>
    /// These handlers differ only in their log line and all pass the reply to NotifyToDelegate, so
    /// the delegate distinguishes outcomes by the Status field, not by which handler ran.
    /// </summary>
    public void onSDKInitSuccess(string msg)
    {
        Debug.Log("onSDKInitSucceed");
        NotifyToDelegate(msg);
    }

    public void onSDKInitFail(string msg)
    {
        Debug.Log("onSDKInitFail");
        NotifyToDelegate(msg);
    }

    public void onLoginSuccess(string msg)
    {
        Debug.Log("onLoginSuccess");
        NotifyToDelegate(msg);
    }

    public void onLoginFail(string msg)
    {
        Debug.Log("onLoginFail");
        NotifyToDelegate(msg);
    }

    public void onPurchaseSuccess(string msg)
    {
        Debug.Log("onPurchaseSuccess");
        NotifyToDelegate(msg);
    }

    public void onPurchaseFail(string msg)
    {
        Debug.Log("onPurchaseFail");
        NotifyToDelegate(msg);
    }

    public void onPurchaseCancel(string msg)
    {
        Debug.Log("onPurchaseCancel");
        NotifyToDelegate(msg);
    }

    #endregion

    #region for IOS
    public void onGetProductInfo(string msg)
    {
        Debug.Log("onGetProductInfo");
        // Clearing first makes each reply replace the whole price list; a duplicate productId
        // within one reply makes Add throw partway through the loop.
        productPriceDic.Clear();
        IOSNativeMessageList messageList = JsonUtility.FromJson<IOSNativeMessageList>(msg);
        if (messageList != null)
        {
            for (int i = 0; i < messageList.productList.Count; i++)
            {
                Debug.Log("product:" + messageList.productList[i].productId + ", price: " + messageList.productList[i].price);
                productPriceDic.Add(messageList.productList[i].productId, messageList.productList[i].price);
            }
        }
    }

    public void onRestoreSuccess(string msg)
    {
        // Ids are separated by semicolons, so "a;b" gives two ids and an empty msg gives a single
        // empty string.
        string[] productIds = msg.Split(';');
        if (OnGetRestoreProductIdSuccess != null)
        {
            OnGetRestoreProductIdSuccess(productIds);
        }
        Debug.Log("onRestoreSuccess:”+“，msg:" + msg);
    }

    public void onRestoreFail(string msg)
    {
        Debug.Log("ononRestoreFail:”+“，msg:" + msg);
    }
    #endregion

    /// <summary>
    /// Finds the delegate by the Key echoed in the reply. An unknown key is only logged; a known
    /// one is invoked with Status and Messages and then removed, so a repeated reply for the same
    /// key does nothing.
    /// </summary>
    void NotifyToDelegate(string msg)
    {
        NativeMessage message = JsonUtility.FromJson<NativeMessage>(msg);
        RequestDelegate reqDelegate = null;
        if(delegateDic.ContainsKey(message.Key))
        {
            reqDelegate = delegateDic[message.Key];
        }
        else
        {
            Debug.Log("DelegateDic didn't contain this key:" + message.Key);
        }
        if (reqDelegate != null)
        {
            reqDelegate(message.Status, message.Messages);
            delegateDic.Remove(message.Key);
        }
    }

    string GetDelegateKey(RequestDelegate reqDelegate)
    {
        // Each call gets a fresh GUID, so two pending requests of the same kind never share a key.
        string key = Guid.NewGuid().ToString();
        delegateDic.Add(key, reqDelegate);

        return key;
    }
}

/// <summary>
/// Field names must match the JSON keys sent back by native code, because JsonUtility maps fields
/// by name.
/// </summary>
[Serializable]
class NativeMessage
{
    //status : (0)成功, (1) 失败, (2） 取消
    public int Status;
    // Key:唯一标识,用来做回调
    public string Key;
    // Messages : 附加消息
    public string Messages;
}

/// <summary>
/// One product entry in the price list; onGetProductInfo reads only productId and price.
/// </summary>
[Serializable]
class IOSNativeMessage
{
    public string productId;
    public string price;
    public string description;
    public string localDescription;
}

[Serializable]
class IOSNativeMessageList
{
    public List<IOSNativeMessage> productList;
}

[Serializable]
public class SwitchArrayData
{
    public List<SwitchData> channels;
}

/// <summary>
/// The type of both the static switchData field and the per-component currentSwitchData field in
/// the controller.
/// </summary>
[Serializable]
public class SwitchData
{
    public string channelID;
    public bool bbsEanble;
    public bool shareEnable;
    public bool cheatEnable;
}

[Serializable]
public class ActivitySwitchData
{
    public int id;
    public string name;
    public bool enable;
}
