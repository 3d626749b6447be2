/// <summary>
/// Holds the bundle version code and build number as fixed static values.
/// </summary>
public static class CurrentBundleVersion
{
    public readonly static int bundleVersionCode = 23;
    public readonly static string buildNumber    = "24";
}
