using System;

/// <summary>
/// A track of a cup. name and scene_name are kept equal: GetTrackByName matches scene_name while its
/// callers pass name.
/// </summary>
[Serializable]
public class Track
{
    public string name;
    public string scene_name;
    public bool isLocked;
    public bool isWin;

    /// <summary>Coins for 1st place; lower places get a fraction of it.</summary>
    public int cashPrize;

    /// <summary>Best lap, seconds.</summary>
    public float bestLapTime;

    /// <summary>Best race, seconds (saved as TrackSaver.raceTime).</summary>
    public float bestRaceTime;

    /// <summary>Best finishing place, 1-based; 0 while the track has no result.</summary>
    public int finishPosition;

    public int[] opponents;

    public Track Clone()
    {
        Track copy = (Track)MemberwiseClone();
        copy.opponents = opponents == null ? null : (int[])opponents.Clone();
        return copy;
    }
}
