/*
 * Checks the alert shown at launch to a player in test-purchase mode: its title and message text,
 * and what its OK button does. OK deletes the save, writes the settings with testIAP off and coins
 * zeroed, logs start and complete analytics events, and moves to the garage. The settings are
 * flushed and a save written first, so there is something for OK to wipe.
 */
using System.IO;
using System.Linq;
using Firebase.Analytics;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using branoren;
using doodleRace;

public class DailyAlertTests
{
    /// <summary>A player in test-purchase mode with 300 coins and a save file starts the game.</summary>
    [Fact]
    public void OkWipesTheSaveResetsTheSettingsAndGoesToTheGarage()
    {
        GameRun.Start();
        SettingManager.instance.init();
        SettingManager.data.testIAP = true;
        SettingManager.data.coins = 300;
        SettingManager.instance.flush();
        GameSaver.SaveGame(new Save());
        // Launch returns the name of the scene it chose to open.
        Assert.Equal("DailyAlert", MenuScenes.Launch(true));
        Host.Frame();
        DailyAlertPanel panel = ((DailyAlert)Level.instance).menu.dailyAlertPanel;
        Assert.True(panel.isOpened);
        Assert.Equal(new[] { "Test purchase mode", "Your progress will be reset and the game will start again." },
            panel.GetComponentsInChildren<Text>().Select(t => t.text));

        Assert.True(File.Exists(GlobalSettings.File_save));
        panel.okButtonClick();
        Assert.False(panel.isOpened);
        Assert.False(File.Exists(GlobalSettings.File_save));
        // The settings are read back from the file to check what OK wrote, not what is held in
        // memory.
        SettingData saved = JsonUtility.FromJson<SettingData>(File.ReadAllText(Application.persistentDataPath + "/settings"));
        Assert.False(saved.testIAP);
        Assert.Equal(0, saved.coins);
        Assert.Equal(new[] { "DailyAlert_Start", "DailyAlert_Complete" },
            FirebaseAnalytics.events.Select(e => e.name).Where(n => n.StartsWith("DailyAlert")));
        // One frame later the scene is still the alert. The garage follows within 0.5 s, with the
        // overlay ending at alpha 1.
        Host.Frame();
        Assert.Equal("DailyAlert", SceneManager.GetActiveScene().name);
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Garage", 0.5f));
        Assert.Equal(1f, ScreenOverlay.instance.alpha);
        Assert.Empty(Host.errors);
    }
}
