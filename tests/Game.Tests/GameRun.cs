// Test helper: a fresh start of the game on the stand-in host, on a new persistent data folder, with the game's
// own static state as a new process has it.
using System;
using System.IO;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;
using doodleRace;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class GameRun
{
    public static string Start()
    {
        string dataPath = Path.Combine(Path.GetTempPath(), "race-tests", Guid.NewGuid().ToString("N"));
        Host.Reset(dataPath);
        return Restart();
    }

    /// <summary>The app restarts on the same device: files, PlayerPrefs and scheduled notifications stay.</summary>
    public static string Restart()
    {
        Host.Restart();
        string dataPath = Application.persistentDataPath;
        GlobalSettings.File_save = Application.persistentDataPath + "//data";
        Set(typeof(SettingManager), "_instance", null);
        Set(typeof(SettingManager), "_data", new SettingData());
        Set(typeof(CompaingControl), "_instance", null);
        Set(typeof(CarManager), "_instance", null);
        Set(typeof(LocalNotificationDecorator), "_instance", null);
        Set(typeof(branoren.LocaleManager), "_locale", null);
        Set(typeof(branoren.LocaleManager), "_strings", null);
        Set(typeof(Player), "OnAdjMoney", null);
        Set(typeof(Loader), "_sceneName", string.Empty);
        GameSaver._gameSave = null;
        ShareData.curSeason = null;
        ShareData.loadedTrack = null;
        ShareData.playerRacer = null;
        return dataPath;
    }

    static void Set(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);
    }
}
