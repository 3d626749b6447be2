// Test helper: the "Garage" scene as the garage scripts look it up: the Showroom level (with ShowroomTutorial and its
// Environment) holding GarageMenu (ShowroomMenu: top bar, navigation bar = GarageView, the tutorial toast, the charge,
// multiplayer and share panels, the coins and beads banks with their popups) and CarPlatform.
using System;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using doodleRace;
using static Scene;
using Environment = doodleRace.Environment;

public class GarageScene
{
    /// <summary>
    /// Filled by Build when Load makes the host load the scene, and null until then.
    /// </summary>
    public ShowroomMenu menu;
    public GarageView view;
    public Transform platform;
    /// <summary>The top bar's coins and beads texts.</summary>
    public Text coins, beads;
    /// <summary>Coins bank item: 1000 coins for 20 beads; beads bank item: 50 beads through the store.</summary>
    public BankItemRenderer coinPack, beadPack;

    /// <summary>Loads "Garage" on the current data folder and runs its first frame; setup may change the settings first.</summary>
    public static GarageScene Load(Action<SettingData> setup = null)
    {
        // The settings are loaded first, so setup edits them, and the scene built afterwards reads
        // the edited values.
        SettingManager.instance.init();
        if (setup != null) setup(SettingManager.data);
        GarageScene scene = new GarageScene();
        // Build is this instance's method, so the returned object's fields point at the objects
        // built for the scene. Loader is registered too, so a later load of it can succeed.
        Host.RegisterScene("Garage", scene.Build);
        Host.RegisterScene("Loader", MenuScenes.BuildLoader);
        Host.LoadScene("Garage");
        // The first frame runs the garage scripts' startup.
        Host.Frame();
        return scene;
    }

    /// <summary>Clicks a button once the garage's shared click interval (0.65 s) has passed, then runs a frame.</summary>
    public void Click(Button button)
    {
        Host.Run(0.7f);
        button.onClick.Invoke();
        Host.Frame();
    }

    void Build()
    {
        // One root holds both the Showroom level and ShowroomTutorial.
        GameObject root = Obj(null, "Showroom", typeof(Showroom), typeof(ShowroomTutorial));
        Showroom level = root.GetComponent<Showroom>();
        level.environment = Add<Environment>(root.transform, "Environment");
        // The environment gets both mixer snapshots, so it has one to switch to either way.
        level.environment.normal = new AudioMixerSnapshot();
        level.environment.silence = new AudioMixerSnapshot();
        platform = Obj(root.transform, "CarPlatform").transform;

        menu = Add<ShowroomMenu>(root.transform, "GarageMenu");
        Transform m = menu.transform;
        menu.topBar = Add<TopBar>(m, "TopBar");
        // The top bar's fields are set by name through Set, and the coins and beads texts are also
        // kept for the checks.
        Set(menu.topBar, "_titleText", Add<Text>(menu.topBar.transform, "Title"));
        Set(menu.topBar, "_coinsText", coins = Add<Text>(menu.topBar.transform, "Coins"));
        Set(menu.topBar, "_beadsText", beads = Add<Text>(menu.topBar.transform, "Beads"));

        view = menu.navigationBar = Add<GarageView>(m, "NavigationBar");
        Transform v = view.transform;
        view.garage = Add<Garage>(v, "Garage");
        // Every button, text and icon of the bar, named after its field.
        foreach (FieldInfo f in typeof(GarageView).GetFields())
        {
            // Button and Text fields get a child carrying that component, and GameObject fields
            // get an empty child. Other field types are filled in by the lines below.
            if (f.FieldType == typeof(Button) || f.FieldType == typeof(Text)) f.SetValue(view, Obj(v, f.Name).AddComponent(f.FieldType));
            if (f.FieldType == typeof(GameObject)) f.SetValue(view, Obj(v, f.Name));
        }
        // The share button gets platform icon children and a ShareButton component.
        Obj(view.shareButton.transform, "AndroidIcon");
        Obj(view.shareButton.transform, "IOSIcon");
        view.shareButton.gameObject.AddComponent<ShareButton>();
        // One panel per upgrade type, named after it, for example "SpeedPanel".
        view.accelerationPanel = Upgrade(v, CarUpgradeType.Acceleration);
        view.handlingPanel = Upgrade(v, CarUpgradeType.Handling);
        view.speedPanel = Upgrade(v, CarUpgradeType.Speed);
        view.robustnessPanel = Upgrade(v, CarUpgradeType.Robustness);
        view.weightPanel = Add<WeightPanel>(v, "WeightPanel");
        view.weightPanel.weightText = Add<Text>(view.weightPanel.transform, "Text");
        view.platform = platform;

        TrackListVew list = view.trackListVew = Add<TrackListVew>(v, "TrackListVew");
        list.cupNameText = Add<Text>(list.transform, "CupName");
        // Three rows, Row_1 to Row_3, each with a Number text and Lock, Active and Highlight
        // children. The list starts hidden.
        list.rows = new Transform[3];
        for (int i = 0; i < list.rows.Length; i++)
        {
            Transform row = list.rows[i] = Obj(list.transform, "Row_" + (i + 1)).transform;
            Add<Text>(row, "Number");
            Obj(row, "Lock");
            Obj(row, "Active");
            Obj(row, "Highlight");
        }
        list.gameObject.SetActive(false);

        menu.tutorialToast = Add<TutorialToast>(m, "TutorialToast");
        Set(menu.tutorialToast, "_labelText", Add<Text>(menu.tutorialToast.transform, "Label"));
        menu.tutorialToast.gameObject.SetActive(false);
        // Built by Popup, so these panels start closed.
        menu.chargePanel = Popup<Panel>(m, "ChargePanel");
        menu.multiplayerPanel = Popup<Panel>(m, "MultiplayerPanel");
        menu.sharePanel = Popup<Panel>(m, "SharePanel");

        menu.coinsBankPanel = Popup<CoinsBankPanel>(m, "CoinsBankPanel");
        Transform content = Obj(menu.coinsBankPanel.transform, "Content").transform;
        Add<Text>(content, "Text");
        Add<Button>(content, "AdsButton");
        // The coin pack gives 1000 coins for 20 beads, and the bead pack is 50 beads at bead price
        // 0.
        coinPack = Item(Obj(menu.coinsBankPanel.transform, "Items").transform, "CoinPack_2", 1000, 20);
        menu.beadsBankPanel = Popup<BeadsBankPanel>(m, "BeadsBankPanel");
        beadPack = Item(Obj(menu.beadsBankPanel.transform, "Items").transform, "BeadPack_1", 50, 0);
        menu.coinsBankInsufficientFundsPanel = Popup<CoinsBankInsufficientFundsPanel>(m, "CoinsInsufficientFunds");
        menu.beadsBankInsufficientFundsPanel = Popup<BeadsBankInsufficientFundsPanel>(m, "BeadsInsufficientFunds");
        // The names follow the money, for example "coinsGratitude" with ids "bank_coins_purchase"
        // and "bank_coins_balance".
        menu.coinsBankGratitudePanel = Gratitude(m, "coins", "CoinPack_1", "CoinPack_2");
        menu.beadsBankGratitudePanel = Gratitude(m, "beads", "BeadPack_1");
        menu.coinsBankConfirmationPanel = Popup<CoinsBankConfirmationPanel>(m, "CoinsConfirmation", "CoinPack_2");
        // Find("Content") works only because Popup was given an item and so created Content. The
        // OK button gets a nested Label text.
        Add<Text>(Obj(Obj(menu.coinsBankConfirmationPanel.transform.Find("Content"), "OkButton").transform, "Label").transform, "Label");
    }

    static UpgradePanel Upgrade(Transform parent, CarUpgradeType type)
    {
        UpgradePanel panel = Add<UpgradePanel>(parent, type + "Panel");
        panel.type = type;
        panel.levelText = Add<Text>(panel.transform, "Level");
        panel.priceText = Add<Text>(panel.transform, "Price");
        panel.addButton = Add<Button>(panel.transform, "AddButton");
        return panel;
    }

    /// <summary>A closed popup; with items, its Content holds Items (one child per item name) and PurchaseText.</summary>
    static T Popup<T>(Transform parent, string name, params string[] items) where T : Panel
    {
        // With no items, the panel is just its component object.
        T panel = Add<T>(parent, name);
        if (items.Length > 0)
        {
            Transform content = Obj(panel.transform, "Content").transform;
            Transform list = Obj(content, "Items").transform;
            foreach (string item in items) Obj(list, item);
            Add<Text>(content, "PurchaseText");
        }
        // It is deactivated only after its children are built, so it starts closed.
        panel.gameObject.SetActive(false);
        return panel;
    }

    static BankGratitudePanel Gratitude(Transform parent, string money, params string[] items)
    {
        BankGratitudePanel panel = Popup<BankGratitudePanel>(parent, money + "Gratitude", items);
        panel.purchaseStringId = "bank_" + money + "_purchase";
        panel.balanceStringId = "bank_" + money + "_balance";
        Set(panel, "_particles", Add<ParticleSystem>(panel.transform, "Particles"));
        return panel;
    }

    static BankItemRenderer Item(Transform parent, string identifier, int amount, int price)
    {
        // The item object carries both BankItemRenderer and Button, and its Label text holds a
        // nested Label text.
        BankItemRenderer item = Obj(parent, identifier, typeof(BankItemRenderer), typeof(Button)).GetComponent<BankItemRenderer>();
        item.identifier = identifier;
        item.amount = amount;
        item.price = price;
        Add<Text>(item.transform, "AmountLabel");
        Add<Text>(Add<Text>(item.transform, "Label").transform, "Label");
        Add<Image>(item.transform, "Icon");
        return item;
    }
}
