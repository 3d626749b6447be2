using System;

/// <summary>
/// A campaign: its cups in order and the player's position in it.
/// </summary>
[Serializable]
public class Compaing
{
    /// <summary>Index of the current cup in cups.</summary>
    public int curCup;

    /// <summary>Index of the current track in the current cup.</summary>
    public int curTrack;

    public bool isLocked;
    public Cup[] cups;

    /// <summary>
    /// Deep copy: the cups and their tracks are cloned, so save data applied to the copy leaves the
    /// loaded asset unchanged.
    /// </summary>
    public Compaing Clone()
    {
        Compaing copy = (Compaing)MemberwiseClone();
        if (cups != null)
        {
            copy.cups = new Cup[cups.Length];
            for (int i = 0; i < cups.Length; i++)
            {
                copy.cups[i] = cups[i] == null ? null : cups[i].Clone();
            }
        }
        return copy;
    }
}
