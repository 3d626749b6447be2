using System.Collections.Generic;
using UnityEngine;
using doodleRace;

/// <summary>
/// Race controller on the race scene's root: takes one racer per AI car of the scene, sets their
/// path and difficulty, hands the player's car to the controls, counts laps and places, and at the
/// player's finish saves the result and shows the result table.
/// </summary>
public class RaceManager : MonoBehaviour {

    public GraphPath GraphPath;

    public int laps = 3;

    [HideInInspector]
    public Racer playerRacer;

    [HideInInspector]
    public List<Racer> racers = new List<Racer>();

    private List<Waypoint> _lap;

    private float _lapLength;

    private int _finishedCount;

    public int LapsCount() {
        return laps;
    }

    /// <summary>
    /// Remaining path distance to the finish: the laps still to start plus what is left of the
    /// current one; 0 once finished.
    /// </summary>
    public float GetDistToEndRace(Racer racer) {
        if(racer.finished) {
            return 0f;
        }

        return (laps - racer.lap - 1) * _lapLength + racer.ai.DistToEndLap();
    }

    private void Awake() {
        _lap = GraphPath.GetLapPath(false, true);
        TrackPath path = new TrackPath();
        path.SetWaypoints(_lap);
        _lapLength = path.GetLenghtPath();

        Obstacle[] obstacles = Object.FindObjectsOfType<Obstacle>();

        racers = new List<Racer>();
        foreach(AI ai in Object.FindObjectsOfType<AI>()) {
            Racer racer = new Racer();
            racer.ai = ai;
            racer.difficult = ai.difficult;
            ai.racer = racer;
            // The scene sets each AI's difficulty; this derives its driving settings from it.
            ai.SetAiDifficalt(ai.difficult);
            ai.SetPath(_lap);

            // An AI the scene gave no neighbours steers round (and into) every obstacle of the
            // scene, cars included.
            if(ai.neighbors == null || ai.neighbors.Count == 0) {
                ai.neighbors = new List<Obstacle>(obstacles);
            }

            ai.OnCheckPoint += OnCheckPoint;
            AI stuck = ai;
            ai.OnHelpMe += () => OnHelpMe(stuck);

            if(ai.isPlayer) {
                playerRacer = racer;
            }

            racers.Add(racer);
        }
    }

    /// <summary>
    /// Gives the player's car the garage's chosen slot (when the save names an owned car) and hands
    /// the car to the scene's controls.
    /// </summary>
    private void Start() {
        Car car = playerRacer.ai.GetCar();

        CarSlot slot = CarManager.Instance.FindPlayerCarSlotByCarName(GameSaver.GameSave.car);
        if(slot != null) {
            car.carslot = slot;
        }

        Object.FindObjectOfType<ControlController>().Init(car);
    }

    /// <summary>
    /// Puts a stuck computer car back on its path: at its current path waypoint, facing the next
    /// one, with the AI's waypoint trackers reset there.
    /// </summary>
    private void OnHelpMe(AI ai) {
        int index = ai.currentPathWaypoint;
        Waypoint waypoint = _lap[index];
        Vector3 ahead = _lap[(index + 1) % _lap.Count].transform.position - waypoint.transform.position;
        ahead.y = 0f;

        ai.transform.position = waypoint.transform.position;
        if(ahead.sqrMagnitude > 1E-06f) {
            ai.transform.rotation = Quaternion.LookRotation(ahead);
        }

        ai.SetPath(_lap, waypoint);
    }

    /// <summary>
    /// A lap ends when the racer's path waypoint wraps to 0 after its previous checkpoint was past
    /// the middle of the lap; the checkpoint at waypoint 0 right at the start does not count.
    /// </summary>
    private void OnCheckPoint(AI ai) {
        Racer racer = ai.racer;
        if(racer == null || racer.finished) {
            return;
        }

        int waypoint = ai.currentPathWaypoint;
        bool lapDone = waypoint == 0 && racer.lastWaypoint * 2 >= _lap.Count;
        racer.lastWaypoint = waypoint;

        if(lapDone) {
            CompleteLap(racer);
        }
    }

    private void CompleteLap(Racer racer) {
        float lapTime = Time.time - racer.lapStartTime;
        racer.lapStartTime = Time.time;
        racer.raceTime += lapTime;
        if(racer.bestLapTime <= 0f || lapTime < racer.bestLapTime) {
            racer.bestLapTime = lapTime;
        }

        racer.lap++;
        if(racer.lap >= laps) {
            Finish(racer);
        }
    }

    /// <summary>
    /// Places are given in order of finish.
    /// </summary>
    private void Finish(Racer racer) {
        racer.finished = true;
        _finishedCount++;
        racer.finishPosition = _finishedCount;

        if(racer == playerRacer) {
            PlayerFinish(racer);
        }
    }

    /// <summary>
    /// Keeps the track's best lap, race time and place, saves them, and for a place of 1 to 3 wins
    /// the track; a win on the saved progress track unlocks the next track and moves the saved
    /// progress to it, or on the cup's last track wins the cup (progress stays on that cup until its
    /// prize is collected in the daily-gift scene). Then saves, reports the race and shows the result
    /// table.
    /// </summary>
    private void PlayerFinish(Racer racer) {
        int place = racer.finishPosition;
        RacerAchievements achievements = racer.RacerAchievements;
        ShareData.playerRacer = racer;

        Track track = ShareData.loadedTrack;
        achievements.IsBestLap = track.bestLapTime <= 0f || racer.bestLapTime < track.bestLapTime;
        if(achievements.IsBestLap) {
            track.bestLapTime = racer.bestLapTime;
        }

        if(track.bestRaceTime <= 0f || racer.raceTime < track.bestRaceTime) {
            track.bestRaceTime = racer.raceTime;
        }

        if(track.finishPosition == 0 || place < track.finishPosition) {
            track.finishPosition = place;
        }

        achievements.IsEasyDriver = achievements.CrashCount == 0 && achievements.HitCount == 0;
        GameSaver.SaveTrack(track);

        if(place >= 1 && place <= 3) {
            track.isWin = true;
            AdvanceProgress(track);
        }

        GameSaver.SaveGame();
        AnalyticsDecorator.instance.completeRace(ShareData.curSeason.name, track.scene_name, place);

        GrandPrix grandPrix = (GrandPrix)Level.instance;
        grandPrix.finish();
        grandPrix.gameMenu.resultTable.gameObject.SetActive(true);
    }

    /// <summary>
    /// Only a win on the saved progress track moves the progress.
    /// </summary>
    private void AdvanceProgress(Track track) {
        Save save = GameSaver.GameSave;
        CompaingControl control = CompaingControl.Instance;

        Track progressTrack = control.GetTrackByNum(save.progressCompaing, save.progressCup, save.progressTrack);
        if(progressTrack.name != track.name) {
            return;
        }

        control.SetCurentCompaing(save.progressCompaing);
        control.SetCurentCup(save.progressCup);
        control.SetCurentTrack(save.progressTrack);

        Cup cup = control.GetCurCup();
        if(save.progressTrack >= cup.tracks.Length - 1) {
            cup.isWin = true;
            GameSaver.SaveSeason(cup);
            // The result screen sends a won cup with its prize not collected to the daily-gift scene.
            ShareData.curSeason = cup;
        } else {
            control.UnlockNextTrack();
            save.progressCompaing = control.curCompaingNum;
            save.progressCup = control.GetCurCompaing().curCup;
            save.progressTrack = control.GetCurCompaing().curTrack;
        }
    }

}
