// Test helper: a track scene as the race scripts look it up: the GrandPrix level (with LevelRace, RaceManager and
// AICheatController) holding GameMenu, the waypoint graph, the player's and computer cars, the controls and the
// race camera. The track is chosen as the track list does (ShareData.curSeason and loadedTrack).
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using doodleRace;
using litebox;
using static Scene;

public class RaceScene
{
    /// <summary>
    /// These references are filled by Build and stay null until Host loads the scene.
    /// </summary>
    public GrandPrix level;
    public RaceManager raceManager;
    public GameMenu menu;
    public ControlController controls;
    public Car player;
    /// <summary>
    /// Cleared and refilled on every Build, so building the same RaceScene again does not double
    /// them.
    /// </summary>
    public List<Car> opponents = new List<Car>();
    public List<Waypoint> waypoints = new List<Waypoint>();

    /// <summary>Loads the track's scene with the given number of computer cars and laps; its objects are awake.</summary>
    public static RaceScene Load(string trackName = "02-country_road", int opponentCount = 2, int laps = 1)
    {
        Cup cup;
        int index;
        // The garage has loaded the save (and with it the campaign progress) before a track is picked.
        Save save = GameSaver.GameSave;
        // GetTrackByName also returns the cup holding the track, which becomes
        // ShareData.curSeason.
        ShareData.loadedTrack = CompaingControl.Instance.GetTrackByName(trackName, out cup, out index);
        ShareData.curSeason = cup;
        RaceScene scene = new RaceScene();
        // The scene object is created first so the registered callback can fill it; Build runs
        // only when Host loads the scene.
        Host.RegisterScene(trackName, () => scene.Build(opponentCount, laps));
        Host.LoadScene(trackName);
        return scene;
    }

    void Build(int opponentCount, int laps)
    {
        opponents.Clear();
        waypoints.Clear();
        // One object carries GrandPrix, LevelRace, RaceManager and AICheatController, so
        // GetComponent on it finds each of them.
        GameObject root = Obj(null, "GrandPrix", typeof(GrandPrix), typeof(LevelRace), typeof(RaceManager), typeof(AICheatController));
        level = root.GetComponent<GrandPrix>();
        raceManager = root.GetComponent<RaceManager>();
        raceManager.laps = laps;
        Environment environment = Add<Environment>(root.transform, "Environment");
        environment.normal = new AudioMixerSnapshot();
        environment.silence = new AudioMixerSnapshot();
        level.environment = environment;

        BuildMenu(root.transform);

        GraphPath graph = Add<GraphPath>(null, "Waypoints");
        graph.gameObject.AddComponent<DrawWaypoints>();
        raceManager.GraphPath = graph;
        // Eight waypoints lie on a circle of radius 40 round the origin, 45° apart: i = 0 at (0,
        // 0, −40), i = 2 at (40, 0, 0), i = 4 at (0, 0, 40). Names run Waypoint_1 to Waypoint_8.
        for (int i = 0; i < 8; i++)
        {
            float angle = i * Mathf.PI / 4f;
            Waypoint waypoint = Add<Waypoint>(graph.transform, "Waypoint_" + (i + 1));
            waypoint.transform.position = new Vector3(40f * Mathf.Sin(angle), 0f, -40f * Mathf.Cos(angle));
            waypoints.Add(waypoint);
        }

        // Cars come after the waypoints because AddCar places them at waypoint 0 and aims them at
        // waypoint 1.
        player = AddCar("PlayerCar", true, 0f);
        for (int i = 0; i < opponentCount; i++)
        {
            // Opponents alternate sides in widening steps of ±3 × (i / 2 + 1): 3, −3, 6, −6 for
            // the first four.
            opponents.Add(AddCar("Opponent_" + (i + 1), false, (i % 2 == 0 ? 3f : -3f) * (i / 2 + 1)));
        }

        BuildControls();
        Add<CameraControl>(null, "Camera");
    }

    /// <summary>
    /// Runs frames until the race starts and then until the player has finished, moving the player's car at 40
    /// units a second (and, at a speed above 0, the computer cars at theirs) along the waypoints, as the physics would.
    /// </summary>
    public void Drive(float opponentSpeed = 0f)
    {
        List<Car> cars = new List<Car> { player };
        // Opponents are moved only when opponentSpeed is positive; at 0 they stay where AddCar put
        // them.
        if (opponentSpeed > 0f)
        {
            cars.AddRange(opponents);
        }
        // next[i] counts waypoints reached by car i. It only grows and is wrapped with % 8 when
        // used, so every car first heads for waypoint 1.
        int[] next = new int[cars.Count];
        Racer racer = player.GetAI().racer;
        // Waits at most five seconds for the player's AI to be controlled before moving anything.
        Host.RunUntil(() => player.GetAI().isControlled, 5f);
        // t adds 1/60 per frame whatever Time.deltaTime is, so the loop stops after 7200 frames
        // even if the player never finishes.
        for (float t = 0f; t < 120f && !racer.finished; t += 1f / 60f)
        {
            Host.Frame();
            for (int i = 0; i < cars.Count; i++)
            {
                Transform car = cars[i].transform;
                Vector3 target = waypoints[(next[i] + 1) % waypoints.Count].transform.position;
                // Keeping the car's own height makes the move purely horizontal.
                target.y = car.position.y;
                // A lap is eight chords of about 30.6 units (2 × 40 × sin 22.5°), roughly 245
                // units: about 6.1 seconds at 40 and 4.1 at 60.
                car.position = Vector3.MoveTowards(car.position, target, (i == 0 ? 40f : opponentSpeed) * Time.deltaTime);
                // Within 0.1 units (0.01 squared) counts as reached, and the car turns to the
                // following waypoint.
                if ((car.position - target).sqrMagnitude < 0.01f)
                {
                    next[i]++;
                }
                // Facing is set after the step, so a car that just reached a waypoint already
                // looks at the next one.
                car.rotation = Quaternion.LookRotation(waypoints[(next[i] + 1) % waypoints.Count].transform.position - car.position);
            }
        }
    }

    Car AddCar(string name, bool isPlayer, float side)
    {
        // Every car has Car, AI and SphereCollider on one object, the Car tag, difficulty 0.5 and
        // a Spoiler child with DestroybleCarElement.
        GameObject go = Obj(null, name, typeof(Car), typeof(AI), typeof(SphereCollider));
        go.tag = "Car";
        go.transform.position = waypoints[0].transform.position + new Vector3(0f, 0f, side);
        go.transform.rotation = Quaternion.LookRotation(waypoints[1].transform.position - waypoints[0].transform.position);
        AI ai = go.GetComponent<AI>();
        ai.isPlayer = isPlayer;
        ai.difficult = 0.5f;
        Obj(go.transform, "Spoiler", typeof(DestroybleCarElement));
        return go.GetComponent<Car>();
    }

    void BuildMenu(Transform root)
    {
        menu = Add<GameMenu>(root, "GameMenu");
        PaparazzoController paparazzo = Add<PaparazzoController>(null, "Paparazzo");
        // The paparazzo is built inactive and handed to the menu as its prefab, so it is not live
        // in the scene itself.
        paparazzo.gameObject.SetActive(false);
        menu.paparazzoPrefab = paparazzo;
        Transform panel = Obj(menu.transform, "Panel").transform;

        Transform pause = Add<PausePanel>(panel, "PausePanel").transform;
        Obj(pause, "PauseButton");
        Transform lights = Add<TrafficLights>(pause, "TrafficLights").transform;
        Obj(lights, "WhiteLine");
        Transform buttons = Obj(lights, "ButtonLine").transform;
        Transform colors = Obj(lights, "ColorLine").transform;
        for (int i = 1; i <= 3; i++)
        {
            Obj(buttons, "Button_" + i);
            Obj(colors, "Light_" + i);
        }
        Add<ConfirmationPanel>(pause, "QuitConfirmation");
        RetireConfirmationPanel retire = Add<RetireConfirmationPanel>(pause, "RetireConfirmation");
        Transform charge = Obj(retire.transform, "Charge").transform;
        Obj(charge, "Icon", typeof(Battery));
        // Set assigns the field named by the string, here the retire panel's charge and retire
        // transforms.
        Set(retire, "_chargeTransform", charge);
        Set(retire, "_retireTransform", Obj(retire.transform, "Retire").transform);

        TutorialToast toast = Obj(panel, "TutorialToast", typeof(TutorialToast), typeof(SlowMotionController)).GetComponent<TutorialToast>();
        Set(toast, "_labelText", Add<Text>(toast.transform, "Label"));
        Set(toast, "_closeButton", Add<Button>(toast.transform, "CloseButton"));
        // The toast's SlowMotionController sits on the toast's own object and is assigned to
        // _slowMotion.
        Set(toast, "_slowMotion", toast.GetComponent<SlowMotionController>());
        Add<NotificationToast>(panel, "NotificationToast");

        Transform banner = Add<ResultBanner>(panel, "ResultBanner").transform;
        Navigation(banner, "RemoveAdsButton", "NextButton");

        ResultProfit profit = Add<ResultProfit>(panel, "ResultProfit");
        ScrollRect table = Add<ScrollRect>(profit.transform, "Table");
        Set(profit, "_table", table);
        Set(profit, "_header", Row(profit.transform, "Header"));
        // Ten rows under the scroll table plus a separate header row, each built by Row.
        profit.rows = new ResultItemRenderer[10];
        for (int i = 0; i < profit.rows.Length; i++)
        {
            profit.rows[i] = Row(table.transform, "Row_" + (i + 1));
        }
        Navigation(profit.transform, "DoubleButton", "AdsButton", "ChargeButton", "RetireButton", "NextButton");

        Transform result = Add<ResultTable>(panel, "ResultTable").transform;
        Transform navigation = Navigation(result, "TwitterButton", "ShareButton", "EveryplayButton", "NextButton");
        // The share preview hangs under ShareButton, found through the transform Navigation
        // returns.
        Transform preview = Obj(navigation.Find("ShareButton"), "Preview").transform;
        Add<WinnerShareItemRenderer>(preview, "ShareItemRenderer");
    }

    static Transform Navigation(Transform parent, params string[] buttons)
    {
        // Adds a Navigation child holding one Button object per name, in the given order, and
        // returns it so buttons can be found by name.
        Transform navigation = Obj(parent, "Navigation").transform;
        foreach (string button in buttons)
        {
            Obj(navigation, button, typeof(Button));
        }
        return navigation;
    }

    static ResultItemRenderer Row(Transform parent, string name)
    {
        // Each row has Content with NameText, DescText and ValueText, and an Active image beside
        // Content.
        ResultItemRenderer row = Add<ResultItemRenderer>(parent, name);
        Transform content = Obj(row.transform, "Content").transform;
        Add<Text>(content, "NameText");
        Add<Text>(content, "DescText");
        Add<Text>(content, "ValueText");
        Add<Image>(row.transform, "Active");
        return row;
    }

    void BuildControls()
    {
        controls = Add<ControlController>(null, "Controls");
        controls.actions = new Sprite[] { new Sprite { name = "action_Nitro" }, new Sprite { name = "action_Jump" } };
        // Steering wheel, swipe, touch and joystick all get the same 960, 540, 1920, 1080 figures.
        // The steering wheel adds Rudder and Nitro, touch and joystick each add Left and Right,
        // and all but swipe get an Action button.
        controls.steeringWheel = Ui(controls.transform, "SteeringWheel", 960f, 540f, 1920f, 1080f);
        Hint(Ui(controls.steeringWheel, "Rudder", 300f, 300f, 400f, 400f, typeof(ElementAccentuator)));
        Ui(controls.steeringWheel, "Nitro", 1700f, 250f, 200f, 200f);
        Action(controls.steeringWheel);
        controls.swipe = Ui(controls.transform, "Swipe", 960f, 540f, 1920f, 1080f);
        controls.touch = Ui(controls.transform, "Touch", 960f, 540f, 1920f, 1080f);
        controls.joystick = Ui(controls.transform, "Joystick", 960f, 540f, 1920f, 1080f);
        foreach (Transform layout in new[] { controls.touch, controls.joystick })
        {
            Hint(Ui(layout, "Left", 200f, 200f, 300f, 300f, typeof(ElementAccentuator)));
            Hint(Ui(layout, "Right", 600f, 200f, 300f, 300f, typeof(ElementAccentuator)));
            Action(layout);
        }
    }

    /// <summary>A control's tutorial hint: off until the tutorial track turns it on.</summary>
    static RectTransform Hint(RectTransform control)
    {
        // The accentuator starts disabled and an Active image child is added; the control is
        // returned so calls can nest.
        control.GetComponent<ElementAccentuator>().enabled = false;
        Add<Image>(control, "Active");
        return control;
    }

    /// <summary>The action button with its icon, badges and tutorial hint.</summary>
    static void Action(Transform layout)
    {
        // The action control sits at 1700, 600, size 200, and is itself a hint; Icon, Bevel and
        // BevelBadge with its Text are added to it.
        RectTransform action = Hint(Ui(layout, "Action", 1700f, 600f, 200f, 200f, typeof(ElementAccentuator)));
        Add<Image>(action, "Icon");
        Obj(action, "Bevel");
        Add<Text>(Obj(action, "BevelBadge").transform, "Text");
    }
}
