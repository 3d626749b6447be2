using System;
using UnityEngine;

/// <summary>
/// A cup, also called a season: its name is the save's SeasonSaver.name and a locale key.
/// </summary>
[Serializable]
public class Cup
{
    public string name;
    public Track[] tracks;
    public bool isLocked;
    public bool isWin;

    /// <summary>True once the won cup's cash prize has been paid.</summary>
    public bool IsAwardReceived;

    public int cashPrize;

    /// <summary>
    /// AI rubber band: x is the largest distance gap counted, y and z the coefficients at the gap's
    /// two ends.
    /// </summary>
    public Vector3 aiCheatFactor;

    /// <summary>
    /// Deep copy: the tracks are cloned too.
    /// </summary>
    public Cup Clone()
    {
        Cup copy = (Cup)MemberwiseClone();
        if (tracks != null)
        {
            copy.tracks = new Track[tracks.Length];
            for (int i = 0; i < tracks.Length; i++)
            {
                copy.tracks[i] = tracks[i] == null ? null : tracks[i].Clone();
            }
        }
        return copy;
    }
}
