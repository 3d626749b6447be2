/*
 * Defines the save model: car, track and season records gathered into one Save object, which
 * JsonUtility writes to GlobalSettings.File_save. GameSaver holds a single static Save that the
 * GameSave getter creates lazily. If no file exists, a fresh Save is written and read back.
 * Otherwise the car base is loaded first, then the file, and the result is handed to CarManager
 * and CompaingControl. SaveTrack, SaveSeason and SaveCar only add or update records by name in
 * memory; a SaveGame call is needed to write them to disk.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class CarSlotSaver
{
    public string name;
    public int handlingUpgrade;
    public int accelerationUpgrade;
    public int speedUpgrade;
    public int robustnessUpgrade;
}

[Serializable]
public class TrackSaver
{
    public string name;
    public float bestLapTime;
    public float raceTime;
    public int finishPosition;
    public int[] opponents;
}
[Serializable]
public class SeasonSaver
{
    public string name;
    public bool IsAwardReceived;
}

[Serializable]
public class Save
{
    public List<TrackSaver> tracks;

    public List<SeasonSaver> seasons;

    public List<CarSlotSaver> cars = new List<CarSlotSaver>();

    public int progressCompaing;

    public int progressCup;

    public int progressTrack;

    public string car;
}


public class GameSaver : MonoBehaviour
{
    /// <summary>
    /// Null means nothing has been loaded yet; LoadGame and InitSave replace it wholesale.
    /// </summary>
    public static Save _gameSave;

    public static Save GameSave
    {
        get
        {
            // Any exception during creation or loading is only logged. The getter then returns
            // whatever _gameSave holds, which may be null, and tries again on the next access
            // while it stays null.
            if (_gameSave == null)
            {
                try
                {
                    if (!BinarySaver.FileExist(GlobalSettings.File_save))
                    {
                        CreateSave();
                    }
                    else
                    {
                        // The car base is loaded before the save, so CarManager already holds its
                        // cars when LoadGame passes it the saved car records. The create branch
                        // skips this step.
                        CarManager.Instance.LoadCarsBase();
                        LoadGame();
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Game wasn't loaded!        " + e);
                }
            }

            return _gameSave;
        }
    }

    public static void CreateSave()
    {
        InitSave();
    }

    public static void LoadGame()
    {
        doodleRace.AnalyticsDecorator.instance.assert(GlobalSettings.File_save != null, "LoadingGame", "incorrect save file name");

        // Replaces the in-memory save with what the file holds; if parsing yields null, neither
        // manager is given data and the assert below reports it.
        _gameSave = JsonUtility.FromJson<Save>(JSONSaver.Load(GlobalSettings.File_save));

        if (_gameSave != null)
        {
            // Cars are passed only when the list is present, while CompaingControl always receives
            // the whole save for its progress fields.
            if (_gameSave.cars != null) CarManager.Instance.SetSaveData(_gameSave.cars);
            CompaingControl.Instance.SetSaveData(_gameSave);
        }

        doodleRace.AnalyticsDecorator.instance.assert(_gameSave != null, "LoadingGame", "_gameSave is null");
    }

    public static void SaveGame()
    {
        // Writes the current static save; the overload below writes any Save given to it without
        // touching _gameSave.
        JSONSaver.Save(JsonUtility.ToJson(_gameSave), GlobalSettings.File_save);
    }

    public static void SaveGame(Save data)
    {
        JSONSaver.Save(JsonUtility.ToJson(data), GlobalSettings.File_save);
    }

    static void InitSave()
    {
        // An empty car name marks "no car chosen yet"; Garage.Init checks for exactly this value.
        _gameSave = new Save();
        _gameSave.car = string.Empty;
        // Written and then read back, so the static save becomes the deserialized copy and goes
        // through the same hand-off to the managers as a normal load.
        SaveGame(_gameSave);
        LoadGame();
        Debug.Log("Create SaveGame");
    }

    public static void SaveTrack(Track track)
    {
        // Updates the record in place on a name match, or appends a new one. raceTime takes the
        // track's bestRaceTime, and the opponents array is stored by reference, so later changes
        // to track.opponents show up in the save.
        TrackSaver saved = GameSave.tracks.Find(ts => ts.name == track.name);
        if (saved == null)
        {
            TrackSaver newTrack = new TrackSaver();
            newTrack.name = track.name;

            newTrack.bestLapTime = track.bestLapTime;
            newTrack.raceTime = track.bestRaceTime;
            newTrack.finishPosition = track.finishPosition;
            newTrack.opponents = track.opponents;

            GameSave.tracks.Add(newTrack);
        }
        else
        {
            saved.finishPosition = track.finishPosition;
            saved.bestLapTime = track.bestLapTime;
            saved.raceTime = track.bestRaceTime;
            saved.opponents = track.opponents;
        }
    }

    public static void SaveSeason(Cup cup)
    {
        // Same find-or-add by name as SaveTrack, carrying only the award flag.
        SeasonSaver saved = GameSave.seasons.Find(ss => ss.name == cup.name);
        if (saved == null)
        {
            SeasonSaver newSeason = new SeasonSaver();
            newSeason.name = cup.name;

            newSeason.IsAwardReceived = cup.IsAwardReceived;

            GameSave.seasons.Add(newSeason);
        }
        else
        {
            saved.IsAwardReceived = cup.IsAwardReceived;
        }
    }

    public static void SaveCar(CarSlot carSlot)
    {
        // Matches by slot name and stores the four current upgrade points. Ownership is not stored
        // in this record.
        CarSlotSaver saved = GameSave.cars.Find(cs => cs.name == carSlot.name);
        if (saved == null)
        {
            CarSlotSaver newCar = new CarSlotSaver();
            newCar.name = carSlot.name;

            newCar.handlingUpgrade = carSlot.curHandlingUpgardePoint;
            newCar.accelerationUpgrade = carSlot.curAccelerationUpgardePoint;
            newCar.speedUpgrade = carSlot.curSpeedUpgradePoint;
            newCar.robustnessUpgrade = carSlot.curRobustnessUpgradePoint;

            GameSave.cars.Add(newCar);
        }
        else
        {
            saved.handlingUpgrade = carSlot.curHandlingUpgardePoint;

            saved.accelerationUpgrade = carSlot.curAccelerationUpgardePoint;

            saved.speedUpgrade = carSlot.curSpeedUpgradePoint;

            saved.robustnessUpgrade = carSlot.curRobustnessUpgradePoint;
        }
    }
}
