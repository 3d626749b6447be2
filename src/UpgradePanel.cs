using System;
using UnityEngine;
using UnityEngine.UI;
using branoren;

/// <summary>
/// Garage upgrade row of one stat: the slot's level and the price of the next level, and a "+"
/// button. The current level indexes the upgrade table, so a level equal to the table's length
/// means the table is exhausted.
/// </summary>
public class UpgradePanel : MonoBehaviour
{
    public CarUpgradeType type;
    public Text levelText;
    public Text priceText;
    public Button addButton;

    public event EventHandler OnAddUpgrade;

    /// <summary>
    /// The button shows only for a bought car whose table has a next level. A negative (bead)
    /// price is shown as its absolute value.
    /// </summary>
    public CarSlot CarSlot
    {
        set
        {
            int level;
            int nextPrice;
            bool hasNext = getLevel(value, out level, out nextPrice);

            levelText.text = level.ToString();
            priceText.text = hasNext ? NumberFormatter.format(Math.Abs(nextPrice)) : string.Empty;
            addButton.gameObject.SetActive(value.bought && hasNext);
        }
    }

    public void addButtonClick()
    {
        if (OnAddUpgrade != null)
        {
            OnAddUpgrade(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The slot's level for this row's type, and whether the table holds a next level (its price).
    /// </summary>
    private bool getLevel(CarSlot slot, out int level, out int nextPrice)
    {
        nextPrice = 0;

        switch (type)
        {
            case CarUpgradeType.Acceleration:
                level = slot.curAccelerationUpgardePoint;
                if (slot.accelerationUpgrades != null && level >= 0 && level < slot.accelerationUpgrades.Length)
                {
                    nextPrice = slot.accelerationUpgrades[level].price;
                    return true;
                }
                return false;

            case CarUpgradeType.Handling:
                level = slot.curHandlingUpgardePoint;
                if (slot.handlingUpgrades != null && level >= 0 && level < slot.handlingUpgrades.Length)
                {
                    nextPrice = slot.handlingUpgrades[level].price;
                    return true;
                }
                return false;

            case CarUpgradeType.Speed:
                level = slot.curSpeedUpgradePoint;
                if (slot.speedUpgrades != null && level >= 0 && level < slot.speedUpgrades.Length)
                {
                    nextPrice = slot.speedUpgrades[level].price;
                    return true;
                }
                return false;

            case CarUpgradeType.Robustness:
                level = slot.curRobustnessUpgradePoint;
                if (slot.robustnessUpgrades != null && level >= 0 && level < slot.robustnessUpgrades.Length)
                {
                    nextPrice = slot.robustnessUpgrades[level].price;
                    return true;
                }
                return false;

            default:
                level = 0;
                return false;
        }
    }
}
