using UnityEngine;
using UnityEngine.UI;
using doodleRace;
using branoren;

/// <summary>
/// Track list of one cup of campaign 0, opened by the garage's Race button. Each row (one per
/// track slot) has the children "Number" (Text), "Lock", "Active" and "Highlight"; rows beyond the
/// cup's tracks hide. A track is playable when it is unlocked, or when it is at or before the saved
/// progress.
/// </summary>
public class TrackListVew : MonoBehaviour
{
    public Text cupNameText;
    public Transform[] rows;

    private Cup _cup = null;
    private int _cupIndex = 0;

    public void open()
    {
        gameObject.SetActive(true);
    }

    public void SetCup(int cupIndex)
    {
        _cupIndex = cupIndex;
        _cup = CompaingControl.Instance.GetCupByNum(0, cupIndex);

        cupNameText.text = LocaleManager.getString(_cup.name);

        for (int i = 0; i < rows.Length; i++)
        {
            Transform row = rows[i];
            if (i >= _cup.tracks.Length)
            {
                row.gameObject.SetActive(false);
                continue;
            }

            row.gameObject.SetActive(true);
            row.Find("Number").GetComponent<Text>().text = CompaingControl.Instance.GetTrackIDByNum(0, cupIndex, i).ToString();
            row.Find("Lock").gameObject.SetActive(!isPlayable(i));
            row.Find("Active").gameObject.SetActive(false);
            row.Find("Highlight").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Marks track trackIndex of the shown cup as the current one.
    /// </summary>
    public void SetActiveTrack(int trackIndex)
    {
        setMarker("Active", trackIndex);
    }

    public void HighlightTrack(int trackIndex)
    {
        setMarker("Highlight", trackIndex);
    }

    /// <summary>
    /// A playable track becomes the race: the shown cup and the track are shared with the race scene,
    /// which loads through the loading screen. A locked one only clicks.
    /// </summary>
    public void selectTrack(int index)
    {
        SoundPlayer.instance.play("ButtonClick");

        if (_cup == null || index < 0 || index >= _cup.tracks.Length || !isPlayable(index))
        {
            return;
        }

        Track track = _cup.tracks[index];
        ShareData.curSeason = _cup;
        ShareData.loadedTrack = track;

        Loader.loadScene(track.scene_name);
    }

    private bool isPlayable(int trackIndex)
    {
        if (!_cup.tracks[trackIndex].isLocked)
        {
            return true;
        }

        int progressCup = GameSaver.GameSave.progressCup;
        int progressTrack = GameSaver.GameSave.progressTrack;
        return _cupIndex < progressCup || (_cupIndex == progressCup && trackIndex <= progressTrack);
    }

    private void setMarker(string markerName, int trackIndex)
    {
        for (int i = 0; i < rows.Length; i++)
        {
            Transform marker = rows[i].Find(markerName);
            marker.gameObject.SetActive(i == trackIndex && _cup != null && i < _cup.tracks.Length);
        }
    }
}
