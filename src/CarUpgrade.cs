using System;

/// <summary>
/// One level of an upgrade table. price >= 0 is in coins, price &lt; 0 in beads (its absolute value).
/// </summary>
[Serializable]
public class CarUpgrade
{
    public int price;

    /// <summary>Added to the stat (0..1) once this level is bought.</summary>
    public float value;
}
