/*
 * Checks the in-game console. Text commands set SettingManager values and drive the ad request and
 * show counters. Errors and unknown commands are reported as the last console line, and some
 * commands change the save file or load a scene. Each test starts the game and loads the garage
 * first.
 */
using System.IO;
using StandIn;
using UnityEngine.SceneManagement;
using Xunit;
using doodleRace;

public class ConsoleTests
{
    /// <summary>
    /// Newest console line. It throws on an empty list, so it is read only after a submit has added
    /// a line.
    /// </summary>
    static string Last => Console.instance.lines[Console.instance.lines.Count - 1];

    [Fact]
    public void TypedCommandsSetTheValuesAndReachTheAds()
    {
        GameRun.Start();
        GarageScene g = GarageScene.Load();
        Console.submit("?");
        Assert.StartsWith("Console command list:", Last);
        // "coins many" and bare "beads" change nothing, so the values stay at 500 and 20, and each
        // ad command runs once.
        foreach (string command in new[] { "coins 500", "beads 20", "charge 3", "coins many", "beads", "ads-get r", "ads-get i", "ads r", "ads i" })
        {
            Console.submit(command);
        }
        Assert.Equal((500, 20, 3), (SettingManager.data.coins, SettingManager.data.beads, SettingManager.data.charge));
        // The garage's top bar texts follow the new values without a reload.
        Assert.Equal(("500", "20"), (g.coins.text, g.beads.text));
        AdMobDecorator ads = AdMobDecorator.instance;
        Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { ads.rewardedRequestCount, ads.interstitialRequestCount, ads.rewardedShowCount, ads.interstitialShowCount });
        Console.submit("send-score");
        Assert.Equal("Player is not logged in to Facebook", Last);
        Console.submit("fly 2");
        Assert.Equal("Unknown command: \"fly 2\"", Last);
        Console.submit("clear");
        Assert.Empty(Console.instance.lines);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void LevelWinsTheTracksUpToItAndSavesTheProgress()
    {
        GameRun.Start();
        GarageScene.Load();
        // A non-numeric level is ignored and saves no track.
        Console.submit("level four");
        Assert.Empty(GameSaver.GameSave.tracks);
        // "level 4" wins the first four tracks. After a reload the progress points at cup 1, track
        // 1, which is the fifth track, and that track is still locked.
        Console.submit("level 4");
        GarageScene.Load();
        Assert.Equal((1, 1), (GameSaver.GameSave.progressCup, GameSaver.GameSave.progressTrack));
        Assert.Equal(new[] { "01-tutorial", "02-country_road", "03-mouses_ear", "04-snow_valley" }, GameSaver.GameSave.tracks.ConvertAll(t => t.name));
        Assert.True(CompaingControl.Instance.GetCupByNum(0, 0).isWin);
        Assert.True(CompaingControl.Instance.GetTrackByName("05-desert_loop").isLocked);
    }

    [Fact]
    public void ResetDeletesTheSaveAndLoadLoadsTheScene()
    {
        GameRun.Start();
        // Setup gives 900 coins before the garage loads. Reset then deletes the save file and
        // zeroes the coins.
        GarageScene.Load(d => d.coins = 900);
        Assert.True(File.Exists(GlobalSettings.File_save));
        Console.submit("reset");
        Assert.False(File.Exists(GlobalSettings.File_save));
        Assert.Equal(0, SettingManager.data.coins);
        Console.submit("load Loader");
        // The scene change requested by "load" shows only after the next frame.
        Host.Frame();
        Assert.Equal("Loader", SceneManager.GetActiveScene().name);
    }
}
