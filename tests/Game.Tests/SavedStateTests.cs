/*
 * Checks what survives a restart and what an empty save yields: values written through
 * PlayerPrefsManager in each stored form, the defaults on first start, DateTimeUtil's conversion
 * to and from seconds, tap dispatch through EventTriggerListener, and the mute settings. The tests
 * derive from GameTest directly. All but the empty-save and DateTimeUtil tests finish the tutorial
 * first. SpriteOf reads the name of the sprite an Image currently shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SavedStateTests : GameTest
{
    string SpriteOf(string image)
    {
        return Host.Find(image).GetComponent<Image>().sprite.name;
    }

    [Fact]
    public void EachKindOfValueSavedThroughPlayerPrefsManagerComesBackAfterARestart()
    {
        FinishTutorial();
        DateTime date = new DateTime(2026, 5, 17, 8, 30, 15);
        PlayerPrefsManager.LuckyDrawNumber = 3;
        PlayerPrefsManager.Exp = 2.5f;
        PlayerPrefsManager.IsRateUs = true;
        // Written as the raw JSON the ornaments are saved in, and read back through
        // OrnamentManager after the restart.
        PlayerPrefsManager.OwnedOrnaments = "{\"all\":[{\"id\":100101,\"totalCount\":2}]}";
        PlayerPrefsManager.LuckyDrawDate = date;
        PlayerPrefsManager.BuyTimes = new List<int> { 4, 0, 2 };
        // The list is read and one entry changed, then assigned back through the property, which
        // is the step that stores it.
        List<AchievementGetState> states = PlayerPrefsManager.AchievementGetState;
        states[2].Get3 = 1;
        PlayerPrefsManager.AchievementGetState = states;
        Restart();
        Assert.Equal(3, PlayerPrefsManager.LuckyDrawNumber);
        // Exp is checked through GameInfo, which picks up the saved value on start.
        Assert.Equal(2.5f, GameInfo.Instance.Exp);
        Assert.True(PlayerPrefsManager.IsRateUs);
        Assert.Equal(2, OrnamentManager.Instance.GetOwnedOrnament(100101).totalCount);
        Assert.Equal(date, PlayerPrefsManager.LuckyDrawDate);
        // Only the first three entries are compared, so a longer saved list still passes.
        Assert.Equal(new[] { 4, 0, 2 }, PlayerPrefsManager.BuyTimes.Take(3));
        Assert.Equal(1, PlayerPrefsManager.AchievementGetState[2].Get3);
    }

    [Fact]
    public void AnEmptySaveStartsFromTheDefaults()
    {
        Assert.StartsWith("coins 0.00 (+0.00/s)  level 1 (exp 0)  cats lv1-1  spawn 10s", Host.Show());
        // The second status line on a fresh save shows stands 1 to 6 empty and 7 to 12 locked.
        Assert.Equal("stands: 1 empty | 2 empty | 3 empty | 4 empty | 5 empty | 6 empty | 7-12 locked", Host.Show().Split('\n')[1]);
        Assert.Equal(1, PlayerPrefsManager.CurrentStage);
        Assert.Equal("ZH_CH", PlayerPrefsManager.NowLanguage);
        Assert.True(PlayerPrefsManager.GainDialFirstReward);
        Assert.False(PlayerPrefsManager.IsMuteBGM || PlayerPrefsManager.IsMuteSound || PlayerPrefsManager.IsFinishTutorial);
        // Exactly six achievement entries have all four Get counters at zero.
        Assert.Equal(6, PlayerPrefsManager.AchievementGetState.Count(s => s.Get1 + s.Get2 + s.Get3 + s.Get4 == 0));
        // Duration makes the check pass whether the default leave time falls just before or just
        // after now.
        Assert.True((UnbiasedTime.Instance.Now() - PlayerPrefsManager.LeaveTime).Duration() < TimeSpan.FromMinutes(1));
        // Unset dates default to more than a year ago.
        Assert.True(PlayerPrefsManager.LuckyDrawDate < DateTime.Now.AddYears(-1));
        Assert.True(PlayerPrefsManager.ShopVideoGiftDate < DateTime.Now.AddYears(-1));
    }

    [Fact]
    public void DateTimeUtilRoundTripsSecondsAndReadsZeroAndOneAsLongAgo()
    {
        DateTime time = new DateTime(2026, 3, 1, 12, 34, 56, DateTimeKind.Local);
        int seconds = DateTimeUtil.FromDateTime(time);
        // The round trip is exact here because the time has whole seconds.
        Assert.Equal(time, DateTimeUtil.ToDateTime(seconds));
        // Adding 86400 seconds moves the result exactly one day.
        Assert.Equal(time.AddDays(1), DateTimeUtil.ToDateTime(seconds + 86400));
        // Both 0 and 1 convert to a time more than 50 years back, so they read as long ago.
        Assert.True(DateTimeUtil.ToDateTime(0) < time.AddYears(-50));
        Assert.True(DateTimeUtil.ToDateTime(1) < time.AddYears(-50));
    }

    [Fact]
    public void ATapReachesEveryHandlerOnTheTappedObjectsListenerWithThatObject()
    {
        FinishTutorial();
        GameObject button = Host.Find("ButtonOptions");
        GameObject tapped = null;
        // The extra handler is added next to the button's own handler. Both must run, as the
        // options popup still opens.
        EventTriggerListener.Get(button).onClick += go => tapped = go;
        Run("tap ButtonOptions");
        Assert.Same(button, tapped);
        Assert.Contains("[PopupOption]", Host.Show());
    }

    [Fact]
    public void MusicAndSoundButtonsMuteAndTheirFlagsAreKeptAcrossARestart()
    {
        FinishTutorial();
        Run("tap ButtonOptions");
        // Sprite 0 shows the sound as on, and 1 shows it as muted, as the taps below switch them.
        Assert.Equal("SpriteBGM0", SpriteOf("ImageBGM"));
        Run("tap ButtonBGM", "tap ButtonSound");
        Assert.Equal("SpriteBGM1", SpriteOf("ImageBGM"));
        Assert.Equal("SpriteSound1", SpriteOf("ImageSound"));
        Restart();
        // After the restart the saved BGM flag mutes the music's AudioSource.
        Assert.True(MusicManager.Instance.GetComponent<AudioSource>().mute);
        Run("tap ButtonOptions");
        Assert.Equal("SpriteBGM1", SpriteOf("ImageBGM"));
        Assert.Equal("SpriteSound1", SpriteOf("ImageSound"));
        Run("tap ButtonBGM");
        Assert.Equal("SpriteBGM0", SpriteOf("ImageBGM"));
        Assert.False(MusicManager.Instance.GetComponent<AudioSource>().mute);
        // Unmuting the music alone leaves the sound flag set.
        Assert.True(PlayerPrefsManager.IsMuteSound);
    }
}
