/*
 * Forwards analytics events to static methods of a Java DlogUtil class. InitDlog must run first,
 * because every other method does nothing while _DlogUtil is null.
 */
using UnityEngine;

public class TrackUtil
{
    private static AndroidJavaClass _DlogUtil = null;

    public static void InitDlog()
    {
        try
        {
            // An exception from the class lookup or from the Init call is caught and logged. If
            // the lookup succeeded but Init threw, _DlogUtil stays set and later events are still
            // sent.
            TrackUtil._DlogUtil = new AndroidJavaClass("com.velnovan.bridge.DlogUtil");
            if (TrackUtil._DlogUtil != null)
            {
                // Passes Unity's device identifier along with the bridge's own device ID, which
                // throws when SDKUnityCore has no phone manager.
                TrackUtil._DlogUtil.CallStatic("Init", new object[] { SystemInfo.deviceUniqueIdentifier, SDKUnityCore.instance.GetDeviceID() });
            }
        }
        catch
        {
            Debug.LogError("Not found DlogUtil Class.");
        }
    }

    public static void Login()
    {
        if (TrackUtil._DlogUtil != null)
        {
            TrackUtil._DlogUtil.CallStatic("Login", new object[0]);
        }
    }

    public static void Logout()
    {
        if (TrackUtil._DlogUtil != null)
        {
            TrackUtil._DlogUtil.CallStatic("Logout", new object[0]);
        }
    }

    public static void CustomEvent(string id, string param, string value, string ext)
    {
        if (TrackUtil._DlogUtil != null)
        {
            TrackUtil._DlogUtil.CallStatic("EventFlow", new object[] { id, param, value, ext });
        }
    }

    /// <summary>
    /// Arguments reach Java by position in the object array, so their order here must match the
    /// Java method's parameter list.
    /// </summary>
    public static void MoneyFlow(int level, int iMoneyType, int iMoney, int afterMoney, int addOrReduce, int reason, int subReason, string extStr1)
    {
        if (TrackUtil._DlogUtil != null)
        {
            TrackUtil._DlogUtil.CallStatic("MoneyFlow", new object[] { level, iMoneyType, iMoney, afterMoney, addOrReduce, reason, subReason, extStr1 });
        }
    }

    public static void ItemMoneyFlow(int iGoodsType, int iGoodsId, int count, int iMoney, int level, int moneyType, string extStr1)
    {
        if (TrackUtil._DlogUtil != null)
        {
            TrackUtil._DlogUtil.CallStatic("ItemMoneyFlow", new object[] { iGoodsType, iGoodsId, count, iMoney, level, moneyType, extStr1 });
        }
    }

    public static void ItemFlow(int iGoodsType, int iGoodsId, int afterCount, int count, int reason, int subReason, int isAdd, string extStr1)
    {
        if (TrackUtil._DlogUtil != null)
        {
            TrackUtil._DlogUtil.CallStatic("ItemFlow", new object[] { iGoodsType, iGoodsId, afterCount, count, reason, subReason, isAdd, extStr1 });
        }
    }

}
