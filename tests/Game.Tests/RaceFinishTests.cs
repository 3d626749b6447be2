/*
 * Finishes races with RaceScene.Drive and checks what was saved. The save file is read back from
 * disk, and the campaign lock state and last progression event are compared. The result menus are
 * then clicked through. Opponents either stand still or outrun the player to force first or fourth
 * place.
 */
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using doodleRace;
using GA = GameAnalyticsSDK.GameAnalytics;

public class RaceFinishTests
{
    static Save Saved()
    {
        // Reads from disk, so the assertions see what was written, not the data held in memory.
        return JsonUtility.FromJson<Save>(File.ReadAllText(GlobalSettings.File_save));
    }

    static string Reported()
    {
        // Only the last progression event counts, whatever was reported before it.
        return GA.events.Last(e => e.kind == "progression").ToString();
    }

    [Fact]
    public void AWinSavesTheResultUnlocksTheNextTrackAndShowsTheResultTable()
    {
        GameRun.Start();
        // Two parked opponents and two laps mean the player wins, and the best lap must be shorter
        // than the whole race time.
        RaceScene race = RaceScene.Load("01-tutorial", 2, 2);
        race.Drive();
        Racer racer = race.player.GetAI().racer;
        Assert.Same(racer, ShareData.playerRacer);
        Assert.Equal(1, racer.finishPosition);
        Assert.True(racer.bestLapTime > 0f && racer.bestLapTime < racer.raceTime);
        TrackSaver saved = Saved().tracks.Single();
        Assert.Equal(("01-tutorial", 1, racer.bestLapTime, racer.raceTime), (saved.name, saved.finishPosition, saved.bestLapTime, saved.raceTime));
        // progressTrack moves from 0 to 1, and the next track unlocks.
        Assert.Equal(1, Saved().progressTrack);
        Assert.False(CompaingControl.Instance.GetTrackByName("02-country_road").isLocked);
        Assert.Equal("progression(Complete, season_1, 01-tutorial, 1)", Reported());
        Assert.True(race.menu.resultTable.gameObject.activeSelf && !race.menu.pausePanel.visible);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AFourthPlaceKeepsTheBetterTimesAndPlaceAndMovesNoProgress()
    {
        GameRun.Start();
        RaceScene race = RaceScene.Load("01-tutorial", 3, 1);
        Track track = ShareData.loadedTrack;
        // Pre-set records of 1 second and second place beat anything driven here, so the save
        // keeps them.
        track.bestLapTime = track.bestRaceTime = 1f;
        track.finishPosition = 2;
        // Opponents at 60 units a second outrun the player's 40, so the player ends fourth.
        race.Drive(60f);
        Assert.Equal(4, ShareData.playerRacer.finishPosition);
        Assert.Equal(new[] { 1, 2, 3 }, race.opponents.Select(car => car.GetAI().racer.finishPosition).OrderBy(p => p));
        TrackSaver saved = Saved().tracks.Single();
        Assert.Equal((2, 1f, 1f), (saved.finishPosition, saved.bestLapTime, saved.raceTime));
        Assert.False(ShareData.playerRacer.RacerAchievements.IsBestLap || track.isWin);
        Assert.Equal(0, Saved().progressTrack);
        Assert.True(CompaingControl.Instance.GetTrackByName("02-country_road").isLocked);
        Assert.Equal("progression(Complete, season_1, 01-tutorial, 4)", Reported());
    }

    [Fact]
    public void WinningTheCupsLastTrackWinsTheCupAndSavesItAsASeason()
    {
        GameRun.Start();
        SettingManager.instance.init();
        SettingManager.data.everyplayRecordEnabled = true;
        // Track index 2 is 03-mouses_ear, the cup's last track; winning it wins the cup while
        // progressTrack stays 2.
        GameSaver.GameSave.progressTrack = 2;
        RaceScene race = RaceScene.Load("03-mouses_ear", 1, 1);
        race.Drive();
        Assert.Equal(1, ShareData.playerRacer.finishPosition);
        Assert.True(ShareData.curSeason.isWin && !ShareData.curSeason.IsAwardReceived);
        Assert.Equal("season_1", Saved().seasons.Single().name);
        Assert.Equal(2, Saved().progressTrack);
        Host.Frame();
        Assert.False(Everyplay.IsRecording());

        // Through the results: with only an interstitial loaded the banner shows it, and Next goes for the cup's prize.
        AdMobDecorator.instance.requestInterstitial();
        race.menu.resultTable.nextButtonClick();
        // The waits let each result screen run before its Next button is clicked; the interstitial
        // must be shown exactly once along the way.
        Host.Run(6f);
        race.menu.resultProfit.nextButtonClick();
        Host.Run(3f);
        Assert.Equal(1, AdMobDecorator.instance.interstitialShowCount);
        // The loader is registered before the last Next so the move to DailyBonus can pass through
        // it.
        Host.RegisterScene("Loader", MenuScenes.BuildLoader);
        race.menu.resultBanner.nextButtonClick();
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "DailyBonus", 4f));
        Assert.Empty(Host.errors);
    }
}
