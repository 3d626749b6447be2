using System;

/// <summary>
/// A car of the database with the player's state of it. The base stats come from the data; the cur*
/// stats are the base plus the upgrade levels bought (CarManager keeps them up to date). Two level
/// fields are spelled "Upgarde" and two "Upgrade"; the callers use both spellings.
/// </summary>
[Serializable]
public class CarSlot
{
    /// <summary>
    /// "Car_Name" is the placeholder a fresh, not yet chosen slot carries (Garage replaces it).
    /// </summary>
    public string name = "Car_Name";
    public string prefabName;

    /// <summary>Price: >= 0 coins, &lt; 0 beads (its absolute value).</summary>
    public int price;
    public bool bought;

    public float handling;
    public float acceleration;
    public float speed;
    public float robustness;

    public float curHandling;
    public float curAcceleration;
    public float curSpeed;
    public float curRobustness;

    /// <summary>Levels bought; each indexes its table for the next level's price.</summary>
    public int curAccelerationUpgardePoint;
    public int curHandlingUpgardePoint;
    public int curSpeedUpgradePoint;
    public int curRobustnessUpgradePoint;

    public CarUpgrade[] accelerationUpgrades;
    public CarUpgrade[] handlingUpgrades;
    public CarUpgrade[] speedUpgrades;
    public CarUpgrade[] robustnessUpgrades;
}
