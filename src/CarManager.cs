using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Lazy singleton owning every car slot (database order) and the slots the player owns.
/// </summary>
public class CarManager
{
    /// <summary>
    /// Shape of the car database text asset: { "cars": [ CarSlot, ... ] }.
    /// </summary>
    [Serializable]
    private class CarDatabase
    {
        public List<CarSlot> cars = new List<CarSlot>();
    }

    private static CarManager _instance = null;

    public List<CarSlot> allCarsSlots = new List<CarSlot>();
    public List<CarSlot> playerCarsSlots = new List<CarSlot>();

    /// <summary>
    /// The base is loaded here already, because a new save reaches SetSaveData before anyone calls
    /// LoadCarsBase.
    /// </summary>
    private CarManager()
    {
        LoadCarsBase();
    }

    public static CarManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CarManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Replaces every slot with a fresh one from the database, so nothing of a previous save stays.
    /// The owned slots are then those the data marks bought; SetSaveData adds the saved ones.
    /// </summary>
    public void LoadCarsBase()
    {
        allCarsSlots = new List<CarSlot>();
        playerCarsSlots = new List<CarSlot>();

        TextAsset asset = Resources.Load<TextAsset>(GlobalSettings.Asset_cars);
        if (asset == null)
        {
            Debug.LogError("Car database \"" + GlobalSettings.Asset_cars + "\" was not found");
            return;
        }

        CarDatabase database = JsonUtility.FromJson<CarDatabase>(asset.text);
        if (database == null || database.cars == null)
        {
            Debug.LogError("Car database \"" + GlobalSettings.Asset_cars + "\" holds no cars");
            return;
        }

        foreach (CarSlot slot in database.cars)
        {
            UpdateStats(slot);
            allCarsSlots.Add(slot);
            if (slot.bought)
            {
                playerCarsSlots.Add(slot);
            }
        }
    }

    /// <summary>
    /// A car in the save is owned (a car is saved when bought and when upgraded): it is marked
    /// bought and gets its saved upgrade levels.
    /// </summary>
    public void SetSaveData(List<CarSlotSaver> cars)
    {
        foreach (CarSlotSaver saved in cars)
        {
            CarSlot slot = FindCarSlotByCarName(saved.name);
            if (slot == null)
            {
                Debug.LogWarning("Saved car \"" + saved.name + "\" is not in the car database");
                continue;
            }

            slot.bought = true;
            AddPlayerCar(slot);

            slot.curHandlingUpgardePoint = ClampLevel(saved.handlingUpgrade, slot.handlingUpgrades);
            slot.curAccelerationUpgardePoint = ClampLevel(saved.accelerationUpgrade, slot.accelerationUpgrades);
            slot.curSpeedUpgradePoint = ClampLevel(saved.speedUpgrade, slot.speedUpgrades);
            slot.curRobustnessUpgradePoint = ClampLevel(saved.robustnessUpgrade, slot.robustnessUpgrades);

            UpdateStats(slot);
        }
    }

    public CarSlot FindPlayerCarSlotByCarName(string carName)
    {
        return playerCarsSlots.Find(slot => slot.name == carName);
    }

    public CarSlot FindCarSlotByCarName(string carName)
    {
        return allCarsSlots.Find(slot => slot.name == carName);
    }

    /// <summary>
    /// Walks every slot in database order and wraps round; a slot not in the database gives the
    /// first one.
    /// </summary>
    public CarSlot PrevSlot(CarSlot slot)
    {
        if (allCarsSlots.Count == 0) return null;

        int index = IndexOf(slot);
        if (index < 0) return allCarsSlots[0];

        return allCarsSlots[(index - 1 + allCarsSlots.Count) % allCarsSlots.Count];
    }

    public CarSlot NextSlot(CarSlot slot)
    {
        if (allCarsSlots.Count == 0) return null;

        int index = IndexOf(slot);
        if (index < 0) return allCarsSlots[0];

        return allCarsSlots[(index + 1) % allCarsSlots.Count];
    }

    public void AddPlayerCar(CarSlot slot)
    {
        if (!playerCarsSlots.Contains(slot))
        {
            playerCarsSlots.Add(slot);
        }
    }

    /// <summary>
    /// Index of the car in the database, -1 when it is not there.
    /// </summary>
    public int GetCarIndexByName(string carName)
    {
        return allCarsSlots.FindIndex(slot => slot.name == carName);
    }

    /// <summary>
    /// Raises the level of the given upgrade by one, never past the end of its table, and updates
    /// the slot's stats.
    /// </summary>
    public void AddUpgrade(CarUpgradeType type, CarSlot slot)
    {
        switch (type)
        {
            case CarUpgradeType.Acceleration:
                slot.curAccelerationUpgardePoint = ClampLevel(slot.curAccelerationUpgardePoint + 1, slot.accelerationUpgrades);
                break;
            case CarUpgradeType.Handling:
                slot.curHandlingUpgardePoint = ClampLevel(slot.curHandlingUpgardePoint + 1, slot.handlingUpgrades);
                break;
            case CarUpgradeType.Speed:
                slot.curSpeedUpgradePoint = ClampLevel(slot.curSpeedUpgradePoint + 1, slot.speedUpgrades);
                break;
            case CarUpgradeType.Robustness:
                slot.curRobustnessUpgradePoint = ClampLevel(slot.curRobustnessUpgradePoint + 1, slot.robustnessUpgrades);
                break;
        }

        UpdateStats(slot);
    }

    private int IndexOf(CarSlot slot)
    {
        if (slot == null) return -1;

        int index = allCarsSlots.IndexOf(slot);
        return index >= 0 ? index : GetCarIndexByName(slot.name);
    }

    private static int ClampLevel(int level, CarUpgrade[] table)
    {
        int max = table == null ? 0 : table.Length;
        return Mathf.Clamp(level, 0, max);
    }

    /// <summary>
    /// A cur* stat is the base stat plus the value of every level bought, at most 1.
    /// </summary>
    private static void UpdateStats(CarSlot slot)
    {
        slot.curAcceleration = Stat(slot.acceleration, slot.accelerationUpgrades, slot.curAccelerationUpgardePoint);
        slot.curHandling = Stat(slot.handling, slot.handlingUpgrades, slot.curHandlingUpgardePoint);
        slot.curSpeed = Stat(slot.speed, slot.speedUpgrades, slot.curSpeedUpgradePoint);
        slot.curRobustness = Stat(slot.robustness, slot.robustnessUpgrades, slot.curRobustnessUpgradePoint);
    }

    private static float Stat(float baseValue, CarUpgrade[] table, int level)
    {
        float value = baseValue;
        int bought = ClampLevel(level, table);
        for (int i = 0; i < bought; i++)
        {
            if (table[i] != null) value += table[i].value;
        }
        return Mathf.Clamp01(value);
    }
}
