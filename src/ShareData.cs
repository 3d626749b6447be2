/// <summary>
/// State of the current race shared across scenes.
/// </summary>
public static class ShareData
{
    /// <summary>The current season (cup).</summary>
    public static Cup curSeason;

    /// <summary>The track being raced.</summary>
    public static Track loadedTrack;

    /// <summary>The player's racer of the last race.</summary>
    public static Racer playerRacer;
}
