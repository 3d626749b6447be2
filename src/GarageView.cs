/*
 * Controls the showroom garage screen. It wires buttons to Garage actions and shows the current
 * car's model, name, weight, upgrade panels and buy, race or charge buttons. It also charges for
 * purchases and upgrades. A negative price means the item costs beads, with the absolute value as
 * the amount. TryBuy checks funds in the right currency before Player.AdjMoney is called. After
 * each change, OnSelectCar redraws the screen from garage.garageSlot and GameSaver stores the
 * result.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using doodleRace;
using branoren;

public class GarageView : MonoBehaviour
{
    public Garage garage;

    public Button prevButton;
    public Button nextButton;
    public Button buyButton;
    public Text buyButtonPriceText;
    public Button raceButton;
    public Button chargeButton;
    public Button multiplayerButton;
    public Button shareButton;
    public Button coinsButton;
    public GameObject coinsIcon;
    public GameObject beadsIcon;

    public Text carNameText;
    public Text priceText;
    public Text playerMoneyText;

    public UpgradePanel accelerationPanel;
    public UpgradePanel handlingPanel;
    public UpgradePanel speedPanel;
    public UpgradePanel robustnessPanel;
    public WeightPanel weightPanel;

    public TrackListVew trackListVew;

    /// <summary>
    /// The model instance parented to platform; LoadCar destroys and replaces it on every
    /// selection.
    /// </summary>
    public Transform curCar;
    public Transform platform;

    /// <summary>
    /// Last prefab whose name and weight were shown, so those are refreshed only when the prefab
    /// changes.
    /// </summary>
    private string _prevPrefabName=string.Empty;

    /// <summary>
    /// On first activation OnEnable runs before Start, so garage.Init may not have set a slot yet;
    /// the null check covers that, and placeholder "Car_Name" slots are skipped.
    /// </summary>
    private void OnEnable()
    {
        if (garage.garageSlot != null && garage.garageSlot.name != "Car_Name") {
            carNameText.text = LocaleManager.getString("vehicle_" + garage.garageSlot.prefabName);
            OnSelectCar(garage.garageSlot);
        }
    }

    void Start ()
    {
        QualitySettings.shadowDistance = 18f;

        prevButton.onClick.AddListener(()=> { PrevCar(); });
        nextButton.onClick.AddListener(()=> { NextCar(); });
        buyButton.onClick.AddListener(()=> { BuyCar(); });
        raceButton.onClick.AddListener(()=> { SelectCar(); });
        multiplayerButton.onClick.AddListener(()=> { Multiplayer(); });
        chargeButton.onClick.AddListener(()=> { Charge(); });
        shareButton.onClick.AddListener(()=> { Share(); });
        coinsButton.onClick.AddListener(()=> { Bank(); });

        // Init must run before OnSelectCar because it sets garage.garageSlot.
        garage.Init();
        OnSelectCar(garage.garageSlot);

        accelerationPanel.OnAddUpgrade += AddUpgrade;
        handlingPanel.OnAddUpgrade += AddUpgrade;
        speedPanel.OnAddUpgrade += AddUpgrade;
        robustnessPanel.OnAddUpgrade += AddUpgrade;

        // Player.OnAdjMoney is static and keeps a reference to this handler, so it is removed
        // again in OnDestroy.
        Player.OnAdjMoney += UpdateMoney;
    }

    void OnDestroy()
    {
        Player.OnAdjMoney -= UpdateMoney;
    }

    void PrevCar()
    {
        // A false result makes the press do nothing.
        if (!ShowroomMenu.invalidateEvent()) return;

        garage.Prev();
        OnSelectCar(garage.garageSlot);
        doodleRace.SoundPlayer.instance.play("ButtonClick");
    }

    void NextCar()
    {
        if ( !ShowroomMenu.invalidateEvent() ) return;
        
        garage.Next();
        OnSelectCar(garage.garageSlot);
        doodleRace.SoundPlayer.instance.play("ButtonClick");
    }

    void BuyCar()
    {
        // On insufficient funds TryBuy has already opened a bank panel; only the click sound plays
        // and nothing is bought.
        if(!TryBuy(garage.garageSlot.price)) {  doodleRace.SoundPlayer.instance.play("ButtonClick"); return;  }
        
        // The second argument is true for bead prices, telling AdjMoney which currency the negated
        // price applies to.
        Player.AdjMoney(-garage.garageSlot.price, garage.garageSlot.price<0);
        // The slot must be marked bought before OnSelectCar, so the buttons switch from buy to
        // race and share.
        garage.BuyCar();

        OnSelectCar(garage.garageSlot);

        GameSaver.SaveCar(garage.garageSlot);

        GameObject go = curCar.gameObject;
        // Added to the instance OnSelectCar just loaded; the next LoadCar destroys it along with
        // that model.
        go.AddComponent<IlluminatibleVehicle>();
        
        
        // Analytics always receive a positive amount; for a bead price of -50 it logs 50 beads.
        if (garage.garageSlot.price < 0) {
            AnalyticsDecorator.instance.sinkBeads("Vehicle", -garage.garageSlot.price, garage.garageSlot.name);
        }
        else {
            AnalyticsDecorator.instance.sinkCoins("Vehicle", garage.garageSlot.price, garage.garageSlot.name);
        }

        doodleRace.SoundPlayer.instance.play("VehicleBuy");
    }

    void SelectCar()
    {
        if (!ShowroomMenu.invalidateEvent()) return;

        OnSelectCar(garage.garageSlot);
        trackListVew.open();
        // While cups remain, the track list opens on the saved cup and track; once all are won, it
        // opens on cup 0.
        if(!CompaingControl.Instance.IsAllCupsWon())
        {
            trackListVew.SetCup(GameSaver.GameSave.progressCup);
            trackListVew.SetActiveTrack(GameSaver.GameSave.progressTrack);
            trackListVew.HighlightTrack(GameSaver.GameSave.progressTrack);
        }
        else
        {
            trackListVew.SetCup(0);
        }

        doodleRace.SoundPlayer.instance.play("ButtonClick");

        // Writes the car chosen through Prev and Next, which Garage.SelectCar had only set in
        // memory.
        GameSaver.SaveGame();
    }

    void SelectTrack()
    {

    }

    void Update()
    {

    }

    //thru the event call
    void UpdateMoney()
    {
        // Runs whenever Player raises OnAdjMoney, copying the current coin and bead balances to
        // the level's displayed values.
        Console.trace("UpdateMoney()");
        doodleRace.Level.instance.coins = SettingManager.data.coins;
        doodleRace.Level.instance.beads = SettingManager.data.beads;
    }

    public void OnSelectCar(CarSlot carSlot)
    {
        // Every caller here passes garage.garageSlot, so the model loaded from carSlot and the
        // name and weight read from garage.garageSlot belong to the same car.
        LoadCar(carSlot);

        if (_prevPrefabName != garage.garageSlot.prefabName) {
            carNameText.text = LocaleManager.getString("vehicle_" + garage.garageSlot.prefabName);
            // The weight is read from the DestructibleVehicle on the newly loaded model, so
            // LoadCar has to come first.
            weightPanel.SetWeight(curCar.GetComponentInChildren<doodleRace.DestructibleVehicle>().weight);
            _prevPrefabName = garage.garageSlot.prefabName;
        }

        accelerationPanel.CarSlot = carSlot;
        speedPanel.CarSlot = carSlot;
        handlingPanel.CarSlot = carSlot;
        robustnessPanel.CarSlot = carSlot;

        // Hidden by default and re-shown only by the charge check at the end.
        chargeButton.gameObject.SetActive(false);

        if (carSlot.bought)
        {
            buyButton.gameObject.SetActive(false);
            raceButton.gameObject.SetActive(true);
            shareButton.gameObject.SetActive(true);
        }
        else
        {
            buyButton.gameObject.SetActive(true);
            raceButton.gameObject.SetActive(false);
            shareButton.gameObject.SetActive(false);
            // A bead price shows the bead icon and the absolute amount, so -150 displays as 150.
            if (carSlot.price < 0) {
                coinsIcon.SetActive(false);
                beadsIcon.SetActive(true);
                buyButtonPriceText.text = NumberFormatter.format(-carSlot.price);
            }
            else {
                coinsIcon.SetActive(true);
                beadsIcon.SetActive(false);
                buyButtonPriceText.text = NumberFormatter.format(carSlot.price);
            }
        }

        // A bought car with no charge left overrides the buttons above, leaving only the charge
        // button visible.
        if (SettingManager.data.charge <= 0 && carSlot.bought)
        {
            buyButton.gameObject.SetActive(false);
            raceButton.gameObject.SetActive(false);
            shareButton.gameObject.SetActive(false);
            chargeButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Checks funds without spending them. A price of 300 with 250 coins opens the coin bank panel
    /// and returns false. A price of -40 with 50 beads returns true. A price of 0 counts as a coin
    /// price and always passes.
    /// </summary>
    bool TryBuy(int price)
    {
        bool isBeadsPrice = price < 0;

        if(!isBeadsPrice)
        {
            if (price > SettingManager.data.coins)
            {
                (doodleRace.Level.instance as doodleRace.Showroom).showroomMenu.coinsBankInsufficientFundsPanel.open();
                return false;
            }
            return true;
        }
        
        if (price*-1 > SettingManager.data.beads) {
            (doodleRace.Level.instance as doodleRace.Showroom).showroomMenu.beadsBankInsufficientFundsPanel.open();
            return false;
        }
        return true;

    }

    void Charge()
    {
        doodleRace.SoundPlayer.instance.play("ButtonClick");
        (doodleRace.Level.instance as doodleRace.Showroom).showroomMenu.chargePanel.open();
    }

    void Multiplayer()
    {
        doodleRace.SoundPlayer.instance.play("ButtonClick");
        (doodleRace.Level.instance as doodleRace.Showroom).showroomMenu.multiplayerPanel.open();
    }

    void Share()
    {
        doodleRace.SoundPlayer.instance.play("ButtonClick");
        (doodleRace.Level.instance as doodleRace.Showroom).showroomMenu.sharePanel.open();
    }

    void Bank()
    {
        doodleRace.SoundPlayer.instance.play("ButtonClick");
        (doodleRace.Level.instance as doodleRace.Showroom).showroomMenu.coinsBankPanel.open();

        doodleRace.AnalyticsDecorator.instance.navigationCoinsClick();
    }

    void AddUpgrade(object sender, EventArgs e)
    {
        // The sender is the panel that raised the event; reference comparison below picks the
        // matching stat, so only one block runs.
        UpgradePanel up = (UpgradePanel)sender;

        int carindex = CarManager.Instance.GetCarIndexByName(garage.garageSlot.name );

        // Same "NN-Name" format as Garage.BuyCar, for example "03-Speedster" for index 3.
        string carName = carindex.ToString("00") + "-" + garage.garageSlot.name;

        if (up == accelerationPanel)
        {
            // The price is the upgrade entry at the current upgrade point index. A failed check
            // returns before the tutorial step, the redraw and the save.
            if (!TryBuy(garage.garageSlot.accelerationUpgrades[garage.garageSlot.curAccelerationUpgardePoint].price)){ doodleRace.SoundPlayer.instance.play("ButtonClick"); return; }

            int price = garage.garageSlot.accelerationUpgrades[garage.garageSlot.curAccelerationUpgardePoint].price;
            // Bead prices are negative, so the flag is true for them, mirroring BuyCar.
            Player.AdjMoney(-price, price<0);
            CarManager.Instance.AddUpgrade(CarUpgradeType.Acceleration, garage.garageSlot);
            if (price < 0) {
                doodleRace.AnalyticsDecorator.instance.sinkBeads("Upgrade", -price, "Acceleration");
            }
            else {
                doodleRace.AnalyticsDecorator.instance.sinkCoins("Upgrade", price, "Acceleration");
            }
            doodleRace.AnalyticsDecorator.instance.upgradeVehicle(carName, "Acceleration", SettingManager.data.coinsOverall, SettingManager.data.beadsOverall);
        }

        if (up == handlingPanel)
        {
            if (!TryBuy(garage.garageSlot.handlingUpgrades[garage.garageSlot.curHandlingUpgardePoint].price)){ doodleRace.SoundPlayer.instance.play("ButtonClick"); return; }
            
            int price = garage.garageSlot.handlingUpgrades[garage.garageSlot.curHandlingUpgardePoint].price;
            Player.AdjMoney(-price, price < 0);
            CarManager.Instance.AddUpgrade(CarUpgradeType.Handling, garage.garageSlot);
            if (price < 0) {
                doodleRace.AnalyticsDecorator.instance.sinkBeads("Upgrade", -price, "Handling");
            }
            else {
                doodleRace.AnalyticsDecorator.instance.sinkCoins("Upgrade", price, "Handling");
            }
            doodleRace.AnalyticsDecorator.instance.upgradeVehicle(carName, "Handling", SettingManager.data.coinsOverall, SettingManager.data.beadsOverall);
        }

        if (up == speedPanel)
        {
            if (!TryBuy(garage.garageSlot.speedUpgrades[garage.garageSlot.curSpeedUpgradePoint].price)){ doodleRace.SoundPlayer.instance.play("ButtonClick"); return; }
            
            int price = garage.garageSlot.speedUpgrades[garage.garageSlot.curSpeedUpgradePoint].price;
            Player.AdjMoney(-price, price < 0);
            CarManager.Instance.AddUpgrade(CarUpgradeType.Speed, garage.garageSlot);
            if (price < 0) {
                doodleRace.AnalyticsDecorator.instance.sinkBeads("Upgrade", -price, "Speed");
            }
            else {
                doodleRace.AnalyticsDecorator.instance.sinkCoins("Upgrade", price, "Speed");
            }
            doodleRace.AnalyticsDecorator.instance.upgradeVehicle(carName, "Speed", SettingManager.data.coinsOverall, SettingManager.data.beadsOverall);
        }

        if (up == robustnessPanel)
        {
            if (!TryBuy(garage.garageSlot.robustnessUpgrades[garage.garageSlot.curRobustnessUpgradePoint].price)){ doodleRace.SoundPlayer.instance.play("ButtonClick"); return; }
            
            int price = garage.garageSlot.robustnessUpgrades[garage.garageSlot.curRobustnessUpgradePoint].price;
            Player.AdjMoney(-price, price < 0);
            CarManager.Instance.AddUpgrade(CarUpgradeType.Robustness, garage.garageSlot);
            if (price < 0) {
                doodleRace.AnalyticsDecorator.instance.sinkBeads("Upgrade", -price, "Robustness");
            } else {
                doodleRace.AnalyticsDecorator.instance.sinkCoins("Upgrade", price, "Robustness");
            }
            doodleRace.AnalyticsDecorator.instance.upgradeVehicle(carName, "Robustness", SettingManager.data.coinsOverall, SettingManager.data.beadsOverall);
        }

       (doodleRace.Level.instance as doodleRace.Showroom).tutorial.vehicleUpgradeComplete();

        // Redraws the panels for the changed slot, then stores the car record and writes the save
        // to disk.
        OnSelectCar(garage.garageSlot);
        GameSaver.SaveCar(garage.garageSlot);
        GameSaver.SaveGame();
        doodleRace.SoundPlayer.instance.play("VehicleUpgrade");
    }

    /// <summary>
    /// Destroys the previous model, loads "ForGarage/" plus the prefab name, then instantiates it
    /// under platform with no local rotation, at the platform's position. If the load fails, no new
    /// model is created.
    /// </summary>
    public void LoadCar(CarSlot slot)
    {
        // Unity's Destroy takes effect at the end of the frame, but curCar is reassigned right
        // after, so later lookups reach the new model.
        if (curCar != null) Destroy(curCar.gameObject);

        UnityEngine.Object obj = ResourceLoader.LoadRes("ForGarage/" + slot.prefabName);

        if (obj)
        {
            curCar = (Instantiate(obj, Vector3.zero, Quaternion.identity) as GameObject).transform;
            curCar.parent = platform;
            curCar.localRotation = Quaternion.identity;
            curCar.position = platform.position;
        }
    }
}
