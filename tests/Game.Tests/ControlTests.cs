/*
 * Checks the player's controls in a race: keyboard, touch and joystick layouts, the steering
 * wheel, and the action button with its booster icon. Race starts the game, sets the platform and
 * control type, loads the race and waits for the player's AI to take control. Turn measures how
 * far the heading changes in half a second. Touch and PickUp feed touches and a positive pickup
 * trigger to the car.
 */
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using doodleRace;

public class ControlTests
{
    /// <summary>A started race (the lights counted down) on the platform, with the control setting.</summary>
    static RaceScene Race(RuntimePlatform platform, SettingData.ControlType control = 0, string track = "02-country_road")
    {
        // Settings are initialised before the control type is written, and the race loads only
        // after both, so it starts with this platform and control.
        GameRun.Start();
        Host.platform = platform;
        SettingManager.instance.init();
        SettingManager.data.control = control;
        // No computer opponents, so only the player's car moves.
        RaceScene race = RaceScene.Load(track, 0, 1);
        Assert.True(Host.RunUntil(() => race.player.GetAI().isControlled, 10f));
        return race;
    }

    /// <summary>How far the car turns in half a second: positive right, negative left.</summary>
    static float Turn(Car car)
    {
        Vector3 forward = car.transform.forward;
        Host.Run(0.5f);
        // The y of the cross product is positive for a right turn: forward (0, 0, 1) turning to
        // (1, 0, 0) gives +1.
        return Vector3.Cross(forward, car.transform.forward).y;
    }

    static void Touch(float x, float y, TouchPhase phase = TouchPhase.Began, int count = 1)
    {
        // All touches share the same position and phase, with finger ids 0 to count - 1.
        Touch[] touches = new Touch[count];
        for (int i = 0; i < count; i++)
        {
            touches[i] = new Touch { fingerId = i, position = new Vector2(x, y), phase = phase };
        }
        Host.SetTouches(touches);
    }

    static void PickUp(Car car)
    {
        // A positive Obstacle counts as a pickup. It gets a SphereCollider, which is sent to the
        // car as the trigger.
        Obstacle pickup = Scene.Add<Obstacle>(null, "Pickup");
        pickup.isPositive = true;
        car.gameObject.SendMessage("OnTriggerEnter", pickup.gameObject.AddComponent<SphereCollider>());
    }

    [Fact]
    public void KeyboardDrivesThePlayersCar()
    {
        // With no key held, the car already goes straight and gains speed, and holding "w" does
        // the same.
        Car car = Race(RuntimePlatform.LinuxPlayer).player;
        float speed = car.GetSpeed();
        Assert.InRange(Turn(car), -0.01f, 0.01f);
        Assert.True(car.GetSpeed() > speed);
        Host.SetKey("w", true);
        speed = car.GetSpeed();
        Assert.InRange(Turn(car), -0.01f, 0.01f);
        Assert.True(car.GetSpeed() > speed);
        Host.SetKey("w", false);
        Host.SetKey("d", true);
        Assert.True(Turn(car) > 0.3f);
        Host.SetKey("d", false);
        Host.SetKey("a", true);
        Assert.True(Turn(car) < -0.3f);
        Host.SetKey("a", false);
        // Holding "s" for 4 s makes the speed negative.
        Host.SetKey("s", true);
        Host.Run(4f);
        Assert.True(car.GetSpeed() < 0f);
        Assert.Empty(Host.errors);
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, SettingData.ControlType.Touch)]
    [InlineData(RuntimePlatform.IPhonePlayer, SettingData.ControlType.Joystick)]
    public void TouchZonesTurnTheCar(RuntimePlatform platform, SettingData.ControlType control)
    {
        RaceScene race = Race(platform, control);
        // Of the four layouts, only the chosen one is active.
        Transform layout = control == SettingData.ControlType.Touch ? race.controls.touch : race.controls.joystick;
        foreach (Transform each in new[] { race.controls.steeringWheel, race.controls.swipe, race.controls.touch, race.controls.joystick })
        {
            Assert.Equal(each == layout, each.gameObject.activeSelf);
        }
        // Three fingers at once on the right don't turn the car, while one finger at x 600 turns
        // it right and one at x 200 turns it left.
        Touch(600f, 200f, TouchPhase.Began, 3);
        Assert.InRange(Turn(race.player), -0.01f, 0.01f);
        Touch(600f, 200f);
        Assert.True(Turn(race.player) > 0.3f);
        Touch(200f, 200f);
        Assert.True(Turn(race.player) < -0.3f);
    }

    [Fact]
    public void SteeringWheelSteersByTheFingersAngleAndTheCameraYaw()
    {
        RaceScene race = Race(RuntimePlatform.Android);
        Car car = race.player;
        Transform wheel = race.controls.steeringWheel.Find("Rudder");
        race.controls.ShowControls(true);
        // The wheel's Nitro child starts hidden.
        Assert.False(race.controls.steeringWheel.Find("Nitro").gameObject.activeSelf);
        // The wheel starts turned like the car, seen from the camera (yaw 0).
        Assert.True(Vector3.Distance(wheel.up, car.transform.forward.x * Vector3.right + car.transform.forward.z * Vector3.up) < 0.01f);
        // With the camera yawed 90 degrees, the first touch points the wheel up and the car ends
        // facing world right (+x).
        CameraControl.instance.angles = new Vector3(0f, 90f, 0f);
        Touch(300f, 450f);
        Host.Run(1f);
        Assert.True(Vector3.Angle(car.transform.forward, Vector3.right) < 3f);
        Assert.True(Vector3.Distance(wheel.up, Vector3.up) < 0.01f);
        // Dragging the finger turns the wheel to screen right, and the car, turned 90 degrees
        // further, ends facing world back (-z).
        Touch(450f, 300f, TouchPhase.Moved);
        Host.Run(1f);
        Assert.True(Vector3.Angle(car.transform.forward, Vector3.back) < 3f);
        Assert.True(Vector3.Distance(wheel.up, Vector3.right) < 0.01f);
        // After release the wheel and the car keep their last direction.
        Touch(450f, 300f, TouchPhase.Ended);
        Host.Frame();
        Host.SetTouches();
        Host.Run(1f);
        Assert.True(Vector3.Angle(car.transform.forward, Vector3.back) < 3f);
        Assert.True(Vector3.Distance(wheel.up, Vector3.right) < 0.01f);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ActionButtonFiresTheBoosterOnlyWhenHeldAndAllowed()
    {
        RaceScene race = Race(RuntimePlatform.Android, SettingData.ControlType.Touch);
        Car car = race.player;
        int actions = 0;
        race.controls.controls.onAction += () => actions++;
        // onAction is raised on every press, even with no booster.
        Host.PressKey(KeyCode.Space);
        Host.Frame();
        Assert.Equal(1, actions);
        // Right after a pickup the icon is still spinning, so the press still raises onAction but
        // doesn't spend the booster, whose count stays 1.
        PickUp(car);
        Host.PressKey(KeyCode.Space);
        Host.Frame();
        Assert.Equal(2, actions);
        Assert.Equal(1, car.actionBooster.count);
        // After 1.5 s the spin is over, and a touch at (1700, 600) fires the action and spends the
        // last booster.
        Host.Run(1.5f);
        Touch(1700f, 600f);
        Host.Frame();
        Host.SetTouches();
        Assert.Equal(3, actions);
        Assert.Null(car.actionBooster);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void NewBoosterSpinsItsIconThenShowsItWithItsCount()
    {
        RaceScene race = Race(RuntimePlatform.LinuxPlayer);
        Control control = race.controls.controls;
        Image icon = control._action.Find("Icon").GetComponent<Image>();
        GameObject bevel = control._action.Find("Bevel").gameObject, badge = control._action.Find("BevelBadge").gameObject;
        PickUp(race.player);
        // The icon swaps sprites five times, 0.2 to 0.25 s apart, before the action is allowed.
        // RunUntil stops at the next sprite change or once the action is allowed.
        for (int i = 0; i < 5; i++)
        {
            Sprite spun = icon.sprite;
            float since = Time.time;
            Assert.False(control.canUseAction);
            Assert.True(Host.RunUntil(() => icon.sprite != spun || control.canUseAction, 0.25f));
            Assert.InRange(Time.time - since, 0.2f, 0.25f);
        }
        Assert.True(control.canUseAction);
        Assert.Equal("action_" + race.player.actionBooster.name, icon.sprite.name);
        Assert.True(bevel.activeSelf && !badge.activeSelf);
        // With two boosters, the bevel gives way to the badge showing the count. One use brings
        // the bevel back, and the last use hides the icon, the bevel and the badge.
        while (race.player.actionBooster.count < 2)
        {
            PickUp(race.player);
        }
        Assert.True(!bevel.activeSelf && badge.activeSelf);
        Assert.Equal("2", badge.transform.Find("Text").GetComponent<Text>().text);
        Host.PressKey(KeyCode.Space);
        Host.Frame();
        Assert.True(bevel.activeSelf && !badge.activeSelf);
        Host.PressKey(KeyCode.Space);
        Host.Frame();
        Assert.False(icon.gameObject.activeSelf || bevel.activeSelf || badge.activeSelf);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TutorialShowsTheIconAtOnceAndAMissingIconThrows()
    {
        // On the tutorial track the booster's icon shows at once, with no spin.
        RaceScene race = Race(RuntimePlatform.LinuxPlayer, 0, "01-tutorial");
        PickUp(race.player);
        Assert.True(race.controls.controls.canUseAction);
        Assert.Equal("action_" + race.player.actionBooster.name, race.controls.controls._action.Find("Icon").GetComponent<Image>().sprite.name);
        Host.PressKey(KeyCode.Space);
        Host.Frame();
        // With a sprite list that lacks this booster's sprite, the next pickup logs an error
        // naming the missing action sprite.
        race.controls.actions = new[] { new Sprite { name = "action_Rocket" }, new Sprite { name = "action_Shield" } };
        PickUp(race.player);
        Assert.Contains("Cannot find sprite for action 'action_" + race.player.actionBooster.name + "'.", Host.errors[0].Message);
    }
}
