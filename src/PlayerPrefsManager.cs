/*
 * Static read and write access to the saved game, one property per PlayerPrefs key, with a default
 * for any key never saved. The private helpers store bools as the ints 1 and 0, DateTimes as
 * invariant round-trip text and lists as JSON inside a wrapper object. Level and MaxLevel go
 * through SetUserData, which raises onUserDataUpdated after the write. Getters read PlayerPrefs
 * again on each call, so a returned list is a new object whose changes are kept only when it is
 * assigned back. Setters do not call PlayerPrefs.Save; MusicManager's mute setters call it
 * themselves.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The saved game: every value is a PlayerPrefs key of the same name. DateTimes are kept as
/// round-trip text and lists as JSON.
/// </summary>
public static class PlayerPrefsManager
{
    /// <summary>
    /// Raised when Level or MaxLevel is set.
    /// </summary>
    public static event Action onUserDataUpdated;

    /// <summary>
    /// JsonUtility serializes an object's fields rather than a bare List, so each list is wrapped
    /// and saved as {"Items":[...]}.
    /// </summary>
    [Serializable]
    private class JsonList<T>
    {
        /// <summary>
        /// The field name is part of the saved JSON; renaming it would stop existing saves from
        /// reading their lists back.
        /// </summary>
        public List<T> Items;
    }

    private static bool GetBool(string key, bool defaultValue)
    {
        // Any stored int other than 1 reads as false, e.g. 2 gives false; an unsaved key returns
        // defaultValue's own 1 or 0.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    private static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    /// <summary>
    /// A key never saved reads as defaultValue.
    /// </summary>
    private static DateTime GetDateTime(string key, DateTime defaultValue)
    {
        string text = PlayerPrefs.GetString(key, string.Empty);
        // RoundtripKind keeps the Kind written by the "o" format, so a Utc value comes back as Utc
        // and a Local one as Local; text that cannot be parsed throws instead of giving the
        // default.
        return string.IsNullOrEmpty(text) ? defaultValue : DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
    }

    private static void SetDateTime(string key, DateTime value)
    {
        // Invariant culture keeps the saved text the same whatever the device's locale is.
        PlayerPrefs.SetString(key, value.ToString("o", CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// A key never saved reads as a new list from defaultValue.
    /// </summary>
    private static List<T> GetList<T>(string key, Func<List<T>> defaultValue)
    {
        string json = PlayerPrefs.GetString(key, string.Empty);
        // Each call parses afresh, so editing the result saves nothing until it goes back through
        // SetList; PopupAchievement.GetReward reads, edits and then assigns the whole list.
        return string.IsNullOrEmpty(json) ? defaultValue() : JsonUtility.FromJson<JsonList<T>>(json).Items;
    }

    private static void SetList<T>(string key, List<T> value)
    {
        PlayerPrefs.SetString(key, JsonUtility.ToJson(new JsonList<T> { Items = value }));
    }

    private static void SetUserData(string key, int value)
    {
        // The value is written before the event fires, so handlers that read Level or MaxLevel see
        // the new value; the event fires even when the value is unchanged.
        PlayerPrefs.SetInt(key, value);
        if (onUserDataUpdated != null)
        {
            onUserDataUpdated();
        }
    }

    /// <summary>
    /// Six achievement rows, every tier not reached.
    /// </summary>
    private static List<AchievementGetState> NewAchievementGetState()
    {
        List<AchievementGetState> list = new List<AchievementGetState>();
        // PopupAchievement indexes this list by achievement row, 0 to 5, so the count has to match
        // its six rows.
        for (int i = 0; i < 6; i++)
        {
            list.Add(new AchievementGetState());
        }
        return list;
    }

    public static void DeleteAll()
    {
        // This clears every PlayerPrefs key, not only the ones below; afterwards each getter
        // returns its default, e.g. Level 1 and SpawnTime 10.
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// One row per achievement, Get1..Get4 each 0 not reached, 1 claimable, 2 claimed.
    /// </summary>
    public static List<AchievementGetState> AchievementGetState { get { return GetList("AchievementGetState", NewAchievementGetState); } set { SetList("AchievementGetState", value); } }
    public static int AutoCombineTime { get { return PlayerPrefs.GetInt("AutoCombineTime", 0); } set { PlayerPrefs.SetInt("AutoCombineTime", value); } }
    public static string Background { get { return PlayerPrefs.GetString("Background", string.Empty); } set { PlayerPrefs.SetString("Background", value); } }
    public static string BoardState { get { return PlayerPrefs.GetString("BoardState", string.Empty); } set { PlayerPrefs.SetString("BoardState", value); } }
    /// <summary>
    /// PopupAchievement.AddBuyCatTimes increments this before it passes the count to its observer.
    /// </summary>
    public static int BuyCatTimes { get { return PlayerPrefs.GetInt("BuyCatTimes", 0); } set { PlayerPrefs.SetInt("BuyCatTimes", value); } }
    /// <summary>
    /// Purchase count per shop row, index i for cat level i + 1.
    /// </summary>
    public static List<int> BuyTimes { get { return GetList("BuyTimes", () => new List<int>()); } set { SetList("BuyTimes", value); } }
    /// <summary>
    /// Like LeaveTime, an unsaved key reads as the current unbiased time rather than a fixed past
    /// date.
    /// </summary>
    public static DateTime CloseTime { get { return GetDateTime("CloseTime", UnbiasedTime.Instance.Now()); } set { SetDateTime("CloseTime", value); } }
    public static int CurrentStage { get { return PlayerPrefs.GetInt("CurrentStage", 1); } set { PlayerPrefs.SetInt("CurrentStage", value); } }
    public static string DailySign { get { return PlayerPrefs.GetString("DailySign", string.Empty); } set { PlayerPrefs.SetString("DailySign", value); } }
    public static string DailyTask { get { return PlayerPrefs.GetString("DailyTask", string.Empty); } set { PlayerPrefs.SetString("DailyTask", value); } }
    public static bool DialButtonFreeActive { get { return GetBool("DialButtonFreeActive", false); } set { SetBool("DialButtonFreeActive", value); } }
    public static int DoubleMoneyTime { get { return PlayerPrefs.GetInt("DoubleMoneyTime", 0); } set { PlayerPrefs.SetInt("DoubleMoneyTime", value); } }
    public static float Exp { get { return PlayerPrefs.GetFloat("Exp", 0); } set { PlayerPrefs.SetFloat("Exp", value); } }
    public static int FreeGiftTime { get { return PlayerPrefs.GetInt("FreeGiftTime", 0); } set { PlayerPrefs.SetInt("FreeGiftTime", value); } }
    public static int FuseTimes { get { return PlayerPrefs.GetInt("FuseTimes", 0); } set { PlayerPrefs.SetInt("FuseTimes", value); } }
    /// <summary>
    /// Unlike the other flags here, this one defaults to true when it has never been saved.
    /// </summary>
    public static bool GainDialFirstReward { get { return GetBool("GainDialFirstReward", true); } set { SetBool("GainDialFirstReward", value); } }
    public static bool IsEnableRollDial { get { return GetBool("IsEnableRollDial", false); } set { SetBool("IsEnableRollDial", value); } }
    public static bool IsFinishTutorial { get { return GetBool("IsFinishTutorial", false); } set { SetBool("IsFinishTutorial", value); } }
    public static bool IsLoading { get { return GetBool("IsLoading", false); } set { SetBool("IsLoading", value); } }
    /// <summary>
    /// MusicManager reads this once in Awake; later changes must go through SetBGMMute so the
    /// playing source is muted as well.
    /// </summary>
    public static bool IsMuteBGM { get { return GetBool("IsMuteBGM", false); } set { SetBool("IsMuteBGM", value); } }
    public static bool IsMuteSound { get { return GetBool("IsMuteSound", false); } set { SetBool("IsMuteSound", value); } }
    public static bool IsRateUs { get { return GetBool("IsRateUs", false); } set { SetBool("IsRateUs", value); } }
    public static bool IsRunTitle { get { return GetBool("IsRunTitle", false); } set { SetBool("IsRunTitle", value); } }
    public static bool IsRunTutorial { get { return GetBool("IsRunTutorial", false); } set { SetBool("IsRunTutorial", value); } }
    public static bool IsSetValue { get { return GetBool("IsSetValue", false); } set { SetBool("IsSetValue", value); } }
    public static int LastFloatingDurationTime { get { return PlayerPrefs.GetInt("LastFloatingDurationTime", 0); } set { PlayerPrefs.SetInt("LastFloatingDurationTime", value); } }
    public static int LastLotteryOrnamentID { get { return PlayerPrefs.GetInt("LastLotteryOrnamentID", 0); } set { PlayerPrefs.SetInt("LastLotteryOrnamentID", value); } }
    public static int LastLotteryOrnamentRefreshTime { get { return PlayerPrefs.GetInt("LastLotteryOrnamentRefreshTime", 0); } set { PlayerPrefs.SetInt("LastLotteryOrnamentRefreshTime", value); } }
    /// <summary>
    /// Never saved reads as now, so a first start has no time away.
    /// </summary>
    public static DateTime LeaveTime { get { return GetDateTime("LeaveTime", UnbiasedTime.Instance.Now()); } set { SetDateTime("LeaveTime", value); } }
    /// <summary>
    /// Defaults to 1, which makes GameInfo's NeedExp start at 10 * 2^0 = 10.
    /// </summary>
    public static int Level { get { return PlayerPrefs.GetInt("Level", 1); } set { SetUserData("Level", value); } }
    public static int LuckyDrawCatID { get { return PlayerPrefs.GetInt("LuckyDrawCatID", 0); } set { PlayerPrefs.SetInt("LuckyDrawCatID", value); } }
    /// <summary>
    /// Never saved reads as DateTime.MinValue, so the first free spin is due at once.
    /// </summary>
    public static DateTime LuckyDrawDate { get { return GetDateTime("LuckyDrawDate", DateTime.MinValue); } set { SetDateTime("LuckyDrawDate", value); } }
    public static int LuckyDrawNumber { get { return PlayerPrefs.GetInt("LuckyDrawNumber", 0); } set { PlayerPrefs.SetInt("LuckyDrawNumber", value); } }
    public static int LuckyDrawVideoTime { get { return PlayerPrefs.GetInt("LuckyDrawVideoTime", 0); } set { PlayerPrefs.SetInt("LuckyDrawVideoTime", value); } }
    /// <summary>
    /// OrnamentManager.CanUpgrade checks an ornament's catId against this, e.g. catId 4 with
    /// MaxLevel 3 blocks new copies; PopupAchievement uses it as the reach cat level counter.
    /// </summary>
    public static int MaxLevel { get { return PlayerPrefs.GetInt("MaxLevel", 1); } set { SetUserData("MaxLevel", value); } }
    public static int MinLevel { get { return PlayerPrefs.GetInt("MinLevel", 1); } set { PlayerPrefs.SetInt("MinLevel", value); } }
    /// <summary>
    /// GameInfo's Money setter writes here on every change, which includes each frame of Update;
    /// PlayerPrefs keeps it as a single-precision float.
    /// </summary>
    public static float Money { get { return PlayerPrefs.GetFloat("Money", 0); } set { PlayerPrefs.SetFloat("Money", value); } }
    public static float MoneyEarn { get { return PlayerPrefs.GetFloat("MoneyEarn", 0); } set { PlayerPrefs.SetFloat("MoneyEarn", value); } }
    public static string NowLanguage { get { return PlayerPrefs.GetString("NowLanguage", "ZH_CH"); } set { PlayerPrefs.SetString("NowLanguage", value); } }
    public static int OpenBoxes { get { return PlayerPrefs.GetInt("OpenBoxes", 0); } set { PlayerPrefs.SetInt("OpenBoxes", value); } }
    /// <summary>
    /// Holds OrnamentManager's OwnedState as JSON, with empty meaning no copies; OrnamentManager
    /// reads it only when it is constructed, so a later direct write is not seen by the loaded
    /// singleton.
    /// </summary>
    public static string OwnedOrnaments { get { return PlayerPrefs.GetString("OwnedOrnaments", string.Empty); } set { PlayerPrefs.SetString("OwnedOrnaments", value); } }
    public static int ShopDiscountTime { get { return PlayerPrefs.GetInt("ShopDiscountTime", 0); } set { PlayerPrefs.SetInt("ShopDiscountTime", value); } }
    public static int ShopDiscountVideoTime { get { return PlayerPrefs.GetInt("ShopDiscountVideoTime", 0); } set { PlayerPrefs.SetInt("ShopDiscountVideoTime", value); } }
    public static int ShopVideoGiftCount { get { return PlayerPrefs.GetInt("ShopVideoGiftCount", 0); } set { PlayerPrefs.SetInt("ShopVideoGiftCount", value); } }
    /// <summary>
    /// Never saved reads as DateTime.MinValue, so the first shop visit starts a new gift day.
    /// </summary>
    public static DateTime ShopVideoGiftDate { get { return GetDateTime("ShopVideoGiftDate", DateTime.MinValue); } set { SetDateTime("ShopVideoGiftDate", value); } }
    /// <summary>
    /// Defaults to 10, where every other int counter here defaults to 0 or 1.
    /// </summary>
    public static int SpawnTime { get { return PlayerPrefs.GetInt("SpawnTime", 10); } set { PlayerPrefs.SetInt("SpawnTime", value); } }
    /// <summary>
    /// SpawnBox increments this itself; PopupAchievement.AddTapBox only reads it, while the buy,
    /// open box and fuse counters are incremented inside PopupAchievement.
    /// </summary>
    public static int TapBox { get { return PlayerPrefs.GetInt("TapBox", 0); } set { PlayerPrefs.SetInt("TapBox", value); } }
    public static int UpgradeCatLevelTime { get { return PlayerPrefs.GetInt("UpgradeCatLevelTime", 0); } set { PlayerPrefs.SetInt("UpgradeCatLevelTime", value); } }
    public static int UpgradeSpawnLevelVideoTime { get { return PlayerPrefs.GetInt("UpgradeSpawnLevelVideoTime", 0); } set { PlayerPrefs.SetInt("UpgradeSpawnLevelVideoTime", value); } }
    public static int UpgradeSpawnTimeTime { get { return PlayerPrefs.GetInt("UpgradeSpawnTimeTime", 0); } set { PlayerPrefs.SetInt("UpgradeSpawnTimeTime", value); } }
    public static int UpgradeSpawnTimeVideoTime { get { return PlayerPrefs.GetInt("UpgradeSpawnTimeVideoTime", 0); } set { PlayerPrefs.SetInt("UpgradeSpawnTimeVideoTime", value); } }
    public static int VideoGiftTime { get { return PlayerPrefs.GetInt("VideoGiftTime", 0); } set { PlayerPrefs.SetInt("VideoGiftTime", value); } }
}
