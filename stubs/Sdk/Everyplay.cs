// Stand-in for the Everyplay SDK (a gameplay recording service): keeps the recording and face-cam
// session flags, counts playback requests and logs one line per call.
using UnityEngine;

public static class Everyplay
{
    private static bool _recording = false;
    private static bool _faceCamSessionRunning = false;

    /// <summary>
    /// How many times the last recording was asked to play; a test may reset it.
    /// </summary>
    public static int playbackCount = 0;

    public static void StartRecording()
    {
        _recording = true;
        Debug.Log("Everyplay: StartRecording");
    }

    public static void StopRecording()
    {
        _recording = false;
        Debug.Log("Everyplay: StopRecording");
    }

    public static bool IsRecording()
    {
        return _recording;
    }

    public static void PlayLastRecording()
    {
        playbackCount++;
        Debug.Log("Everyplay: PlayLastRecording (" + playbackCount + ")");
    }

    public static void FaceCamStartSession()
    {
        _faceCamSessionRunning = true;
        Debug.Log("Everyplay: FaceCamStartSession");
    }

    public static void FaceCamStopSession()
    {
        _faceCamSessionRunning = false;
        Debug.Log("Everyplay: FaceCamStopSession");
    }

    public static bool FaceCamIsSessionRunning()
    {
        return _faceCamSessionRunning;
    }
}
