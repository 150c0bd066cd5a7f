// The host's builder for the gameplay scene (build index 6): EventHandling and its UI, seven buses,
// ten career levels with their stops, three bonus levels and the free-mode objects, in plain form.
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public static class Gameplay
{
    /// <summary>
    /// Career level l has its root and its start spot at x = l * 200, so level 3 sits at x = 600.
    /// Stop s lies at local z = 35 + 30 * s, so stop 2 is at z = 95. Bonus levels reuse the 200
    /// spacing from x = 2000, which is past the last career level at x = 1800.
    /// </summary>
    public const float LevelSpacing = 200f, FirstStopZ = 35f, StopSpacing = 30f;
    /// <summary>
    /// Every Walker is put on PassengerLayer, and the Road object is put on RoadLayer.
    /// </summary>
    public const int PassengerLayer = 9, RoadLayer = 8;

    /// <summary>
    /// The EventHandling components are added first because the lambdas and fields set below refer
    /// to them. Levels come last because they need the drop table and the Obstacles transform.
    /// </summary>
    public static void Build()
    {
        var events = Make.Obj("EventHandling");
        var vehicle = events.AddComponent<VehicleControl>();
        var manager = events.AddComponent<GameManager>();
        var sound = events.AddComponent<SoundManager>();
        var time = events.AddComponent<TimeSystem>();
        var result = events.AddComponent<ResultShow>();
        var message = events.AddComponent<MessagePopUp>();
        var xp = events.AddComponent<XPHandling>();
        var doors = events.AddComponent<DoorsHandling>();
        var cameras = events.AddComponent<CameraControl>();
        var blinking = events.AddComponent<BlinkingEffect>();
        var wheel = events.AddComponent<SteeringWheel>();
        events.AddComponent<BusPassenger>();
        events.AddComponent<PassengerDropCount>();
        var target = events.AddComponent<ParkingTarget>();

        var hud = Make.Ui("HUD");
        Transform ui = hud.transform;
        // Buttons that go through handle send a fixed string to GameManager.ControlsHandling. In
        // the loops below, the button's own name is that string.
        UnityAction<string> handle = manager.ControlsHandling;

        // Driving controls: vehicle_controls children 0 to 8.
        manager.vehicle_controls = Make.Ui("VehicleControls", ui);
        // Keep this creation order: the nine objects made under pad, from Handbrake to
        // PedalControls, are the children 0 to 8 named above.
        Transform pad = manager.vehicle_controls.transform;
        // Each Pointer takes a press action and a release action. The release action sets the
        // input back to 0, so letting go ends the brake, steer or pedal input.
        Make.Pointer("Handbrake", pad, () => vehicle.Handbrake(1), () => vehicle.Handbrake(0));
        Make.Image("SteerPanel", pad);
        Make.Pointer("Left", pad, () => vehicle.SteerInput(-1), () => vehicle.SteerInput(0));
        Make.Pointer("Right", pad, () => vehicle.SteerInput(1), () => vehicle.SteerInput(0));
        Make.Image("TiltIcon", pad);
        wheel.wheel = (RectTransform)Make.Image("Wheel", pad).transform;
        // Host.Wheel uses this screen position, (200, 200), as the centre it drags the pointer
        // around.
        wheel.wheel.position = new Vector3(200, 200, 0);
        var gears = Make.Ui("GearControls", pad).transform;
        Make.Ui("Cruise", pad);
        var pedals = Make.Ui("PedalControls", pad).transform;
        // Accelerator and Brake are made twice, once under GearControls and once under
        // PedalControls. Each driving layout gets its own pair, wired to the same vehicle inputs.
        Make.Pointer("Accelerator", gears, () => vehicle.VelocityInput(1), () => vehicle.VelocityInput(0));
        Make.Pointer("Brake", gears, () => vehicle.BrakeInput(1), () => vehicle.BrakeInput(0));
        // gear_box[0] is GearD and sends -1. gear_box[1] is GearR and sends +1.
        vehicle.gear_box = new[] { Make.Button("GearD", gears, () => vehicle.GearInput(-1)).gameObject, Make.Button("GearR", gears, () => vehicle.GearInput(1)).gameObject };
        Make.Pointer("Accelerator", pedals, () => vehicle.VelocityInput(1), () => vehicle.VelocityInput(0));
        Make.Pointer("Brake", pedals, () => vehicle.BrakeInput(1), () => vehicle.BrakeInput(0));

        manager.generic_controls = Make.Ui("GenericControls", ui);
        Transform generic = manager.generic_controls.transform;
        var indicators = Make.Ui("IndicatorPanel", generic).transform;
        blinking.blinking_buttons = new[]
        {
            Make.Button("Hazard", indicators, vehicle.Alert),
            Make.Button("LeftIndicator", indicators, vehicle.LeftIndicator),
            Make.Button("RightIndicator", indicators, vehicle.RightIndicator),
        };
        // The six sprites come in on/off pairs, in the same order as blinking_buttons: hazard at 0
        // and 1, left at 2 and 3, right at 4 and 5.
        blinking.buttons_sprite = new[] { "hazard on", "hazard", "left on", "left", "right on", "right" }.Select(Make.Sprite).ToArray();
        Make.Button("Pause", generic, () => handle("Pause"));
        Make.Button("Camera", generic, cameras.ChangeView);
        Make.Button("ResetCamera", generic, cameras.ResetCamera);
        vehicle.seat_belt_btn = Make.Button("SeatBelt", generic, vehicle.SeatBelt).gameObject;
        manager.unlockMapButton = Make.Button("UnlockMap", generic, manager.WatchUnlockMapRV).gameObject;
        manager.GetMoreTimeButton = Make.Button("GetMoreTime", ui, manager.WatchGetMoreTimeRV, false).gameObject;
        manager.GetMoreFuelButton = Make.Button("GetMoreFuel", ui, manager.WatchGetMoreFuelRV, false).gameObject;

        var vehicleManager = Make.Obj("VehicleManager").AddComponent<VehicleManager>();
        // The index of each entry in manager.controls is fixed by this order. UpgradeBus must stay
        // at 4, because the next line reads controls[4].
        manager.controls = new[]
        {
            Make.Button("Lights", ui, vehicle.SpotLights, false).gameObject,
            Make.Button("Wiper", ui, vehicle.BusWiper, false).gameObject,
            Make.Button("Horn", ui, sound.Horn, false).gameObject,
            Make.Button("MinimapSize", ui, () => manager.ControlMinimap(!bl_MiniMap.isFullScreen), false).gameObject,
            Make.Button("UpgradeBus", ui, null, false).gameObject,
        };
        var upgrade = manager.controls[4];
        // The listener is added after creation because it must capture the button's own
        // GameObject, which it passes to VehicleManager.Upgrade. The button was made with a null
        // action.
        upgrade.GetComponent<Button>().onClick.AddListener(() => vehicleManager.Upgrade(upgrade));
        Make.Text("UpgradeBusText", upgrade.transform, "Upgrade");

        // EngineStart is given an Animation component, and its EngineOn image is made as its
        // child.
        manager.engine_start = Make.Button("EngineStart", ui, manager.ToggleEngine).gameObject;
        manager.engine_start.AddComponent<Animation>();
        Make.Image("EngineOn", manager.engine_start.transform);
        doors.door_btn = new[] { Make.Button("OpenDoor", ui, doors.DoorOpen, false).gameObject, Make.Button("CloseDoor", ui, doors.DoorClose, false).gameObject };

        // Read-outs.
        vehicle.speed_text = Make.Text("Speed", ui);
        Make.Text("SpeedKmh", ui).gameObject.AddComponent<AccelerationText>();
        Make.Text("Gear", ui).gameObject.AddComponent<RpmText>().fillBar = Make.Image("RpmBar", ui);
        Make.Image("SpeedoNeedle", ui).gameObject.AddComponent<SpeedNeedle>().speed_bar = Make.Image("SpeedBar", ui);
        time.timer = Make.Text("Timer", ui);
        // Career level l gets a required time of 150 + 30 * l, so level 0 gets 150 and level 9
        // gets 420.
        time.required_time = Enumerable.Range(0, 10).Select(l => 150f + 30 * l).ToArray();
        xp.xp_text = Make.Text("XP", ui);
        cameras.camera_view = Make.Obj("MainCamera").AddComponent<EVP.VehicleCameraController>();
        cameras.cameraNoText = new[] { Make.Text("CameraNo", ui) };

        // The positive and negative arrays run in parallel order: general XP, indicator, signal,
        // and then parking or hit. In each tuple, Item1 is the object name and Item2 is its text.
        message.positive_points_msg = new[] { ("XPGain", "XP up"), ("IndicatorXP", "Indicated turn"), ("SignalXP", "Green light"), ("ParkingXP", "Parked") }
            .Select(m => Message(m.Item1, ui, m.Item2)).ToArray();
        message.negative_points_msg = new[] { ("XPLoss", "XP down"), ("IndicatorPenalty", "Turn without indicator"), ("SignalPenalty", "Red light"), ("HitPenalty", "Hit") }
            .Select(m => Message(m.Item1, ui, m.Item2)).ToArray();
        message.cash_message = Message("CashMessage", ui, "+500 cash");
        message.seat_belt_message = Message("SeatBeltMessage", ui, "Seat belt on +100 XP");
        message.wrongDirection_message = Message("WrongDirection", ui, "Wrong way round: park facing the other way");

        // Minimap.
        manager.m_bl_MiniMap = Make.Obj("MiniMap").AddComponent<bl_MiniMap>();
        vehicleManager.map = manager.m_bl_MiniMap;
        manager.minimapUI = Make.Ui("MinimapCanvas").AddComponent<Canvas>();
        manager.minimapTransform = (RectTransform)Make.Ui("MinimapSpot", ui).transform;
        // Both marker objects are handed to EngineLoop.MakeAsset, and the results form
        // ParkingTarget's prefab array.
        target.target_prefab = new[] { "TargetMarkerA", "TargetMarkerB" }.Select(n => EngineLoop.MakeAsset(Make.Obj(n))).ToArray();

        // Sound.
        sound.audio_source = Make.Sources(events, 6);
        sound.clips = Make.Assets<AudioClip>("clip", 9);
        sound.music_sound_sprites = new[] { "music off", "music on", "sound off", "sound on" }.Select(Make.Sprite).ToArray();

        // Dialogues: 0 pause, 1 reward offer, 2 fail, 3 complete, 4 final, 5 rating.
        manager.dialogues = Make.Ui("Dialogues", ui);
        Transform dialogues = manager.dialogues.transform;
        // The dialogue panels must be created in the order listed above: pause, reward offer,
        // fail, complete, final, rating. That creation order is what gives them their indexes.
        var pause = Make.Ui("PausePanel", dialogues, false).transform;
        foreach (string name in new[] { "Resume", "Restart", "Home", "Music", "Sound" })
            Make.Button(name, pause, () => handle(name));
        manager.pause_btn_pressed = Make.Sprite("pressed");
        manager.pause_btn_unpressed = Make.Sprite("unpressed");
        // Only button "0" gets true for the last flag. Buttons "1" and "2" get false.
        manager.pause_btns = new[] { "0", "1", "2" }.Select(n => Make.Button(n, pause, () => handle(n), n == "0").gameObject).ToArray();
        manager.unlockTiltButton = Make.Button("UnlockTilt", pause, manager.WatchTiltRV).gameObject;
        manager.unlockSteeringButton = Make.Button("UnlockWheel", pause, manager.WatchSteeringRV).gameObject;
        Make.Button("Pedals", pause, () => manager.DrivingSwitch(0));
        Make.Button("Gears", pause, () => manager.DrivingSwitch(1));
        manager.driving_selection_arrow = new[] { Make.Image("PedalsArrow", pause).gameObject, Make.Image("GearsArrow", pause).gameObject };
        manager.music_sound_slider = new[] { Make.Ui("MusicSliderPanel", pause, false), Make.Ui("SoundSliderPanel", pause, false) };
        // The lambdas drop the slider value v, because MusicVolume and SoundVolume take no
        // argument.
        sound.music_slider = Make.Slider("MusicSlider", manager.music_sound_slider[0].transform, v => sound.MusicVolume());
        sound.sound_slider = Make.Slider("SoundSlider", manager.music_sound_slider[1].transform, v => sound.SoundVolume());
        sound.music_sound = new[] { Make.Image("MusicIcon", pause), Make.Image("SoundIcon", pause) };
        var removeAds = Make.Button("RemoveAds", pause, null).gameObject;
        // RemoveAds has no click action of its own. Its behaviour rests on the UHIAPSimplifier
        // component, which is set to the item name "RemoveAds".
        removeAds.AddComponent<UHIAPSimplifier>().inAppItemName = "RemoveAds";
        manager.btnRemoveAds = new[] { removeAds };

        var offer = Make.Ui("RewardPanel", dialogues, false).transform;
        // The time-up offer and the fuel offer are siblings under RewardPanel. Both have a
        // CancelVideo button sending the same command, so Host's click finds them by the same
        // name.
        var timeUp = Make.Ui("TimeUpOffer", offer, false).transform;
        Make.Text("TimeUpText", timeUp, "Time is up: watch a video for 120 s more, or pay 500 cash");
        Make.Button("WatchTimeVideo", timeUp, manager.WatchTimeRV);
        Make.Button("RefillCash", timeUp, () => handle("RefillCash"));
        Make.Button("CancelVideo", timeUp, () => handle("CancelVideo"));
        var fuelOut = Make.Ui("FuelOffer", offer, false).transform;
        Make.Text("FuelOutText", fuelOut, "Out of fuel: watch a video to refill");
        Make.Button("WatchFuelVideo", fuelOut, manager.WatchFuelRV);
        Make.Button("CancelVideo", fuelOut, () => handle("CancelVideo"));

        // Each result array has two slots. ResultTexts fills slot 0 from the fail panel and slot 1
        // from the complete panel.
        result.distance = new Text[2]; result.time = new Text[2]; result.earned_cash = new Text[2];
        result.xp = new Text[2]; result.bonus = new Text[2]; result.total_cash = new Text[2];
        // Completing level l pays 1000 + 500 * l, so level 0 pays 1000 and level 9 pays 5500.
        result.level_complete_cash = Enumerable.Range(0, 10).Select(l => 1000 + 500 * l).ToArray();
        var fail = Make.Ui("FailPanel", dialogues, false);
        Make.Text("FailTitle", fail.transform, "Level failed");
        Make.Button("Restart", fail.transform, () => handle("Restart"));
        Make.Button("Home", fail.transform, () => handle("Home"));
        Make.Text("PassengerHit", fail.transform, "You hit a passenger", false);
        ResultTexts(result, 0, fail.transform, "Fail");
        // The fail panel and the complete panel each carry a ShowAnalyticsEnd. Only the
        // progression status differs: Fail here, Complete below.
        fail.AddComponent<ShowAnalyticsEnd>().m_GAProgressionStatus = GameAnalyticsSDK.GAProgressionStatus.Fail;
        var complete = Make.Ui("CompletePanel", dialogues, false);
        Make.Text("CompleteTitle", complete.transform, "Level complete");
        ResultTexts(result, 1, complete.transform, "Complete");
        foreach (string name in new[] { "Next", "Restart", "Home" })
            Make.Button(name, complete.transform, () => handle(name));
        manager.doubleYourRewardButton = Make.Button("DoubleReward", complete.transform, manager.WatchDoubleYourReward).gameObject;
        complete.AddComponent<ShowAnalyticsEnd>().m_GAProgressionStatus = GameAnalyticsSDK.GAProgressionStatus.Complete;
        var final = Make.Ui("FinalPanel", dialogues, false).transform;
        Make.Text("FinalTitle", final, "Every level done: free mode is unlocked");
        Make.Button("Home", final, () => handle("Home"));
        manager.random_icons = Make.Icons(hud, final);
        var rating = Make.Ui("RatingDialog", dialogues, false).transform;
        Make.Text("RatingText", rating, "Enjoying the game? Rate it");
        Make.Button("Rate", rating, () => handle("Rate"));
        Make.Button("Dismiss", rating, () => handle("Dismiss"));

        // The world: road, buses, levels.
        var road = Make.Obj("Road");
        road.layer = RoadLayer;
        // One road trigger, 10000 by 10000 and centred at the origin, spans every level root from
        // x = 0 to x = 2400.
        Box(road, new Vector3(0, 0, 0), new Vector3(10000, 1, 10000), true);
        var fuelPanel = Make.Ui("FuelPanel", ui);
        manager.fuel_handling = Make.Image("FuelBar", fuelPanel.transform).gameObject.AddComponent<FuelHandling>();
        // The fuel distance for level l is 0.5 + 0.1 * l, so level 0 gets 0.5 and level 9 gets
        // 1.4.
        manager.fuel_handling.total_distance = Enumerable.Range(0, 10).Select(l => 0.5f + 0.1f * l).ToArray();
        var obstacles = Make.Obj("Obstacles");
        manager.m_obstaclesController = obstacles.AddComponent<ObstaclesController>();
        var water = Make.Obj("Water");
        water.AddComponent<Renderer>();
        water.AddComponent<Water>();
        // The fuel panel is grouped with the obstacles and the water in normalLevelObjects, apart
        // from the career-only and free-mode-only objects.
        manager.normalLevelObjects = new[] { obstacles, water, fuelPanel };
        manager.careerModeObjects = new[] { Make.Obj("CareerSigns") };
        manager.freeModeObjects = new[] { Make.Obj("FreeModeTraffic") };

        vehicle.headlight_material = Make.Assets<Material>("headlight ", 2);
        vehicle.reverselight_material = Make.Assets<Material>("reverse light ", 2);
        vehicle.brakelight_material = Make.Assets<Material>("brake light ", 2);
        // There are seven textures, one for each entry of vehicleManager.vehicles below.
        vehicle.busTextures = Enumerable.Range(0, 7).Select(i => new BusTexture { baseImage = new Texture(), normalImage = new Texture() }).ToArray();
        var vehicles = Make.Obj("Vehicles").transform;
        // Bus0 to Bus5 get the full Bus build. SchoolBus, at index 6, gets only BusBase: it has no
        // cabin view, seats, doors, lights, wipers, wheels or Pick trigger.
        vehicleManager.vehicles = Enumerable.Range(0, 6).Select(i => Bus("Bus" + i, vehicles)).Concat(new[] { BusBase("SchoolBus", vehicles) }).ToArray();
        // Start spots have no parent. Each one sits at its career level's root position, x = l *
        // 200.
        vehicleManager.vehicle_position = Enumerable.Range(0, 10).Select(l => Spot("Start" + l, new Vector3(l * LevelSpacing, 0, 0))).ToArray();
        // School bus start b matches bonus level b's root at x = 2000 + b * 200.
        vehicleManager.school_bus_position = Enumerable.Range(0, 3).Select(b => Spot("SchoolBusStart" + b, new Vector3(2000 + b * LevelSpacing, 0, 0))).ToArray();

        // Each level gets as many stops as the game's own drop table gives drops for it.
        var dropCounts = new PassengerDropCount();
        // Start is non-public, so it is called by reflection on an instance made with new, outside
        // any GameObject. This fills drop_count, which is indexed [level, stop].
        typeof(PassengerDropCount).GetMethod("Start", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(dropCounts, null);
        var levels = Make.Obj("Levels").transform;
        // Level is given the shared Obstacles transform, so each level's obstacles are parented
        // there and not under the level root.
        manager.levels = Enumerable.Range(0, 10).Select(l => Level(l, levels, dropCounts.drop_count, obstacles.transform)).ToArray();
        manager.bonus_level = Enumerable.Range(0, 3).Select(b => BonusLevel(b, levels)).ToArray();
    }

    /// <summary>
    /// The text is created with the flag false, and an Animation is added to it. The GameObject is
    /// returned for MessagePopUp's arrays.
    /// </summary>
    static GameObject Message(string name, Transform parent, string text)
    {
        var t = Make.Text(name, parent, text, false);
        t.gameObject.AddComponent<Animation>();
        return t.gameObject;
    }

    /// <summary>
    /// ResultTexts fills slot i of all six result arrays. The two "x2" texts are made as children
    /// of the cash text and the total text, not of the panel.
    /// </summary>
    static void ResultTexts(ResultShow result, int i, Transform panel, string prefix)
    {
        result.distance[i] = Make.Text(prefix + "Distance", panel);
        result.time[i] = Make.Text(prefix + "Time", panel);
        result.earned_cash[i] = Make.Text(prefix + "Cash", panel);
        Make.Text(prefix + "CashBonus", result.earned_cash[i].transform, "x2", false);
        result.xp[i] = Make.Text(prefix + "XP", panel);
        result.bonus[i] = Make.Text(prefix + "Bonus", panel);
        result.total_cash[i] = Make.Text(prefix + "Total", panel);
        Make.Text(prefix + "TotalBonus", result.total_cash[i].transform, "x2", false);
    }

    /// <summary>
    /// Each call adds another BoxCollider, so calling it twice on one object leaves two colliders.
    /// </summary>
    static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
    {
        var box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// The position is set as local after parenting. With a null parent, as in Spot, it acts as a
    /// world position.
    /// </summary>
    static GameObject At(string name, Transform parent, Vector3 localPosition, bool active = true)
    {
        var go = Make.Obj(name, parent, active);
        go.transform.localPosition = localPosition;
        return go;
    }

    /// <summary>The front and back triggers at either end of a bus or a bay.</summary>
    static GameObject[] EndTriggers(Transform parent)
    {
        // The front trigger is at z = +4.5 and the back trigger at z = -4.5, each a 1x1x1 box
        // raised by 1. The returned array holds front first, then back.
        return new[] { ("FrontTrigger", 4.5f), ("BackTrigger", -4.5f) }.Select(end =>
        {
            var trigger = At(end.Item1, parent, new Vector3(0, 0, end.Item2));
            Box(trigger, new Vector3(0, 1, 0), Vector3.one, true);
            return trigger;
        }).ToArray();
    }

    static GameObject Spot(string name, Vector3 position) { return At(name, null, position); }

    static GameObject Walker(string name, Transform parent, Vector3 localPosition, bool active)
    {
        // Walkers are tagged Passenger and given a solid 0.5 x 2 x 0.5 box. The kinematic
        // Rigidbody keeps physics from moving them, which leaves their movement to NavMeshAgent
        // and AICharacterControl.
        var walker = At(name, parent, localPosition, active);
        walker.tag = "Passenger";
        walker.layer = PassengerLayer;
        Box(walker, new Vector3(0, 1, 0), new Vector3(0.5f, 2, 0.5f), false);
        walker.AddComponent<Rigidbody>().isKinematic = true;
        walker.AddComponent<NavMeshAgent>();
        walker.AddComponent<AICharacterControl>();
        return walker;
    }

    /// <summary>The parts every bus shares: body, physics, camera views, triggers and dashboard.</summary>
    static GameObject BusBase(string name, Transform parent)
    {
        // The bus is made with the flag false, the same third argument At uses as its active flag.
        var bus = Make.Obj(name, parent, false);
        bus.tag = "Player";
        bus.AddComponent<Rigidbody>().mass = 2000f;
        var controller = bus.AddComponent<EVP.VehicleController>();
        var gear = bus.AddComponent<GearConfig>();
        // The gear config gets five target speeds, from 5 up to 28.
        gear.targetSpeedForGear = new[] { 5f, 10f, 15f, 20f, 28f };
        gear.gearShiftingClips = Make.Assets<AudioClip>("gear shift ", 2);
        // The standard input drives this bus's own controller, and the vehicle audio component
        // starts disabled.
        bus.AddComponent<EVP.VehicleStandardInput>().target = controller;
        bus.AddComponent<EVP.VehicleAudio>().enabled = false;
        bus.AddComponent<DistanceCalculation>();
        var body = At("BodyCollider", bus.transform, Vector3.zero);
        body.tag = "PlayerBody";
        // BodyCollider is a solid 2.6 x 3 x 10 box. Sensor, set below, is a 3 x 3 x 10.5 trigger
        // on the same centre, so it encloses the body.
        Box(body, new Vector3(0, 1.5f, 0), new Vector3(2.6f, 3, 10), false);
        var views = Make.Obj("CameraView", bus.transform).transform;
        // Every bus gets the follow view and the orbit view, both without the steering wheel. Bus
        // adds a third, the cabin view, so SchoolBus has only these two.
        View("FollowView", views, EVP.VehicleCameraController.Mode.SmoothFollow, false);
        View("OrbitView", views, EVP.VehicleCameraController.Mode.MouseOrbit, false);
        Make.Obj("Audio", bus.transform);
        // The Trigger holder gets the front and back triggers here. Bus later finds it by name to
        // add parking handling and the Pick trigger.
        EndTriggers(Make.Obj("Trigger", bus.transform).transform);
        var sensor = At("Sensor", bus.transform, Vector3.zero);
        Box(sensor, new Vector3(0, 1.5f, 0), new Vector3(3, 3, 10.5f), true);
        sensor.AddComponent<IndicatorHandling>().light_mats = Make.Assets<Material>("indicator ", 2);
        sensor.AddComponent<CivilianCollision>();
        sensor.AddComponent<TrafficRules>();
        sensor.AddComponent<DirectionChecker>();
        var dashboard = Make.Obj("Dashboard", bus.transform).AddComponent<DashboardConfig>();
        dashboard.leftIndicator = Make.Obj("DashLeftIndicator", dashboard.transform);
        dashboard.leftIndicator.AddComponent<Renderer>();
        dashboard.rightIndicator = Make.Obj("DashRightIndicator", dashboard.transform);
        dashboard.rightIndicator.AddComponent<Renderer>();
        dashboard.rpmNeedle = Make.Obj("RpmNeedle", dashboard.transform);
        dashboard.speedNeedle = Make.Obj("SpeedNeedle", dashboard.transform);
        dashboard.steeringWheel = Make.Obj("DashSteeringWheel", dashboard.transform);
        dashboard.LeftCam = Make.Obj("LeftCam", dashboard.transform, false);
        dashboard.RightCam = Make.Obj("RightCam", dashboard.transform, false);
        return bus;
    }

    static void View(string name, Transform views, EVP.VehicleCameraController.Mode mode, bool cabin)
    {
        var view = Make.Obj(name, views).AddComponent<MyBusViewConfig>();
        view.mode = mode;
        view.usesSteeringWheel = cabin;
    }

    static GameObject Bus(string name, Transform parent)
    {
        var bus = BusBase(name, parent);
        Transform t = bus.transform;
        // t.Find depends on the child names BusBase gives, "CameraView" here and "Trigger" below.
        // Renaming those children breaks these lookups.
        View("CabinView", t.Find("CameraView"), EVP.VehicleCameraController.Mode.Fixed, true);
        var seats = Make.Obj("Passenger", t).transform;
        // There are 25 seat objects, all made with the flag false.
        for (int i = 0; i < 25; i++) Make.Obj("Seat" + i, seats, false);
        var body = Make.Obj("Body", t).transform;
        Make.Obj("Driver", body);
        var steering = Make.Obj("SteeringModel", body);
        bus.AddComponent<SteerWheelController>().steerWheel = steering.transform;
        At("InsideView", t, new Vector3(-0.6f, 2.2f, 4), false);
        // The cabin camera is placed under InsideView, which was just made at (-0.6, 2.2, 4) with
        // the flag false.
        Make.Obj("CabinCamera", t.Find("InsideView")).AddComponent<CameraCabin>();
        var door = Make.Obj("Door", t).transform;
        Make.Obj("FrontDoor", door).AddComponent<Animation>();
        Make.Obj("BackDoor", door).AddComponent<Animation>();
        Make.Obj("FixedPassenger", t, false);
        At("BusStopCamTransform", t, new Vector3(6, 3, 0));
        var riders = Make.Obj("DropPassenger", t).transform;
        // Twenty Drop walkers are made, all at (1, 0, 0) with the flag false.
        for (int i = 0; i < 20; i++) Walker("Drop", riders, new Vector3(1, 0, 0), false);
        // ParkingHandling is added before Pick exists, so only the front and back triggers get it
        // and Pick does not.
        foreach (Transform trigger in t.Find("Trigger")) trigger.gameObject.AddComponent<ParkingHandling>();
        var pick = At("Pick", t.Find("Trigger"), new Vector3(1.8f, 0, 3));
        Box(pick, new Vector3(0, 1, 0), new Vector3(1, 2, 1), true);
        pick.AddComponent<PassengerTrigger>();
        var lights = Make.Obj("Lights", t).transform;
        foreach (string light in new[] { "BrakeLight", "HeadLight", "LeftIndicatorLight", "RightIndicatorLight", "ReverseLight" })
        {
            var l = Make.Obj(light, lights);
            l.AddComponent<Renderer>();
            Make.Obj(light + "Glow", l.transform, false);
        }
        // GetChild(1) is HeadLight because of the order of the foreach list above. Reordering that
        // list moves the SpotLight.
        Make.Obj("SpotLight", lights.GetChild(1), false);
        var wipers = Make.Obj("BusWiper", t).transform;
        Make.Obj("LeftWiper", wipers).AddComponent<Animation>();
        Make.Obj("RightWiper", wipers).AddComponent<Animation>();
        // Only the front-left wheel gets a WheelCollider.
        Make.Obj("FrontLeftWheel", Make.Obj("WheelCollider", t).transform).AddComponent<WheelCollider>();
        Make.Obj("WheelMesh", t).AddComponent<TyreRotate>();
        Make.Ui("MinimapHolder", t);
        return bus;
    }

    static GameObject Level(int level, Transform parent, int[,] drops, Transform obstacles)
    {
        float x0 = level * LevelSpacing;
        var root = At("Level" + level, parent, new Vector3(x0, 0, 0), false);
        Transform t = root.transform;
        // The stop count is the highest stop index with a positive drop, plus 1. For drops
        // [0,2,0,3,0,...] this gives stops = 4 and riders = 5. Max needs at least one positive
        // entry in the level's row.
        int stops = Enumerable.Range(0, 10).Where(s => drops[level, s] > 0).Max() + 1;
        int riders = Enumerable.Range(0, stops).Sum(s => drops[level, s]);
        StopHandling next = null;
        // Stops are built from last to first, so each stop's next_parking points to the stop after
        // it, and the last stop gets null. Only stop 0 is made with the flag true.
        for (int s = stops - 1; s >= 0; s--)
        {
            float z = FirstStopZ + StopSpacing * s;
            var stop = At("Stop" + s, t, new Vector3(0, 0, z), s == 0);
            var handling = stop.AddComponent<StopHandling>();
            handling.next_parking = next ? next.gameObject : null;
            next = handling;
            // Stop 0 holds every rider. A later stop gets one walker only when it drops nobody.
            // With the drops above, stops 0 to 3 hold 5, 0, 1 and 0 walkers.
            int waiting = (s == 0 ? riders : 0) + (s > 0 && drops[level, s] == 0 ? 1 : 0);
            var passengers = Make.Obj("Passengers", stop.transform).transform;
            // Walkers fill columns of eight. i / 8 adds 0.8 to x from 4.5, and i % 8 adds 0.7 to z
            // from 1. So i = 9 stands at (5.3, 0, 1.7).
            for (int i = 0; i < waiting; i++) Walker("Pick", passengers, new Vector3(4.5f + (i / 8) * 0.8f, 0, 1 + 0.7f * (i % 8)), true);
            var bay = Make.Obj("Bay", stop.transform);
            bay.AddComponent<bl_MiniMapItem>();
            EndTriggers(bay.transform);
            var drop = At("Drop", stop.transform, new Vector3(6, 0, -2));
            Box(drop, new Vector3(0, 1, 0), new Vector3(2, 2, 2), true);
            drop.AddComponent<PassengerTrigger>();
            // The six drop seats form a 3 by 2 grid: i % 3 steps x by 0.8, and i / 3 steps z back
            // by 0.8.
            for (int i = 0; i < 6; i++) At("DropSeat" + i, drop.transform, new Vector3(2 + (i % 3) * 0.8f, 0, -(i / 3) * 0.8f));
        }

        var junction = Make.Obj("Junction", t).AddComponent<SignalsHandling>();
        junction.signals_materials = Make.Assets<Material>("signal ", 6);
        // Two poles stand 40 apart at z = 18. Each has Red, Yellow and Green holders, and each
        // holder has a lamp renderer whose name swaps "Lights" for "Lamp", such as RedLamp.
        for (int p = 0; p < 2; p++)
        {
            var pole = At("Pole" + p, junction.transform, new Vector3(p * 40, 0, 18));
            foreach (string lights in new[] { "RedLights", "YellowLights", "GreenLights" })
                Make.Obj(lights.Replace("Lights", "Lamp"), Make.Obj(lights, pole.transform).transform).AddComponent<Renderer>();
            Make.Obj("Blocker", pole.transform);
            Make.Obj("BlockerSpot", pole.transform);
            // The trigger name carries both the level and the pole, Light{level}_{p}, so the
            // trigger of each pole in each level has its own name.
            Box(Make.Obj("Light" + level + "_" + p, pole.transform), new Vector3(0, 1, 0), new Vector3(12, 2, 1), true);
        }

        // Along the level's z axis the check post sits at 12, the junction poles at 18 and the
        // cash pickup at 22, all before stop 0 at 35.
        var post = At("CheckPost", t, new Vector3(0, 0, 12));
        Make.Obj("Rod", post.transform).transform.localEulerAngles = new Vector3(0, 180, 0);
        Box(post, new Vector3(0, 1, 0), new Vector3(8, 2, 2), true);
        post.AddComponent<CheckPost>();
        var cash = At("CashPickup", t, new Vector3(0, 0, 22));
        Box(cash, new Vector3(0, 1, 0), Vector3.one, true);
        cash.AddComponent<CashPickups>();
        // The agents area is at z = 35 + 15 = 50, between stop 0 at 35 and stop 1 at 65.
        var area = At("AgentsArea", t, new Vector3(0, 0, FirstStopZ + 15));
        Box(area, new Vector3(0, 1, 0), new Vector3(8, 2, 4), true);
        area.AddComponent<AgentsAreaController>().m_objectsToEnable = new[] { At("Agent", area.transform, new Vector3(-5, 0, 0)) };

        // Obstacle positions are local to the shared Obstacles object and offset by x0 to line up
        // with the level. The name suffixes 0 and 270 match the allowedDirection set below.
        var behind = At("Obstacle" + level + "_0", obstacles, new Vector3(x0, 0, -8));
        var aside = At("Obstacle" + level + "_270", obstacles, new Vector3(x0 - 30, 0, 30));
        foreach (var obstacle in new[] { behind, aside })
        {
            Box(obstacle, new Vector3(0, 1, 0), new Vector3(3, 2, 1), false);
            obstacle.AddComponent<CollisionDetection>();
        }
        behind.AddComponent<DirectionChecker>().allowedDirection = 0;
        aside.AddComponent<DirectionChecker>().allowedDirection = 270;
        return root;
    }

    static GameObject BonusLevel(int bonus, Transform parent)
    {
        // The bonus root is placed at the same x as school bus start b.
        var root = At("BonusLevel" + bonus, parent, new Vector3(2000 + bonus * LevelSpacing, 0, 0), false);
        GameObject next = null;
        // Bays are built from 2 down to 0 at z = 30, 60 and 90. Both triggers of a bay share
        // next_parking, the bay after it, and bay 2 gets null. Only bay 0 is made with the flag
        // true.
        for (int b = 2; b >= 0; b--)
        {
            var bay = At("SchoolBay" + b, root.transform, new Vector3(0, 0, 30 * (b + 1)), b == 0);
            bay.AddComponent<bl_MiniMapItem>();
            bay.AddComponent<BonusTarget>();
            foreach (var trigger in EndTriggers(bay.transform))
                trigger.AddComponent<SchoolBusParking>().next_parking = next;
            next = bay;
        }
        return root;
    }
}
