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
            CarUpgrade[] table;
            int level = getLevel(value, out table);
            bool hasNext = level < table.Length;
            levelText.text = level.ToString();
            priceText.text = hasNext ? NumberFormatter.format(Math.Abs(table[level].price)) : string.Empty;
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
    /// The slot's level for this row's type, and that type's upgrade table.
    /// </summary>
    private int getLevel(CarSlot slot, out CarUpgrade[] table)
    {
        switch (type)
        {
            case CarUpgradeType.Acceleration:
                table = slot.accelerationUpgrades;
                return slot.curAccelerationUpgardePoint;
            case CarUpgradeType.Handling:
                table = slot.handlingUpgrades;
                return slot.curHandlingUpgardePoint;
            case CarUpgradeType.Speed:
                table = slot.speedUpgrades;
                return slot.curSpeedUpgradePoint;
            default:
                table = slot.robustnessUpgrades;
                return slot.curRobustnessUpgradePoint;
        }
    }
}
