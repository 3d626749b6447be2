/// <summary>
/// Which stat of a CarSlot an upgrade raises.
/// </summary>
public enum CarUpgradeType
{
    Acceleration,
    Handling,
    Speed,
    Robustness
}
