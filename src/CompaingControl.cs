/*
 * Keeps campaign progress in one shared instance: the campaign list loaded from the resource data,
 * the current campaign index, and each campaign's curCup and curTrack cursors. Navigation and
 * unlock methods move these cursors, and UnlockNextTrack falls through to UnlockNextCup and then
 * UnlockNextCompaing at the end of each level. SetSaveData replaces the list with clones and
 * copies saved wins and track records onto them by name. Listing all tracks, name and ID lookups,
 * medal counts and the all-cups check read only campaign 0.
 */
using System.Collections.Generic;

public class CompaingControl
{
    /// <summary>
    /// Created on the first read of Instance; the constructor is private, so that getter is the
    /// only way to get an instance.
    /// </summary>
    private static CompaingControl _instance = null;
    [UnityEngine.HideInInspector]
    public int curCompaingNum;

    List<Compaing> compaings = new List<Compaing>();
    
    private CompaingControl()
    {
        // Loads the list once, on first access of Instance; SetSaveData later swaps it for clones.
        compaings = DataManager.GetCompaings();
    }

    public static CompaingControl Instance
    {
        get
        {
            if (_instance == null)
            {
                return _instance = new CompaingControl();
            }
            return _instance;
        }
    }

    public Track GetCurTrack()
    {
        // Reads the current campaign's curCup and curTrack; either one out of range for its array
        // throws.
        return GetCurCup().tracks[GetCurCompaing().curTrack];
    }

    public Cup GetCurCup()
    {
        return GetCurCompaing().cups[GetCurCompaing().curCup];
    }

    public Track GetNextTrack()
    {
        // Moves forward within the current cup only: with 4 tracks and curTrack 3 it returns null
        // and leaves curTrack at 3. Lock state is not changed.
        if (GetCurCompaing().curTrack < GetCurCup().tracks.Length - 1)
        {
            GetCurCompaing().curTrack++;
            return GetCurCup().tracks[GetCurCompaing().curTrack];
        }
        return null;
    }

    public Cup GetNextCup()
    {
        // Steps to the next cup and wraps from the last back to 0, so with 3 cups, 2 goes to 0.
        // Lock state is not checked and curTrack is left as it was.
        if (GetCurCompaing().curCup < GetCurCompaing().cups.Length - 1)
        {
            GetCurCompaing().curCup++;
        }
        else
        {
            GetCurCompaing().curCup = 0;
        }
        return GetCurCompaing().cups[GetCurCompaing().curCup];
    }

    public Cup GetPrevCup()
    {
        // Mirror of GetNextCup: from cup 0 it wraps to the last cup.
        if (GetCurCompaing().curCup > 0)
        {
            GetCurCompaing().curCup--;
        }
        else
        {
            GetCurCompaing().curCup = GetCurCompaing().cups.Length - 1;
        }
        return GetCurCup();
    }

    public List<Compaing> GetSaveData()
    {
        // Returns the live list rather than a copy, so changes made through it show up in every
        // getter.
        return compaings;
    }

    public void SetSaveData(Save save)
    {
        // Clones each campaign before applying the save, so the flags written below land on the
        // clones and not on the objects loaded at construction.
        List<Compaing> compaingsClone = new List<Compaing>();
        foreach (Compaing c in compaings)
        {
            compaingsClone.Add(c.Clone());
        }

        compaings = compaingsClone;

        curCompaingNum = save.progressCompaing;
        // The saved cup and track cursors are applied only to the saved campaign; the others keep
        // theirs.
        GetCompaingByNum(curCompaingNum).curCup = save.progressCup;
        GetCompaingByNum(curCompaingNum).curTrack = save.progressTrack;

        foreach (Compaing c in compaings)
        {
            foreach (Cup cup in c.cups)
            {
                // A cup counts as won when any saved season has its name; with duplicate names the
                // last match sets IsAwardReceived. Cups with no match keep their loaded values.
                foreach (SeasonSaver s in save.seasons)
                {
                    if (s.name == cup.name)
                    {
                        cup.isWin = true;
                        cup.IsAwardReceived = s.IsAwardReceived;
                    }
                }

                foreach (Track track in cup.tracks)
                {
                    // A track named in the save is unlocked and gets its best times, finish
                    // position and opponents; unmatched tracks are left untouched.
                    foreach (TrackSaver s in save.tracks)
                    {
                        if (s.name == track.name)
                        {
                            track.isLocked = false;
                            track.bestLapTime = s.bestLapTime;
                            track.bestRaceTime = s.raceTime;
                            track.finishPosition = s.finishPosition;
                            track.opponents = s.opponents;
                        }
                    }
                }
            }
        }

    }

    public void UnlockNextCompaing()
    {
        UnityEngine.Debug.Log("UnlockNextCompaing");

        // At the last campaign nothing changes. Otherwise the next campaign becomes current, and
        // it and its first cup are unlocked; curTrack and track locks are left as they are.
        if (curCompaingNum < compaings.Count - 1)
        {
            curCompaingNum++;
            compaings[curCompaingNum].isLocked = false;
            if (compaings[curCompaingNum].cups.Length > 0)
            {
                compaings[curCompaingNum].cups[0].isLocked = false;
                compaings[curCompaingNum].curCup = 0;
            }
        }
    }

    public void UnlockNextCup()
    {
        // The next cup becomes current, and its first track is unlocked and selected, which
        // requires that cup to have at least one track. Past the last cup, control passes to
        // UnlockNextCompaing.
        if (GetCurCompaing().curCup < GetCurCompaing().cups.Length - 1)
        {
            GetCurCompaing().curCup++;
            GetCurCompaing().cups[GetCurCompaing().curCup].isLocked = false;
            GetCurCompaing().curTrack = 0;
            GetCurCup().tracks[0].isLocked = false;

            UnityEngine.Debug.Log("UnlockNextCup " + GetCurCompaing().cups[GetCurCompaing().curCup].name);
        }
        else
        {
            UnlockNextCompaing();
        }
    }

    public void UnlockNextTrack()
    {
        // Example: in a cup of 4 tracks, curTrack 1 moves to 2 and unlocks that track; with
        // curTrack 3 the unlock moves on to the next cup.
        if (GetCurCompaing().curTrack < GetCurCup().tracks.Length - 1)
        {
            GetCurCompaing().curTrack++;
            GetCurCup().tracks[GetCurCompaing().curTrack].isLocked = false;
        }
        else
        {
            UnlockNextCup();
        }
    }

    /// <summary>
    /// These setters store the index unchecked; a bad value surfaces later as an index exception in
    /// the getters.
    /// </summary>
    public void SetCurentCompaing(int compaingNum)
    {
        curCompaingNum = compaingNum;
    }

    public void SetCurentCup(int cupNum)
    {
        // Sets the cursor on the current campaign, so call SetCurentCompaing first when switching
        // campaigns.
        GetCurCompaing().curCup = cupNum;
    }

    public void SetCurentTrack(int track)
    {
        GetCurCompaing().curTrack = track;
    }

    public Compaing GetCurCompaing()
    {
        return compaings[curCompaingNum];
    }

    public Compaing GetCompaingByNum(int compaingNum)
    {
        return compaings[compaingNum];
    }

    public Cup GetCupByNum(int compaingNum, int cupNum)
    {
        return GetCompaingByNum(compaingNum).cups[cupNum];
    }

    public Track GetTrackByNum(int compaingNum, int cupNum, int trackNum)
    {
        return GetCupByNum(compaingNum, cupNum).tracks[trackNum];
    }

    public int GetTrackIDByNum(int compaingNum, int cupNum, int trackNum)
    {
        // The track is found in the given campaign, but its ID is its position in GetAllTracks,
        // which lists campaign 0 only.
        string name = GetTrackByNum(compaingNum, cupNum, trackNum).name;

        List<Track> tracks = GetAllTracks();
        int id = 0;

        foreach (Track t in tracks)
        {
            // Incremented before the compare, so IDs start at 1: with 4 tracks in cup 0, the
            // second track of cup 1 gets 6. The first name match wins, and no match gives -1.
            id++;
            if(t.name == name)
            {
                return id;
            }
        }

        return -1;
    }

    public List<Track> GetAllTracks()
    {
        List<Track> retVal = new List<Track>();
        // Concatenates the tracks of campaign 0's cups in cup order, then track order; this order
        // defines track IDs.
        for(int i = 0; i< GetCompaingByNum(0).cups.Length; i++) //  все кубки
        {
            retVal.AddRange(GetCupByNum(0, i).tracks); // все гонки
            
        }
        return retVal;
    }

    public void GetWinCups(string progressTrackName, out int gold, out int silver, out int copper)
    {
        gold = 0;
        silver = 0;
        copper = 0;
        List<Track> allTracks = GetAllTracks();

        // Medals are cumulative: a 1st place adds to gold, silver and copper, a 2nd adds to silver
        // and copper, and a 3rd adds to copper. Positions 1, 2, 3, 4 give gold 1, silver 2, copper
        // 3.
        foreach(Track t in allTracks)
        {
            if (t.finishPosition == 1)
            {
                gold = gold + 1;
                silver = silver + 1;
                copper = copper + 1;
            }
            else if (t.finishPosition == 2)
            {
                silver = silver + 1;
                copper = copper + 1;
            }
            else if (t.finishPosition == 3)
            {
                copper = copper + 1;
            }
            // Counting stops after the named track, which is itself counted; an unknown name
            // counts every track.
            if (t.name == progressTrackName)
            {
                return;
            }
        }

    }

    public Track GetTrackByName(string trackName)
    {
        int trackIndex;
        Cup cup;
        return GetTrackByName(trackName, out cup, out trackIndex);
    }

    public Track GetTrackByName(string trackName, out int index)
    {
        Cup cup;
        return GetTrackByName(trackName, out cup, out index);
    }

    public Track GetTrackByName(string trackName, out Cup cup)
    {
        int trackIndex;
        // Only this overload returns a Clone of the track; the others return the stored instance.
        // The ?. passes null through when nothing matches.
        return GetTrackByName(trackName, out cup, out trackIndex)?.Clone();
    }

    public Track GetTrackByName(string trackName, out Cup cup, out int trackIndex)
    {
        
        cup = null;
        // Matches on scene_name rather than name, in campaign 0 only. trackIndex counts tracks
        // visited from 1: with 3 tracks in cup 0, a match at the first track of cup 1 gives 4.
        // When nothing matches, cup is null and trackIndex is the total track count.
        trackIndex = 0;

        for (int c = 0; c < GetCompaingByNum(0).cups.Length; c++) // кубки
        {
            for(int t = 0; t < GetCupByNum(0, c).tracks.Length; t++ ) //трассы
            {
                trackIndex++;
                if (GetCupByNum(0, c).tracks[t].scene_name == trackName)
                {
                    cup = GetCupByNum(0, c);
                    return GetCupByNum(0, c).tracks[t];
                }
            }
        }
        return null;
    }

    public bool IsAllCupsWon()
    {
        // Checks campaign 0 only; with no cups the result is true.
        bool allWon = true;
        for (int c = 0; c < GetCompaingByNum(0).cups.Length; c++) // кубки
        {
            if(!GetCupByNum(0,c).isWin)
            {
                allWon = false;
            }
        }
        return allWon;
    }
}
