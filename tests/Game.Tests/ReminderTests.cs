/*
 * Checks the return reminders: pausing the app saves the settings and schedules three local
 * notifications whose ids are stored semicolon-joined under one preference key. The first level
 * loaded after a restart, or the app resuming, cancels every stored id and deletes the key. Each
 * later pause appends new ids to the stored list instead of replacing it.
 */
using System;
using System.IO;
using System.Linq;
using Prime31;
using StandIn;
using UnityEngine;
using Xunit;
using branoren;

public class ReminderTests
{
    const string Key = "notification.ids";

    /// <summary>
    /// Collects the five localised variants of a reminder text, keys suffixed 1 to 5, so a subtitle
    /// can be checked against any of them.
    /// </summary>
    static string[] Texts(string key)
    {
        return Enumerable.Range(1, 5).Select(i => LocaleManager.getString(key + i)).ToArray();
    }

    [Fact]
    public void PauseSchedulesThreeRemindersThatTheFirstLevelAfterARestartCancels()
    {
        string dataPath = GameRun.Start();
        RaceScene.Load();
        string settings = Path.Combine(dataPath, "settings");
        Assert.False(File.Exists(settings));

        Host.SendApplicationPause(true);
        Assert.True(File.Exists(settings));
        Assert.Equal("1;2;3", PlayerPrefs.GetString(Key));
        AndroidNotificationConfiguration[] reminders = EtceteraAndroid.notifications.Values.ToArray();
        // Adding 60 s before the whole-day division makes a delay a few seconds short of a day
        // still count as that day, for example 86395 + 60 = 86455, which gives 1, so the reminders
        // fall on days 1, 4 and 11.
        Assert.Equal(new long[] { 1, 4, 11 }, reminders.Select(r => (r.secondsFromNow + 60) / 86400));
        Assert.All(reminders, r => Assert.Equal("Blocky Racing", r.title));
        Assert.Contains(reminders[0].subtitle, Texts("reminder_free_gift_"));
        Assert.Contains(reminders[1].subtitle, Texts("reminder_return_"));
        Assert.Contains(reminders[2].subtitle, Texts("reminder_return_"));
        Assert.Empty(Host.errors);

        GameRun.Restart();
        // A restart on its own cancels nothing; the reminders and the key survive until a level
        // loads.
        Assert.Equal(3, EtceteraAndroid.notifications.Count);
        Assert.True(PlayerPrefs.HasKey(Key));
        RaceScene.Load();
        Assert.Empty(EtceteraAndroid.notifications);
        Assert.False(PlayerPrefs.HasKey(Key));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ALaterScheduleKeepsTheStoredIdsAndResumingCancelsThemAll()
    {
        GameRun.Start();
        RaceScene.Load();
        Host.SendApplicationPause(true);
        Host.SendApplicationPause(true);
        // The second pause appends ids 4 to 6 to the stored 1 to 3, so both schedules stay
        // pending.
        Assert.Equal("1;2;3;4;5;6", PlayerPrefs.GetString(Key));
        Assert.Equal(6, EtceteraAndroid.notifications.Count);

        Host.SendApplicationPause(false);
        Assert.Empty(EtceteraAndroid.notifications);
        Assert.False(PlayerPrefs.HasKey(Key));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AStoredIdThatIsNotANumberStopsTheCancellingAndKeepsTheKey()
    {
        GameRun.Start();
        RaceScene.Load();
        Host.SendApplicationPause(true);
        PlayerPrefs.SetString(Key, "1;x;3");

        Host.SendApplicationPause(false);
        // Id 1 is cancelled before "x" fails to parse with a FormatException, so 2 and 3 stay
        // scheduled and the stored text is left as it was.
        Assert.IsType<FormatException>(Assert.Single(Host.errors).GetBaseException());
        Assert.Equal(new[] { 2, 3 }, EtceteraAndroid.notifications.Keys.OrderBy(k => k));
        Assert.Equal("1;x;3", PlayerPrefs.GetString(Key));
    }
}
