/*
 * Reads the campaign list from the DB object in Resources, and passes through the car slots loaded
 * by CarManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataManager : MonoBehaviour
{
    public List<Compaing> compaings;
    public static List<Compaing> GetCompaings()
    {
        DataManager c = Resources.Load<DataManager>("DB");
        return c.compaings;
    }

    public static List<CarSlot> GetCars()
    {
        CarManager.Instance.LoadCarsBase();
        return CarManager.Instance.allCarsSlots;
    }
}
