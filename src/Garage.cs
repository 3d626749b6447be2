/*
 * Keeps track of the car slot shown in the showroom. Init loads or creates the save and restores
 * the last chosen car. Prev and Next step through CarManager's slots, and SelectCar records the
 * choice, writing it to disk only for bought cars. BuyCar marks the slot owned, stores its record,
 * reports achievements and analytics, and saves.
 */
using UnityEngine;
using System.Xml.Serialization;
using doodleRace;

public class Garage : MonoBehaviour
{
    [HideInInspector]
    public CarSlot garageSlot;

    public void Init()
    {
        // Repeats the GameSaver getter's create-or-load step, but reloads from file on every Init
        // even when a save is already in memory.
        if (!BinarySaver.FileExist(GlobalSettings.File_save))
        {
            GameSaver.CreateSave();
        }
        else
        {
            CarManager.Instance.LoadCarsBase();
            GameSaver.LoadGame();
        }

        // With an empty saved name, garageSlot is not set here, and the block below skips
        // SelectCar when it is still null.
        if (GameSaver.GameSave.car != string.Empty)
        {
            Console.trace("LOAD " + GameSaver.GameSave.car);
            garageSlot = CarManager.Instance.FindPlayerCarSlotByCarName(GameSaver.GameSave.car);
        }


        if (garageSlot != null)
        {
            // A slot named "Car_Name" is swapped for the slot found under "FormulaOne" before
            // being selected.
            if (garageSlot.name == "Car_Name")
            {
                Debug.Log("USE default cars");
                garageSlot = CarManager.Instance.FindCarSlotByCarName("FormulaOne");
            }
            SelectCar();
        }
    }

    public void Prev()
    {
        garageSlot = CarManager.Instance.PrevSlot(garageSlot);

        SelectCar();
    }

    public void Next()
    {
        garageSlot = CarManager.Instance.NextSlot(garageSlot);

        SelectCar();
    }

    public void SelectCar()
    {
        GameSaver.GameSave.car = garageSlot.name;
        // For a car that is not owned, GameSave.car changes only in memory; a later SaveGame from
        // elsewhere will still write it.
        if (garageSlot.bought) {
            GameSaver.SaveGame();
        }
    }

    public void BuyCar()
    {
        CarManager.Instance.AddPlayerCar(garageSlot);
        garageSlot.bought = true;
        GameSaver.SaveCar(garageSlot);
        (doodleRace.Level.instance as doodleRace.Showroom).tutorial.vehiclePurchaseComplete();

        if (garageSlot.name == "Tractor")
        {
            SocialDecorator.instance.reportProgress("<ACHIEVEMENT_ID_FARMER>");
        }

        if (garageSlot.name == "Cart")
        {
            SocialDecorator.instance.reportProgress("<ACHIEVEMENT_ID_GO_CARTIN>");
        }

        if (garageSlot.name == "Bobsleigh" || garageSlot.name == "SnowScooter")
        {
            SocialDecorator.instance.reportProgress("<ACHIEVEMENT_ID_SNOW_VEHICLE>");
        }

        if (garageSlot.name == "Police")
        {
            SocialDecorator.instance.reportProgress("<ACHIEVEMENT_ID_SIREN_IN_YOUR_REAR_VIEW>");
        }

        // Reported on every purchase, unlike the name-specific achievements above.
        SocialDecorator.instance.reportProgress("<ACHIEVEMENT_ID_WE_ARE_THE_CHAMPIONS>");

        // Fires only when, after AddPlayerCar, the player owns exactly two cars.
        if (CarManager.Instance.playerCarsSlots.Count == 2)
        {
            SocialDecorator.instance.reportProgress("<ACHIEVEMENT_ID_DOUBLE_TROUBLE>");
        }
        int trackIndex=0;

        // Looks up the track at the current progress indices, then looks it up again by name only
        // to get its index for the analytics event.
        Track goingToUnlockTrack = CompaingControl.Instance.GetTrackByNum(GameSaver.GameSave.progressCompaing, GameSaver.GameSave.progressCup, GameSaver.GameSave.progressTrack);
        goingToUnlockTrack = CompaingControl.Instance.GetTrackByName(goingToUnlockTrack.name,out trackIndex);

        int carindex = CarManager.Instance.GetCarIndexByName(garageSlot.name);

        // Builds names such as "03-Tractor" for car index 3, the same format GarageView uses for
        // upgrade analytics.
        string carName = string.Format("{0}-{1}", carindex.ToString("00"), garageSlot.name);

        AnalyticsDecorator.instance.unlockVehicle(carName, trackIndex, SettingManager.data.coinsOverall, SettingManager.data.beadsOverall);
        // Writes the save to disk, including the car record just added or updated by SaveCar.
        GameSaver.SaveGame();
    }
}
