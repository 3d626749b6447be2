/// <summary>
/// A racer's bonus stats of one race, paid out on the result screen.
/// </summary>
public class RacerAchievements {

    /// <summary>
    /// Seconds the car moved vertically.
    /// </summary>
    public float AirTime;

    /// <summary>
    /// The race's best lap beat the track's stored best (or none was stored).
    /// </summary>
    public bool IsBestLap;

    /// <summary>
    /// Harmful obstacles (targets) hit.
    /// </summary>
    public int HitCount;

    /// <summary>
    /// Collisions with other cars.
    /// </summary>
    public int CrashCount;

    /// <summary>
    /// The race was finished with no crash and no hit.
    /// </summary>
    public bool IsEasyDriver;

}
