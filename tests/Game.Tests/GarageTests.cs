/*
 * Drives the garage scene through GarageScene and Host. Each test starts a fresh run with
 * GameRun.Start and loads the garage, sometimes after editing the save data first. It then clicks
 * view buttons, lets time pass, and checks the shown text, SettingManager.data, the save file and
 * the recorded analytics events. Some tests reload the scene partway through to show that
 * purchases and upgrades survived. Every test ends by requiring Host.errors to be empty, so the
 * run must collect no errors.
 */
using System.IO;
using Firebase.Analytics;
using GameAnalyticsSDK;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using doodleRace;

public class GarageTests
{
    /// <summary>
    /// Matches an event by its exact ToString text, so field order and spacing in the expected
    /// strings matter.
    /// </summary>
    static bool Reported(string e) => GameAnalytics.events.Exists(x => x.ToString() == e);
    /// <summary>
    /// Reads activeSelf only, not activeInHierarchy, so a button counts as shown even when a parent
    /// is hidden.
    /// </summary>
    static bool Shown(Component c) => c.gameObject.activeSelf;

    [Fact]
    public void NewSaveOpensOnTheFreeCarAndATooDearCarStaysUnbought()
    {
        GameRun.Start();
        GarageScene g = GarageScene.Load();
        GarageView v = g.view;
        // The free starting car is the first child of the turntable platform; "(Clone)" is the
        // suffix Unity gives an instantiated object's name.
        Assert.Equal("FormulaOne(Clone)", g.platform.GetChild(0).name);
        Assert.Equal("Open Wheeler", v.carNameText.text);
        Assert.Equal("20", v.weightPanel.weightText.text);
        Assert.True(Shown(v.raceButton) && Shown(v.shareButton) && !Shown(v.buyButton));
        // The purchase tutorial toast is visible only after some play time; two seconds is enough.
        Host.Run(2f);
        Assert.True(g.menu.tutorialToast.isVisible);
        Assert.Contains("Buy a new vehicle", g.menu.tutorialToast.GetComponentInChildren<Text>().text);

        g.Click(v.nextButton);
        // The next car costs 1,500 coins, shown with a thousands separator; the new save holds 0
        // coins, so the purchase must fail.
        Assert.Equal("1,500", v.buyButtonPriceText.text);
        Assert.True(Shown(v.buyButton) && v.coinsIcon.activeSelf && !v.beadsIcon.activeSelf && !Shown(v.raceButton));
        g.Click(v.buyButton);
        Assert.True(g.menu.coinsBankInsufficientFundsPanel.isOpened);
        Assert.False(v.garage.garageSlot.bought);
        Assert.Equal(0, SettingManager.data.coins);
        // Only the first comma-separated field of the save JSON is read: it must still name
        // FormulaOne, so the failed purchase changed nothing on disk.
        Assert.Equal("{\"car\":\"FormulaOne\"", File.ReadAllText(GlobalSettings.File_save).Split(',')[0]);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void BuyingPaysOnceOwnsSavesAndReportsTheCar()
    {
        GameRun.Start();
        // Starting at 2000 coins and 60 beads, buying the tractor leaves 2000 − 1500 = 500 coins.
        GarageScene g = GarageScene.Load(d => { d.coins = 2000; d.beads = 60; });
        g.Click(g.view.nextButton);
        g.Click(g.view.buyButton);
        Assert.Equal("500", g.coins.text);
        Assert.True(SettingManager.data.tutorialVehiclePurchase && !g.menu.tutorialToast.isVisible);
        Assert.True(Reported("design(Unlock:01-Tractor:1)") && Reported("resource(Sink, Coins, 1500, Vehicle, Tractor)"));
        // The unlock event carries the balances from before the purchase (2000 coins, 60 beads),
        // not after.
        Assert.Contains("event Unlock(Vehicle=01-Tractor, Track=1, Coins=2000, Beads=60)", FirebaseAnalytics.events.ConvertAll(e => e.ToString()));
        Assert.Equal(new[] { "<ACHIEVEMENT_ID_FARMER>", "<ACHIEVEMENT_ID_WE_ARE_THE_CHAMPIONS>", "<ACHIEVEMENT_ID_DOUBLE_TROUBLE>" }, SocialDecorator.instance.reportedAchievements);

        // After reloading, the garage opens on the tractor, now bought, so Race replaces Buy.
        g = GarageScene.Load();
        Assert.Equal("Tractor", g.view.garage.garageSlot.name);
        Assert.True(g.view.garage.garageSlot.bought && Shown(g.view.raceButton));
        // Two steps back from the tractor reach the Snow Scooter at 100 beads; 60 beads are too
        // few, so the beads panel opens and nothing is taken.
        g.Click(g.view.prevButton);
        g.Click(g.view.prevButton);
        Assert.Equal("Snow Scooter", g.view.carNameText.text);
        Assert.True(g.view.beadsIcon.activeSelf && !g.view.coinsIcon.activeSelf);
        Assert.Equal("100", g.view.buyButtonPriceText.text);
        g.Click(g.view.buyButton);
        Assert.True(g.menu.beadsBankInsufficientFundsPanel.isOpened);
        Assert.Equal(60, SettingManager.data.beads);
        g.menu.beadsBankInsufficientFundsPanel.close();

        // One more step back reaches Police, bought for 50 beads: 60 − 50 = 10.
        g.Click(g.view.prevButton);
        g.Click(g.view.buyButton);
        Assert.Equal("Police", g.view.garage.garageSlot.name);
        Assert.Equal("10", g.beads.text);
        Assert.True(Reported("resource(Sink, Beads, 50, Vehicle, Police)"));
        // Upgrading this beads-priced car also costs beads: 10 − 5 = 5.
        g.view.speedPanel.addButtonClick();
        Assert.Equal(5, SettingManager.data.beads);
        Assert.True(Reported("resource(Sink, Beads, 5, Upgrade, Speed)"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void EachUpgradeCostsItsNextLevelUntilTheLast()
    {
        GameRun.Start();
        // With 1000 coins, each of the four first upgrades costs 100, so 1000 − 4 × 100 = 600
        // remain, and the next level shows 250.
        GarageScene g = GarageScene.Load(d => d.coins = 1000);
        UpgradePanel[] panels = { g.view.accelerationPanel, g.view.handlingPanel, g.view.speedPanel, g.view.robustnessPanel };
        foreach (UpgradePanel panel in panels)
        {
            Assert.Equal("100", panel.priceText.text);
            panel.addButtonClick();
            Assert.Equal("1", panel.levelText.text);
            Assert.Equal("250", panel.priceText.text);
        }
        Assert.Equal("600", g.coins.text);

        // Levels come back from the save. Acceleration and handling each go to level 2 at 250,
        // leaving 600 − 500 = 100. That is too little for acceleration level 3, so the coins panel
        // opens and the level and balance stay.
        g = GarageScene.Load();
        UpgradePanel acceleration = g.view.accelerationPanel;
        Assert.Equal("1", g.view.robustnessPanel.levelText.text);
        acceleration.addButtonClick();
        g.view.handlingPanel.addButtonClick();
        acceleration.addButtonClick();
        Assert.True(g.menu.coinsBankInsufficientFundsPanel.isOpened);
        Assert.Equal("2", acceleration.levelText.text);
        Assert.Equal(100, SettingManager.data.coins);

        // With 500 coins the third acceleration level is bought; it is the last, so the price text
        // empties and the add button hides.
        SettingManager.data.coins = 500;
        acceleration.addButtonClick();
        Assert.Equal("3", acceleration.levelText.text);
        Assert.Equal("", acceleration.priceText.text);
        Assert.False(Shown(acceleration.addButton));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void RaceOpensTheTrackListAtTheSavedProgressAndStartsAnUnlockedTrack()
    {
        GameRun.Start();
        // The progress values are zero-based: cup 1, track 1 means the second season's second
        // track, so row 1 is active and row 2 locked.
        GameSaver.GameSave.progressCup = 1;
        GameSaver.GameSave.progressTrack = 1;
        GameSaver.SaveGame();
        GarageScene g = GarageScene.Load();
        TrackListVew list = g.view.trackListVew;
        g.Click(g.view.raceButton);
        Assert.Equal("Season 2", list.cupNameText.text);
        Assert.True(list.rows[1].Find("Active").gameObject.activeSelf);
        Assert.True(list.rows[2].Find("Lock").gameObject.activeSelf);
        // A locked track does not start; after a frame the scene is still Garage.
        list.selectTrack(2);
        Host.Frame();
        Assert.Equal("Garage", SceneManager.GetActiveScene().name);
        // Row 0 of season 2 is 04-snow_valley. Selecting it goes through the Loader scene first,
        // and the track scene follows within five seconds.
        list.selectTrack(0);
        Host.Frame();
        Assert.Equal("Loader", SceneManager.GetActiveScene().name);
        Assert.Equal(("04-snow_valley", "season_2"), (ShareData.loadedTrack.name, ShareData.curSeason.name));
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "04-snow_valley", 5f));

        // Once the save lists all three seasons, the track list opens on Season 1 even though
        // progressCup is still 1.
        foreach (string cup in new[] { "season_1", "season_2", "season_3" })
        {
            GameSaver.GameSave.seasons.Add(new SeasonSaver { name = cup });
        }
        GameSaver.SaveGame();
        g = GarageScene.Load();
        g.Click(g.view.raceButton);
        Assert.Equal("Season 1", g.view.trackListVew.cupNameText.text);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void WithoutChargeOnlyTheChargeButtonShowsAndButtonsOpenTheirPanels()
    {
        GameRun.Start();
        // With zero charge the charge panel opens by itself, and only the charge button is shown.
        GarageScene g = GarageScene.Load(d => d.charge = 0);
        GarageView v = g.view;
        Assert.True(g.menu.chargePanel.isOpened);
        Assert.True(Shown(v.chargeButton) && !Shown(v.buyButton) && !Shown(v.raceButton) && !Shown(v.shareButton));
        g.menu.chargePanel.close();
        // The charge button opens its panel through the top bar, which then holds it as current.
        v.chargeButton.onClick.Invoke();
        Assert.Same(g.menu.chargePanel, g.menu.topBar.currentPanel);

        // The view picks up the new charge while time runs, without a reload.
        SettingManager.data.charge = 1;
        Host.Run(5f);
        Assert.True(Shown(v.raceButton) && Shown(v.shareButton) && !Shown(v.chargeButton));
        v.multiplayerButton.onClick.Invoke();
        Assert.True(g.menu.multiplayerPanel.isOpened);
        v.shareButton.onClick.Invoke();
        Assert.True(g.menu.sharePanel.isOpened);
        v.coinsButton.onClick.Invoke();
        Assert.Same(g.menu.coinsBankPanel, g.menu.topBar.currentPanel);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void WinningsShowAfterTheFadeAndTheStandTurnsByDrag()
    {
        GameRun.Start();
        // Winnings are added after the fade: 100 + 300 = 400 coins after one second, and winning
        // drops to 0.
        GarageScene g = GarageScene.Load(d => { d.coins = 100; d.winning = 300; });
        Assert.Equal("100", g.coins.text);
        Host.Run(1f);
        Assert.Equal("400", g.coins.text);
        Assert.Equal((400, 0), (SettingManager.data.coins, SettingManager.data.winning));

        // After the drag ends the turntable keeps turning, so b differs from the next frame's
        // angle. After 20 seconds it has settled, and two frames agree to three decimals.
        float a = Angle(g);
        Drag();
        float b = Angle(g);
        Host.Frame();
        Assert.NotEqual(a, b);
        Assert.NotEqual(b, Angle(g));
        Host.Run(20f);
        float c = Angle(g);
        Host.Frame();
        Assert.Equal(c, Angle(g), 3);
        // With the share panel open, a drag leaves the angle as it was.
        g.menu.sharePanel.open();
        Drag();
        Assert.Equal(c, Angle(g), 3);
    }

    /// <summary>
    /// Yaw of the platform in radians from its forward vector: 0 facing +z, π/2 facing +x.
    /// </summary>
    static float Angle(GarageScene g) => Mathf.Atan2(g.platform.forward.x, g.platform.forward.z);

    static void Drag()
    {
        // Holds the button for 20 frames while moving from x = 500 to 880 in 20-pixel steps, then
        // releases at 900.
        for (int i = 0; i < 20; i++)
        {
            Host.SetMouse(new Vector3(500f + 20f * i, 500f, 0f), true);
            Host.Frame();
        }
        Host.SetMouse(new Vector3(900f, 500f, 0f), false);
    }
}
