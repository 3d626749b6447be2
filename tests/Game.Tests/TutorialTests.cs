/*
 * Plays the tutorial zones on the tutorial track with joystick controls on Android, adding the
 * zone objects by hand and giving the two control zones the track's input controller. Entering a
 * zone works only for the player's collider in the input and booster zones, and reveals its
 * control, shows a toast and hides the zone so it fires once. The test follows time scale, toast,
 * hint and pause panel through each step and finally checks the design events, which list each
 * step once and in order.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using doodleRace;
using GA = GameAnalyticsSDK.GameAnalytics;

public class TutorialTests
{
    [Fact]
    public void TheZonesRevealTheControlsShowTheirHintsAndReportEachStepOnce()
    {
        GameRun.Start();
        Host.platform = RuntimePlatform.Android;
        SettingManager.instance.init();
        // The joystick setting must be in place before the track loads so that the joystick
        // controls are the ones built.
        SettingManager.data.control = SettingData.ControlType.Joystick;
        RaceScene race = RaceScene.Load("01-tutorial");
        Transform zones = new GameObject("Zones").transform;
        InputTutorial input = Scene.Add<InputTutorial>(zones, "InputTutorial");
        BoosterActionTutorial booster = Scene.Add<BoosterActionTutorial>(zones, "BoosterActionTutorial");
        Scene.Set(input, "_inputController", race.controls);
        Scene.Set(booster, "_inputController", race.controls);
        Transform joystick = race.controls.joystick, action = joystick.Find("Action");
        ElementAccentuator hint = joystick.Find("Left").GetComponent<ElementAccentuator>();
        TutorialToast toast = race.menu.tutorialToast;
        Collider player = race.player.GetComponent<Collider>(), opponent = race.opponents[0].GetComponent<Collider>();
        Host.Frame();
        // At the start the hint on the left control is on while the joystick and its action button
        // are still hidden.
        Assert.True(hint.enabled);
        Assert.False(joystick.gameObject.activeSelf || action.gameObject.activeSelf);
        Host.Run(3f);

        // A collider that is not a car leaves the zone active and shows no toast.
        input.gameObject.SendMessage("OnTriggerEnter", Scene.Add<SphereCollider>(null, "Rock"));
        Assert.True(input.gameObject.activeSelf && !toast.isVisible);
        input.gameObject.SendMessage("OnTriggerEnter", player);
        Host.Run(1f);
        Assert.True(toast.isVisible && joystick.gameObject.activeSelf && !input.gameObject.activeSelf && !race.menu.pausePanel.visible);
        Assert.Equal("<color=#FFFFFF>Press the left and right buttons to steer.</color>", toast.transform.Find("Label").GetComponent<Text>().text);
        // While the steering toast is open, time runs at a quarter speed.
        Assert.Equal(0.25f, Time.timeScale);
        toast.closeButtonClick();
        // Closing the toast restores normal time, shows the pause panel and turns the hint off.
        Assert.True(!toast.isVisible && race.menu.pausePanel.visible && !hint.enabled);
        Assert.Equal(1f, Time.timeScale);

        booster.gameObject.SendMessage("OnTriggerEnter", opponent);
        // An opponent entering the booster zone does nothing; only the player triggers it.
        Assert.True(booster.gameObject.activeSelf && !action.gameObject.activeSelf);
        booster.gameObject.SendMessage("OnTriggerEnter", player);
        Host.Run(0.3f);
        // The booster toast has no close button and the action control is highlighted, so it is
        // dismissed by pressing the control instead.
        Assert.True(action.gameObject.activeSelf && !booster.gameObject.activeSelf && toast.isVisible && !toast.transform.Find("CloseButton").gameObject.activeSelf);
        Assert.True(action.Find("Active").GetComponent<Image>().color.a > 0f);
        Host.SetTouches(new Touch { position = new Vector2(1700f, 600f), phase = TouchPhase.Began });
        Host.Frame();
        // The touch is cleared after one frame so it counts as a single press.
        Host.SetTouches();
        Assert.False(toast.isVisible);
        Assert.Equal(1f, Time.timeScale);

        string[] texts = { "Crash into other cars to slow them down.", "Press the nitro button to speed up.", "Your car is damaged. Press the repair button to fix it." };
        MonoBehaviour[] others = { Scene.Add<CrashTutorial>(zones, "CrashTutorial"), Scene.Add<NitroTutorial>(zones, "NitroTutorial"), Scene.Add<RepairTutorial>(zones, "RepairTutorial") };
        for (int i = 0; i < others.Length; i++)
        {
            // These three zones react to an opponent's collider, and each shows its own text and
            // hides itself within a frame.
            others[i].gameObject.SendMessage("OnTriggerEnter", opponent);
            Host.Frame();
            Assert.True(toast.isVisible && !others[i].gameObject.activeSelf);
            Assert.Contains(texts[i], toast.transform.Find("Label").GetComponent<Text>().text);
        }
        toast.show("tutorial_VehicleUpgrade", 0f, false);
        Host.Frame();
        toast.hide();
        // Showing and hiding a toast directly sends no design event and leaves time at normal
        // speed.
        Assert.Equal(1f, Time.timeScale);
        // The two control zones report both start and completion, while the other three report
        // only completion.
        Assert.Equal(new[] { "InputPractise:Start", "InputPractise:Complete", "BoosterPractise:Start", "BoosterPractise:Complete", "CrashPractise:Complete", "NitroPractise:Complete", "RepairPractise:Complete" },
            GA.events.Where(e => e.kind == "design").Select(e => e.args[0].ToString().Replace("Tutorial:", "")));
        Assert.Empty(Host.errors);
    }
}
