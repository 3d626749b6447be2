/*
 * Drives the race track through its start sequence, pause and resume, quitting, retiring and
 * recording, using the test host to step frames and game time. Each test calls Enter, which boots
 * a fresh install, loads the settings and then overrides them before the track loads, so the
 * overrides are what the scene reads. The class fields race and pause are set by Enter and must be
 * refreshed whenever the track reloads. Shown, Light, Started and Events read the panel, the
 * traffic lights, car control and analytics, and Leave checks the two-step trip through the loader
 * to the garage.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using doodleRace;
using GA = GameAnalyticsSDK.GameAnalytics;

public class RaceStartTests
{
    RaceScene race;
    PausePanel pause;

    /// <summary>A new install whose settings are loaded (as the start scene does), then the track is entered.</summary>
    void Enter(int charge = 10, int winning = 0, bool record = false)
    {
        // The order matters: the run and the Loader scene must exist before the track loads,
        // because leaving the track goes through Loader, and init must run before the data fields
        // are overridden or it would replace them.
        GameRun.Start();
        Host.RegisterScene("Loader", MenuScenes.BuildLoader);
        SettingManager.instance.init();
        SettingManager.data.charge = charge;
        SettingManager.data.winning = winning;
        // The chained assignment sets the recording flag and the face camera flag to the same
        // value.
        SettingManager.data.everyplayRecordEnabled = SettingManager.data.everyplayFaceCamEnabled = record;
        race = RaceScene.Load();
        pause = race.menu.pausePanel;
    }

    /// <summary>
    /// Uses activeSelf, so a child counts as shown from its own flag even when a parent is hidden;
    /// Find throws if the path is missing.
    /// </summary>
    bool Shown(string path) { return pause.transform.Find(path).gameObject.activeSelf; }
    float Light(int i) { return pause.transform.Find("TrafficLights/ColorLine/Light_" + i).localScale.x; }
    /// <summary>
    /// The race counts as started only when every opponent and the player are under control.
    /// </summary>
    bool Started() { return race.opponents.Concat(new[] { race.player }).All(car => car.GetAI().isControlled); }
    /// <summary>
    /// Counts analytics events whose text contains the fragment, so a short fragment such as "Fail"
    /// matches every event that contains it.
    /// </summary>
    int Events(string text) { return GA.events.Count(e => e.ToString().Contains(text)); }

    void Leave(System.Action ok)
    {
        ok();
        // The Loader must be reached within 1 s of the click and the Garage within 3.5 s after
        // that.
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Loader", 1f));
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Garage", 3.5f));
    }

    [Fact]
    public void EnteringSpendsAChargeBanksTheWinningsAndTheLightsStartTheRace()
    {
        Enter(winning: 40);
        Host.Frame();
        // Entering with charge 10 and winning 40 gives charge 9, coins 0 + 40 = 40, winning reset
        // to 0, and both session counters at 1.
        Assert.Equal(new[] { 9, 40, 0, 1, 1 }, new[] { SettingManager.data.charge, SettingManager.data.coins, SettingManager.data.winning, SettingManager.data.gameSessionOverall, SettingManager.data.gameSessionCount });
        for (int i = 1; i <= 3; i++)
        {
            Assert.True(Host.RunUntil(() => Host.log.Exists(line => line.Contains("SoundPlayer::play(): TrafficLight_" + i)), 2f));
            // When light i sounds, the light before it is already at full scale 1 and the one
            // after is still at 0, so the lights fill in order.
            Assert.True((i == 1 || Light(i - 1) == 1f) && (i == 3 || Light(i + 1) == 0f));
            Assert.False(Started());
            Assert.False(Shown("PauseButton"));
        }
        // Control is handed to the cars within 1 s of the third light, and only then does the
        // pause button appear.
        Assert.True(Host.RunUntil(Started, 1f));
        Assert.Equal(1f, AudioListener.volume);
        Assert.True(Shown("PauseButton"));
        Assert.False(Shown("TrafficLights"));
        Host.Run(5f);
        // The banked winnings are reported once as a coin source with the amount 40.
        Assert.Equal(1, Events("Source, Coins, 40"));
        Assert.Equal(1, Events("progression(Start, season_1, 02-country_road)"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AnEmptyBatteryStaysEmptyAndNoWinningsAreReported()
    {
        Enter(charge: 0);
        Host.Frame();
        Assert.Equal(new[] { 0, 0, 1 }, new[] { SettingManager.data.charge, SettingManager.data.coins, SettingManager.data.gameSessionCount });
        // With no charge left nothing is banked, so no coin source event is sent.
        Assert.Equal(0, Events("Source"));
    }

    [Fact]
    public void PauseFreezesTimeAndResumeCountsDownBeforeTimeRuns()
    {
        Enter();
        Host.Run(0.5f);
        Host.PressKey(KeyCode.Escape);
        // Pausing during the countdown does not stop time; timeScale stays 1 until the cars start,
        // and only then does it drop to 0.
        pause.forcePause();
        Host.Frame();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Host.RunUntil(Started, 5f));
        Assert.Equal(0f, Time.timeScale);
        // While paused the panel shows the button row of the traffic lights, not the white line,
        // and hides the pause button.
        Assert.True(Shown("TrafficLights/ButtonLine") && !Shown("TrafficLights/WhiteLine") && !Shown("PauseButton"));

        pause.resumeButtonClick();
        Host.Run(1.5f);
        // After resume, time stays frozen for at least 1.5 s while the colour lights count down
        // again, and runs within 3 s more.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("TrafficLights/ColorLine"));
        Assert.True(Host.RunUntil(() => Time.timeScale == 1f, 3f));
        Assert.True(Shown("PauseButton") && !Shown("TrafficLights"));

        // Escape toggles pausing: the first press freezes time and the second resumes through the
        // same countdown.
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(0f, Time.timeScale);
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.True(Host.RunUntil(() => Time.timeScale == 1f, 3f));

        // The application losing focus pauses the game immediately, with no frame in between.
        Host.SendApplicationPause(true);
        Assert.Equal(0f, Time.timeScale);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void QuitAsksFirstThenReportsTheFailAndGoesToTheGarage()
    {
        Enter();
        Assert.True(Host.RunUntil(Started, 5f));
        pause.pauseButtonClick();
        pause.quitButtonClick();
        // The quit confirmation replaces the traffic lights panel.
        Assert.True(Shown("QuitConfirmation") && !Shown("TrafficLights"));
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        // Escape closes only the confirmation and returns to the paused panel, so time stays at 0.
        Assert.True(!Shown("QuitConfirmation") && Shown("TrafficLights"));
        Assert.Equal(0f, Time.timeScale);

        pause.quitButtonClick();
        // A quit click right after the confirmation closes opens nothing; after 0.7 s the next
        // click opens it again.
        Assert.False(Shown("QuitConfirmation"));
        Host.Run(0.7f);
        pause.quitButtonClick();
        // Fail is reported only when the quit is confirmed, not when the confirmation opens.
        Assert.Equal(0, Events("Fail"));
        Leave(pause.transform.Find("QuitConfirmation").GetComponent<ConfirmationPanel>().okButtonClick);
        Assert.Equal(1, Events("progression(Fail, season_1, 02-country_road, -1)"));
    }

    [Fact]
    public void RetireReplaysTheTrackWhileChargeIsLeftElseGoesToTheGarage()
    {
        Enter(charge: 2);
        // Starting with charge 2, entering spends one, so the first pass sees charge 1 and the
        // replay spends the last, giving 0 on the second pass.
        for (int charge = 1; charge >= 0; charge--)
        {
            Assert.True(Host.RunUntil(Started, 5f));
            Assert.Equal(charge, SettingManager.data.charge);
            // The track reloads on retire, so the panel must be looked up again on each pass.
            pause = race.menu.pausePanel;
            pause.pauseButtonClick();
            pause.retireButtonClick();
            Assert.True(Shown("RetireConfirmation") && !Shown("TrafficLights"));
            // With charge left the confirmation offers a retry; with none it shows the charge
            // option, and confirming leaves for the garage.
            Assert.Equal(charge > 0, Shown("RetireConfirmation/Retire"));
            Assert.Equal(charge == 0, Shown("RetireConfirmation/Charge"));
            ConfirmationPanel retire = pause.transform.Find("RetireConfirmation").GetComponent<ConfirmationPanel>();
            if (charge > 0)
            {
                retire.okButtonClick();
                // Losing control of the player is the sign that the track is being reloaded; the
                // same track is then still active.
                Assert.True(Host.RunUntil(() => !race.player.GetAI().isControlled, 1f));
                Assert.Equal("02-country_road", SceneManager.GetActiveScene().name);
            }
            else
            {
                Leave(retire.okButtonClick);
            }
        }
        // Each retire is reported as a Fail, one per pass.
        Assert.Equal(2, Events("Fail"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void RecordingRunsFromEntryToLeavingAndMousesEarAsksToTurnItOn()
    {
        Enter(record: true);
        // Recording and the face camera session both start on entry when both flags are on, and
        // both stop when the garage loads.
        Assert.True(Everyplay.IsRecording() && Everyplay.FaceCamIsSessionRunning());
        Host.Run(1f);
        Host.LoadScene("Garage");
        Assert.False(Everyplay.IsRecording() || Everyplay.FaceCamIsSessionRunning());

        SettingManager.data.everyplayRecordEnabled = false;
        SettingManager.data.everyplayFaceCamEnabled = true;
        // With recording off but the face camera on, entering this track leads to the prompt to
        // turn recording on.
        race = RaceScene.Load("03-mouses_ear");
        pause = race.menu.pausePanel;
        Host.Run(0.5f);
        // The prompt appears between 0.5 and 0.7 s after the track loads.
        Assert.Empty(Prime31.EtceteraAndroid.alerts);
        Host.Run(0.2f);
        Assert.Equal("Record your races", Prime31.EtceteraAndroid.alerts.Single().title);
        Assert.True(Host.RunUntil(Started, 5f));
        // The open prompt keeps time frozen after the cars start.
        Assert.Equal(0f, Time.timeScale);

        Prime31.EtceteraAndroidManager.alertButtonClicked("No");
        // Answering No leaves recording off; answering Yes turns the setting on and starts
        // recording with the face camera.
        Assert.False(SettingManager.data.everyplayRecordEnabled || Everyplay.IsRecording());
        Prime31.EtceteraAndroidManager.alertButtonClicked("Yes");
        Assert.True(SettingManager.data.everyplayRecordEnabled && Everyplay.IsRecording() && Everyplay.FaceCamIsSessionRunning());
        Assert.Empty(Host.errors);
    }
}
