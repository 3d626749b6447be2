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

        CarDatabase database = JsonUtility.FromJson<CarDatabase>(Resources.Load<TextAsset>(GlobalSettings.Asset_cars).text);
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
            slot.bought = true;
            AddPlayerCar(slot);

            slot.curHandlingUpgardePoint = saved.handlingUpgrade;
            slot.curAccelerationUpgardePoint = saved.accelerationUpgrade;
            slot.curSpeedUpgradePoint = saved.speedUpgrade;
            slot.curRobustnessUpgradePoint = saved.robustnessUpgrade;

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
    /// Walks every slot in database order and wraps round.
    /// </summary>
    public CarSlot PrevSlot(CarSlot slot)
    {
        return allCarsSlots[(allCarsSlots.IndexOf(slot) - 1 + allCarsSlots.Count) % allCarsSlots.Count];
    }

    public CarSlot NextSlot(CarSlot slot)
    {
        return allCarsSlots[(allCarsSlots.IndexOf(slot) + 1) % allCarsSlots.Count];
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
    /// Raises the level of the given upgrade by one and updates the slot's stats.
    /// </summary>
    public void AddUpgrade(CarUpgradeType type, CarSlot slot)
    {
        switch (type)
        {
            case CarUpgradeType.Acceleration:
                slot.curAccelerationUpgardePoint++;
                break;
            case CarUpgradeType.Handling:
                slot.curHandlingUpgardePoint++;
                break;
            case CarUpgradeType.Speed:
                slot.curSpeedUpgradePoint++;
                break;
            case CarUpgradeType.Robustness:
                slot.curRobustnessUpgradePoint++;
                break;
        }

        UpdateStats(slot);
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
        for (int i = 0; i < level; i++)
        {
            value += table[i].value;
        }
        return Mathf.Clamp01(value);
    }
}
