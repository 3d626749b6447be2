/*
 * Checks the campaign progress held by the CompaingControl singleton and how it travels through
 * the save file that GameSaver writes. Each test starts a fresh game with GameRun.Start, changes
 * tracks, cups or cars, and saves them. It then calls GameRun.Restart to check what a fresh load
 * rebuilds from that file. RunLander is the shared step that loads the "Lander" scene and waits
 * for it to hand over to another scene, and the loaded campaign is checked after that.
 */
using System.IO;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using doodleRace;

public class CampaignTests
{
    /// <summary>
    /// Reads CompaingControl.Instance on every access, so each use after a Restart sees the
    /// instance current at that moment.
    /// </summary>
    static CompaingControl Campaign { get { return CompaingControl.Instance; } }

    /// <summary>
    /// Fails if the active scene is still "Lander" after 10 simulated seconds, or if any error was
    /// logged on the way.
    /// </summary>
    static void RunLander()
    {
        Host.RegisterScene("Lander", Example.BuildLander);
        Host.LoadScene("Lander");
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name != "Lander", 10f));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void StartCreatesTheSaveAndARestartGoesOnFromItsProgress()
    {
        GameRun.Start();
        RunLander();
        // The first start writes a save file whose car field is an empty string.
        Assert.Contains("\"car\":\"\"", File.ReadAllText(GlobalSettings.File_save));
        Assert.Equal("season_1", ShareData.curSeason.name);

        // Progress cup 1 plus cup 0 saved as a season is read back as the second season being
        // current (season_2) and cup 0 won.
        GameSaver.GameSave.progressCup = 1;
        GameSaver.SaveSeason(Campaign.GetCupByNum(0, 0));
        GameSaver.SaveGame();

        GameRun.Restart();
        RunLander();
        Assert.Equal("season_2", ShareData.curSeason.name);
        Assert.True(Campaign.GetCupByNum(0, 0).isWin);
    }

    [Fact]
    public void ResultsAreSavedByNameAndAFreshLoadMergesThem()
    {
        GameRun.Start();
        // Kept as a reference: the Single checks below read this same object, so the Save calls
        // edit it in place, and saving the same track, cup or car again replaces its entry instead
        // of adding one.
        Save save = GameSaver.GameSave;
        Assert.True(File.Exists(GlobalSettings.File_save));
        Assert.Equal(string.Empty, save.car);
        Assert.Empty(save.tracks);
        Assert.Empty(save.seasons);

        // Track 1 of cup 0 in campaign 0 is saved twice, and only the second values (place 2, the
        // times, opponents 3 and 4) must survive the reload.
        Track track = Campaign.GetTrackByNum(0, 0, 1);
        track.finishPosition = 3;
        GameSaver.SaveTrack(track);
        track.finishPosition = 2;
        track.bestLapTime = 31.5f;
        track.bestRaceTime = 95f;
        track.opponents = new[] { 3, 4 };
        GameSaver.SaveTrack(track);
        Cup cup = Campaign.GetCupByNum(0, 1);
        // The cup is saved once plain and once with its award received, which still leaves one
        // season entry, and after the reload that cup is both won and awarded.
        GameSaver.SaveSeason(cup);
        cup.IsAwardReceived = true;
        GameSaver.SaveSeason(cup);
        // The car is looked up by name, and after the reload it comes back as bought with its two
        // speed points and one handling point, which give a curSpeed of 0.5.
        CarSlot tractor = CarManager.Instance.FindCarSlotByCarName("Tractor");
        GameSaver.SaveCar(tractor);
        tractor.curSpeedUpgradePoint = 2;
        tractor.curHandlingUpgardePoint = 1;
        GameSaver.SaveCar(tractor);
        Assert.Single(save.tracks);
        Assert.Single(save.seasons);
        Assert.Single(save.cars);
        GameSaver.SaveGame();

        GameRun.Restart();
        Assert.Single(GameSaver.GameSave.tracks);
        Cup won = Campaign.GetCupByNum(0, 1);
        Assert.True(won.isWin && won.IsAwardReceived);
        // Cup 0 was never saved, so it stays unwon. Track 1, which has a saved result, is
        // unlocked, while track 2, which has none, stays locked.
        Assert.False(Campaign.GetCupByNum(0, 0).isWin);
        Track loaded = Campaign.GetTrackByNum(0, 0, 1);
        Assert.False(loaded.isLocked);
        Assert.Equal(2, loaded.finishPosition);
        Assert.Equal(31.5f, loaded.bestLapTime);
        Assert.Equal(95f, loaded.bestRaceTime);
        Assert.Equal(new[] { 3, 4 }, loaded.opponents);
        Assert.True(Campaign.GetTrackByNum(0, 0, 2).isLocked);
        CarSlot car = CarManager.Instance.FindPlayerCarSlotByCarName("Tractor");
        Assert.True(car.bought);
        Assert.Equal(2, car.curSpeedUpgradePoint);
        Assert.Equal(1, car.curHandlingUpgardePoint);
        Assert.Equal(0.5f, car.curSpeed, 3);

        // The merge must not write into the DataManager asset loaded from Resources "DB": its cup
        // 1 stays unwon and its tracks stay locked.
        Cup asset = Resources.Load<DataManager>("DB").compaings[0].cups[1];
        Assert.False(asset.isWin);
        Assert.True(asset.tracks[0].isLocked);
        Assert.True(Resources.Load<DataManager>("DB").compaings[0].cups[0].tracks[1].isLocked);
    }

    [Fact]
    public void ASaveFileThatIsNotJsonLogsAWarningAndIsReadAgainLater()
    {
        GameRun.Start();
        // A save that isn't valid JSON makes GameSave null and logs "Game wasn't loaded!".
        File.WriteAllText(GlobalSettings.File_save, "{ progressCup: ");
        Assert.Null(GameSaver.GameSave);
        Assert.Contains(Host.log, line => line.Contains("Game wasn't loaded!"));

        // The failure isn't kept: once the file holds valid JSON, the next GameSave read succeeds,
        // and progress cup 2 makes season_3 the current cup.
        File.WriteAllText(GlobalSettings.File_save, "{\"tracks\":[],\"seasons\":[],\"progressCup\":2}");
        Assert.Equal(2, GameSaver.GameSave.progressCup);
        Assert.Equal("season_3", Campaign.GetCurCup().name);
    }

    [Fact]
    public void TrackAndCupMovesStayInTheCupOrWrap()
    {
        GameRun.Start();
        Assert.Equal("01-tutorial", Campaign.GetCurTrack().name);
        // GetNextTrack moves only inside the cup: from track 0 to 1 to 2, then it returns null and
        // leaves the last track current.
        Assert.Equal("02-country_road", Campaign.GetNextTrack().name);
        Assert.Equal("03-mouses_ear", Campaign.GetNextTrack().name);
        Assert.Null(Campaign.GetNextTrack());
        Assert.Equal("03-mouses_ear", Campaign.GetCurTrack().name);

        // Cup moves wrap over the three cups: back from cup 0 gives season_3, and forward from
        // there gives season_1 and then season_2, which stays current.
        Assert.Equal("season_3", Campaign.GetPrevCup().name);
        Assert.Equal("season_1", Campaign.GetNextCup().name);
        Assert.Equal("season_2", Campaign.GetNextCup().name);
        Assert.Equal("season_2", Campaign.GetCurCup().name);
    }

    [Fact]
    public void UnlocksFallThroughToTheNextCupAndCampaign()
    {
        GameRun.Start();
        // Each UnlockNextTrack unlocks the next track and makes it current. The third call runs
        // past the last track of cup 0, so it unlocks cup 1 and its first track and moves to track
        // 0 of cup 1.
        Campaign.UnlockNextTrack();
        Assert.False(Campaign.GetTrackByNum(0, 0, 1).isLocked);
        Assert.Equal(1, Campaign.GetCurCompaing().curTrack);
        Campaign.UnlockNextTrack();
        Campaign.UnlockNextTrack();
        Assert.False(Campaign.GetCupByNum(0, 1).isLocked);
        Assert.Equal(1, Campaign.GetCurCompaing().curCup);
        Assert.Equal(0, Campaign.GetCurCompaing().curTrack);
        Assert.False(Campaign.GetTrackByNum(0, 1, 0).isLocked);

        // From the last track of the last cup with only one campaign, the unlock stays in campaign
        // 0 and cup 2.
        Campaign.SetCurentCup(2);
        Campaign.SetCurentTrack(2);
        Campaign.UnlockNextTrack();
        Assert.Equal(0, Campaign.curCompaingNum);
        Assert.Equal(2, Campaign.GetCurCompaing().curCup);

        // Once a locked second campaign is added to the list from GetSaveData, the same unlock
        // moves on to campaign 1 and unlocks both it and its first cup.
        Compaing second = Campaign.GetCompaingByNum(0).Clone();
        second.isLocked = true;
        second.cups[0].isLocked = true;
        Campaign.GetSaveData().Add(second);
        Campaign.UnlockNextTrack();
        Assert.Equal(1, Campaign.curCompaingNum);
        Assert.False(second.isLocked || second.cups[0].isLocked);
    }

    [Fact]
    public void MedalsCountUpToTheNamedTrackAndTracksAreFoundByName()
    {
        GameRun.Start();
        // Entry i goes to cup i / 3 and track i % 3, so i = 3 is cup 1 track 0. Tracks 01 to 04
        // get places 1, 3, 2 and 1.
        int[] places = { 1, 3, 2, 1 };
        for (int i = 0; i < places.Length; i++)
        {
            Campaign.GetTrackByNum(0, i / 3, i % 3).finishPosition = places[i];
        }
        int gold, silver, copper;
        // The counts are cumulative, up to and including the named track. Places 1, 3, 2 give gold
        // (place 1 or better) 1, silver (2 or better) 2, and copper (3 or better) 3.
        Campaign.GetWinCups("03-mouses_ear", out gold, out silver, out copper);
        Assert.Equal(new[] { 1, 2, 3 }, new[] { gold, silver, copper });
        // An unknown name counts every track: places 1, 3, 2, 1 give 2, 3 and 4.
        Campaign.GetWinCups("unknown", out gold, out silver, out copper);
        Assert.Equal(new[] { 2, 3, 4 }, new[] { gold, silver, copper });

        int index;
        Cup cup;
        // The index overload returns the campaign's own track object, and index counts the tracks
        // checked including the match. 05-desert_loop is the fifth, so index is 5.
        Track found = Campaign.GetTrackByName("05-desert_loop", out index);
        Assert.Same(Campaign.GetTrackByNum(0, 1, 1), found);
        Assert.Equal(5, index);
        // The cup overload returns a copy of the track together with the cup that holds it.
        Track copy = Campaign.GetTrackByName("05-desert_loop", out cup);
        Assert.NotSame(found, copy);
        Assert.Equal("05-desert_loop", copy.name);
        Assert.Equal("season_2", cup.name);
        // When no name matches, the result is null and index ends at 9, the total number of tracks
        // checked.
        Assert.Null(Campaign.GetTrackByName("10-moon", out index));
        Assert.Equal(9, index);
        // The ID is one-based over the campaign: cup 2, track 1 is 2 * 3 + 1 + 1 = 8.
        Assert.Equal(8, Campaign.GetTrackIDByNum(0, 2, 1));

        // True only once every cup of campaign 0 is marked won.
        Assert.False(Campaign.IsAllCupsWon());
        foreach (Cup each in Campaign.GetCompaingByNum(0).cups)
        {
            each.isWin = true;
        }
        Assert.True(Campaign.IsAllCupsWon());
    }
}
