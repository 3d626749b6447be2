/// <summary>
/// One participant of a race: its AI, its progress (laps, checkpoints, times) and its result.
/// </summary>
public class Racer {

    /// <summary>
    /// Kept one behind the AI's path waypoint index by the AI.
    /// </summary>
    public int checkPointNum;

    public bool finished;

    public AI ai;

    public float difficult;

    /// <summary>
    /// Final place, 1-based, in order of finish; 0 until finished.
    /// </summary>
    public int finishPosition;

    public RacerAchievements RacerAchievements = new RacerAchievements();

    /// <summary>
    /// Laps completed.
    /// </summary>
    public int lap;

    /// <summary>
    /// The path waypoint of the racer's last checkpoint.
    /// </summary>
    public int lastWaypoint;

    /// <summary>
    /// Time.time at which the current lap started.
    /// </summary>
    public float lapStartTime;

    /// <summary>
    /// Best lap of this race in seconds; 0 until a lap is completed.
    /// </summary>
    public float bestLapTime;

    /// <summary>
    /// Sum of the completed laps' times in seconds.
    /// </summary>
    public float raceTime;

}
