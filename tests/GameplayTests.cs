/*
 * Plays scripted levels through the Play commands and checks what the driver sees and what gets
 * stored: HUD elements, sounds, XP, cash, timer text and saved settings. Each test first sets up a
 * level with Level or Drive. It then sends a sequence of clicks, holds, presses and waits through
 * Do or DriveUntil. Assertions are interleaved between those steps, because many checks only hold
 * for a few frames or until the next input.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class GameplayTests
{
    /// <summary>
    /// Returns the i-th AudioSource of the SoundManager on Manager. The tests read index 5 for
    /// engine start/stop clips, 1 for the horn and 2 for the indicator tick.
    /// </summary>
    static AudioSource Source(int i) { return Manager.GetComponent<SoundManager>().audio_source[i]; }

    [Fact]
    public void Engine_start_brings_controls_minimap_timer_and_sound_and_the_start_button_shows_while_standing()
    {
        // Level only loads the scene, so the engine is still off and the driving HUD and minimap
        // must start hidden.
        Level();
        Assert.False(Shows("VehicleControls") || Manager.minimapUI.enabled);
        // The 3.1 second wait lets the engine start sequence finish before controls, the timer and
        // vehicle audio are checked.
        Do("click EngineStart", "wait 3.1");
        Assert.True(Shows("VehicleControls") && Shows("Pause") && Manager.minimapUI.enabled);
        Assert.Equal("clip6", Source(5).lastOneShot.name);
        Assert.True(Bus.GetComponent<EVP.VehicleAudio>().enabled);
        // The timer reads "02:26" after those 3.1 seconds, so it counts down while the engine
        // runs.
        Assert.Equal("02:26", Text("Timer"));
        Assert.True(Shows("EngineStart"));
        // Once the bus is moving the EngineStart button hides, so Stop must bring the bus to rest
        // before the engine can be switched off.
        Do("hold Accelerator 1");
        Assert.False(Shows("EngineStart"));
        Stop();
        Do("click EngineStart");
        // The timer text is captured right after switching off, so the equality check two seconds
        // later shows the clock halts with the engine.
        string stopped = Text("Timer");
        Do("wait 2");
        Assert.False(Shows("VehicleControls") || Manager.minimapUI.enabled);
        Assert.Equal("clip8", Source(5).lastOneShot.name);
        Assert.Equal(stopped, Text("Timer"));
    }

    [Fact]
    public void Pedals_arrows_handbrake_seat_belt_read_outs_lights_and_camera_follow_the_bus()
    {
        Drive();
        Do("click SeatBelt");
        // Buckling the seat belt awards exactly 100 XP and removes its button, so a second click
        // cannot score again.
        Assert.Equal(100, XP);
        Assert.False(Shows("SeatBelt"));
        Do("hold Accelerator 2");
        Assert.True(Car.speed > 5);
        // Both read-outs truncate speed times a factor. For speed 10.2 the Speed label shows "35"
        // (35.7) and SpeedKmh shows "36" (36.72).
        Assert.Equal(((int)(Car.speed * 3.5f)).ToString(), Text("Speed"));
        Assert.Equal(((int)(Car.speed * 3.6f)).ToString(), Text("SpeedKmh"));
        Assert.Equal("2", Text("Gear"));
        Assert.NotEqual(Quaternion.identity, Bus.transform.Find("Dashboard/SpeedNeedle").localRotation);
        Do("press Right", "wait 0.5");
        // Half a second of right steering must yaw the bus clockwise into the 1 to 90 degree
        // range, not wrap past 360.
        Assert.InRange(Bus.transform.eulerAngles.y, 1f, 90f);
        Assert.NotEqual(0f, Bus.transform.Find("Body/SteeringModel").localEulerAngles.y);
        Do("release Right", "press Brake");
        Assert.True(Shows("BrakeLightGlow"));
        // The follow distance is sampled while braking starts, so the 0.3 s wait can show braking
        // pulling the camera in closer.
        float far = Manager.GetComponent<CameraControl>().camera_view.smoothFollowSettings.distance;
        Do("wait 0.3");
        Assert.True(Manager.GetComponent<CameraControl>().camera_view.smoothFollowSettings.distance < far);
        Do("release Brake");
        Assert.False(Shows("BrakeLightGlow"));
        // Holding Brake for four seconds first stops the bus and then reverses it. In reverse the
        // reverse light glows and the brake light does not.
        Do("press Brake", "wait 4");
        Assert.True(Car.speed < -1);
        Assert.True(Shows("ReverseLightGlow") && !Shows("BrakeLightGlow"));
        Do("release Brake", "press Handbrake", "wait 0.5");
        // The handbrake must bring speed to exactly zero, not just near it.
        Assert.Equal(0f, Car.speed);
    }

    [Fact]
    public void Gears_tilt_and_wheel_drive_and_steer_once_chosen_in_the_pause_menu()
    {
        Drive();
        // The short waits after each unlock let the video reward land before the next click.
        // Option 1 is tilt, and the arrow "Left" button is then hidden.
        Do("click Pause", "click Gears", "click UnlockTilt", "wait 0.1", "click UnlockWheel", "wait 0.1", "click 1", "click Resume");
        Assert.True(Shows("GearControls") && Shows("TiltIcon") && !Shows("Left"));
        Do("click GearD", "hold Accelerator 3");
        // Gear D with the accelerator held gives negative speed here, which the test treats as
        // reverse gear behaviour.
        Assert.True(Car.speed < -1);
        Do("tilt 0.5");
        Assert.Equal(0.5f, Car.steerInput);
        Do("click Pause", "click 2", "click Resume", "wheel 90", "wait 0.1");
        // With wheel steering (option 2), a 90 degree wheel turn gives a steer input of 0.45 to
        // two decimals.
        Assert.Equal(0.45f, Car.steerInput, 2);
        // The one second wait checks that a centred wheel settles the input back to exactly 0. The
        // last pause-menu choice (2) is stored.
        Do("wheel 0", "wait 1");
        Assert.Equal(0f, Car.steerInput);
        Assert.Equal(2, DataStorage.SteeringSelection());
    }

    [Fact]
    public void Spotlights_wipers_and_horn_switch()
    {
        Drive();
        Do("click Lights");
        Assert.True(Shows("SpotLight"));
        Do("click Wiper");
        // The wiper animation loops while the wiper is on and switches to WrapMode.Once when
        // turned off, so it finishes its stroke instead of stopping mid-sweep.
        var wiper = GameObject.Find("LeftWiper").GetComponent<Animation>();
        Assert.True(wiper.isPlaying && wiper.wrapMode == WrapMode.Loop);
        Do("click Wiper", "click Lights", "click Horn");
        Assert.Equal(WrapMode.Once, wiper.wrapMode);
        Assert.False(Shows("SpotLight"));
        Assert.Equal("clip1", Source(1).lastOneShot.name);
    }

    [Fact]
    public void Indicators_blink_and_turns_score_with_the_matching_indicator_and_cost_without()
    {
        Drive();
        // The 0.6 s wait covers at least one blink so the sprite, glow and ticking audio can be
        // checked in the "on" state.
        Do("click RightIndicator", "wait 0.6");
        Assert.Equal("right on", GameObject.Find("RightIndicator").GetComponent<Image>().sprite.name);
        Assert.True(Shows("RightIndicatorLightGlow") && !Source(2).mute && Source(2).isPlaying);
        // A right turn made with the right indicator on gives 20 XP and leaves the Obstacle0_270
        // marker hidden.
        Turn("Right", 90);
        Assert.Equal(20, XP);
        Assert.False(Shows("Obstacle0_270"));
        // Hazard is clicked on and off so no indicator is active; the five second wait lets any
        // blink state settle before the next turn.
        Do("click Hazard", "click Hazard", "wait 5");
        // Turning left without an indicator cuts XP from 20 to 10 and shows the Obstacle0_270
        // marker.
        Turn("Left", 0);
        Assert.Equal(10, XP);
        Assert.True(Shows("Obstacle0_270"));
        // Hazard lights both indicator glows at once.
        Do("click Hazard", "wait 0.6");
        Assert.True(Shows("LeftIndicatorLightGlow") && Shows("RightIndicatorLightGlow"));
    }

    [Fact]
    public void Leaving_a_red_light_costs_and_a_green_one_pays()
    {
        Drive();
        // The first pass leaves before the light turns green and loses 20 XP when the bus crosses
        // z 26.
        DriveUntil(() => Bus.transform.position.z > 26, 8);
        Assert.Equal(-20, XP);
        Do("click Pause", "click Restart", "click EngineStart");
        // After restart the test steps single frames until Light0_0 turns green and Light0_1 is
        // red, then repeats the drive, expecting 40 XP.
        var line = GameObject.Find("Light0_0");
        while (line.tag != "Green") EngineLoop.Frame();
        Assert.Equal("Red", GameObject.Find("Light0_1").tag);
        DriveUntil(() => Bus.transform.position.z > 26, 8);
        Assert.Equal(40, XP);
    }

    [Fact]
    public void Obstacles_check_post_cash_agents_area_and_hitting_a_passenger()
    {
        Drive();
        // Driving into the first obstacle costs 50 XP; DriveUntil stops as soon as XP changes.
        DriveUntil(() => XP != 0, 3, 10, "Brake");
        Assert.Equal(-50, XP);
        Stop();
        DriveUntil(() => Bus.transform.position.z > 8, 6);
        Do("wait 0.5");
        var rod = GameObject.Find("Rod").transform;
        // Approaching the check post raises the rod past 185 degrees local yaw. After the bus
        // passes the agent area beyond z 55 it is back at exactly 180.
        Assert.True(rod.localEulerAngles.y > 185);
        DriveUntil(() => Bus.transform.position.z > 24, 6);
        // The cash pickup adds 500 to the level's cash and disappears.
        Assert.Equal(500, DataStorage.current_level_cash);
        Assert.False(Shows("CashPickup"));
        DriveUntil(() => Shows("Agent"), 6);
        DriveUntil(() => !Shows("Agent"), 6);
        Assert.True(Bus.transform.position.z > 55);
        Assert.Equal(180f, rod.localEulerAngles.y);
        Stop();
        // The first passenger at Stop0 is moved 8 units behind the bus. The drive that follows,
        // using Brake (which the pedal test shows reversing a stopped bus), must hit it and fail
        // the level with the PassengerHit notice.
        GameObject.Find("Stop0").transform.GetChild(0).GetChild(0).position = Bus.transform.position - new Vector3(0, 0, 8);
        DriveUntil(() => Shows("FailPanel"), 3, 10, "Brake");
        Assert.True(Shows("PassengerHit"));
    }

    [Fact]
    public void Bus_stop_round_takes_riders_on_and_off_and_completes_the_level()
    {
        Drive();
        // Reaching the first stop shows OpenDoor, a parking XP notice and the bus-stop camera
        // target.
        DriveUntil(() => Shows("OpenDoor"));
        Assert.True(Shows("ParkingXP"));
        Assert.Equal(Bus.transform.Find("BusStopCamTransform"), Manager.GetComponent<CameraControl>().camera_view.target);
        // Twenty seconds with the door open is enough for both seats to fill and Stop0's waiting
        // group to empty.
        Do("click OpenDoor", "wait 20");
        Assert.True(Shows("CloseDoor"));
        var seats = Bus.transform.Find("Passenger");
        Assert.True(seats.GetChild(0).gameObject.activeSelf && seats.GetChild(1).gameObject.activeSelf);
        Assert.Empty(GameObject.Find("Stop0").transform.GetChild(0));
        Do("click CloseDoor", "wait 2", "click EngineStart");
        Assert.True(Shows("Stop1") && Shows("TargetMarkerB(Clone)") && !Shows("TargetMarkerA(Clone)"));
        // Serving the second stop unloads both riders; the 18 children under DropPassenger are the
        // dropped-off passenger figures counted by the test.
        ServeStop();
        Assert.True(Shows("CompletePanel"));
        Assert.False(seats.GetChild(0).gameObject.activeSelf || seats.GetChild(1).gameObject.activeSelf);
        Assert.Equal(18, Bus.transform.Find("DropPassenger").childCount);
        // Completing the first level stores level 1, which the level list then shows as Level2
        // unlocked.
        Assert.Equal(1, DataStorage.Level());
        Assert.Empty(EngineLoop.errors);
        Do("click Next");
        Assert.Contains("Level2[unlocked]", Host.Screen());
    }

    [Fact]
    public void Parking_the_wrong_way_round_warns()
    {
        Drive();
        // The bus is placed at z 52 facing backwards, so the stop it reaches is approached the
        // wrong way and OpenDoor must not appear.
        Bus.transform.position = new Vector3(0, 0, 52);
        Bus.transform.rotation = Quaternion.Euler(0, 180, 0);
        DriveUntil(() => Shows("WrongDirection"), 3, 10);
        Assert.False(Shows("OpenDoor"));
        Do("click Pause", "click Restart", "click EngineStart");
        // After a restart, ordinary driving past z 26 and then to the stop must not raise
        // WrongDirection.
        DriveUntil(() => Bus.transform.position.z > 26);
        Do("click Pause", "click Restart", "click EngineStart");
        DriveUntil(() => Shows("OpenDoor") || Shows("WrongDirection"));
        Assert.False(Shows("WrongDirection"));
    }

    [Fact]
    public void Result_counts_up_banks_the_cash_and_a_video_doubles_the_reward()
    {
        Drive();
        // Starting the bank at 100 lets the banked total be checked exactly.
        DataStorage.Cash(100);
        JumpToStop(1);
        ServeStop();
        Do("wait 3");
        // After three seconds the count-up has finished. Bonus is xp * 10 and total is bonus plus
        // level cash: for 60 XP and 1000 cash, bonus 600, total 1600, bank 1700.
        int xp = XP, levelCash = DataStorage.current_level_cash;
        Assert.Equal(1000, levelCash);
        Assert.Equal(xp.ToString(), Text("CompleteXP"));
        Assert.Equal((xp * 10).ToString(), Text("CompleteBonus"));
        Assert.Equal(levelCash.ToString(), Text("CompleteCash"));
        Assert.Equal((xp * 10 + levelCash).ToString(), Text("CompleteTotal"));
        Assert.Equal(100 + xp * 10 + levelCash, DataStorage.Cash());
        // The double-reward video doubles level cash from 1000 to 2000. The bank then holds 100 +
        // xp * 10 + 2000, and the button hides so it can only be used once.
        Do("click DoubleReward", "wait 1");
        Assert.True(Shows("CompleteCashBonus"));
        Do("wait 10");
        Assert.Equal(2000, DataStorage.current_level_cash);
        Assert.Equal("2000", Text("CompleteCash"));
        Assert.Equal(100 + xp * 10 + 2000, DataStorage.Cash());
        Assert.False(Shows("DoubleReward"));
    }

    [Fact]
    public void Rating_dialog_after_level_2_and_the_final_panel_after_level_9_unlocks_free_mode()
    {
        // Drive(null, 2) and later Drive(null, 9) start at those levels; completing the second
        // shows the rating dialog and Rate stores rating 1.
        Drive(null, 2);
        JumpToStop(2);
        ServeStop();
        Assert.True(Shows("RatingDialog"));
        Do("click Rate");
        Assert.Equal(1, DataStorage.Rating());
        Drive(null, 9);
        JumpToStop(9);
        ServeStop();
        // Finishing level 9 shows FinalPanel instead of CompletePanel and turns on free mode.
        Assert.True(Shows("FinalPanel") && !Shows("CompletePanel"));
        Assert.True(DataStorage.FreeMode);
        // The three promo icons on the final panel must all use different sprites.
        Assert.Equal(3, new[] { "Game1", "Game2", "Game3" }.Select(n => GameObject.Find(n).GetComponent<Image>().sprite).Distinct().Count());
    }

    [Fact]
    public void Time_limit_offers_more_time_then_a_video_a_cash_refill_or_failure()
    {
        Drive();
        // Cash 600 covers one 500 cash refill and leaves 100.
        DataStorage.Cash(600);
        // At 95 seconds the GetMoreTime offer is taken and the timer jumps back into the 02:5x
        // range.
        Do("wait 95", "click GetMoreTime", "wait 0.1");
        Assert.StartsWith("02:5", Text("Timer"));
        Do("wait 176");
        Assert.True(Shows("TimeUpOffer"));
        // RefillCash costs 500 and resets the clock into the 01:5x range, as does the video option
        // below.
        Do("click RefillCash", "wait 0.1");
        Assert.Equal(100, DataStorage.Cash());
        Assert.StartsWith("01:5", Text("Timer"));
        Do("wait 121", "click WatchTimeVideo", "wait 0.1");
        Assert.False(Shows("RewardPanel") || Shows("GetMoreTime"));
        Assert.StartsWith("01:5", Text("Timer"));
        // Cancelling the video at the last time-up offer fails the level.
        Do("wait 121", "click CancelVideo");
        Assert.True(Shows("FailPanel"));
        // With RemoveTimer set, a 61 second drive plus serving the stop leaves CompleteTime in the
        // 01: range.
        DataStorage.RemoveTimer = true;
        Do("click Restart", "click EngineStart", "wait 61");
        JumpToStop(1);
        ServeStop();
        Do("wait 3");
        Assert.StartsWith("01:", Text("CompleteTime"));
    }

    [Fact]
    public void Fuel_runs_low_with_distance_and_a_video_refills_it()
    {
        Drive();
        var fuel = GameObject.Find("FuelBar").GetComponent<Image>();
        // The fuel warning appears once the bar falls below a quarter; driving on brings up the
        // FuelOffer.
        DriveUntil(() => Shows("GetMoreFuel"), 15);
        Assert.True(fuel.fillAmount < 0.25f);
        DriveUntil(() => Shows("FuelOffer"), 15);
        Do("click WatchFuelVideo", "wait 0.1");
        Assert.False(Shows("FuelOffer") || Shows("GetMoreFuel"));
        // The fuel video refills the bar to full and the timer keeps running afterwards.
        Assert.Equal(1f, fuel.fillAmount, 2);
        string timer = Text("Timer");
        Do("wait 2");
        Assert.NotEqual(timer, Text("Timer"));
    }

    [Fact]
    public void Camera_views_cycle_through_the_cabin_and_reset_camera_applies_the_view_again()
    {
        Drive();
        var cameras = Manager.GetComponent<CameraControl>();
        Assert.Equal("FollowView", cameras.camera_view.target.name);
        // The first click switches the follow camera to mouse orbit, and the second goes to the
        // cabin view (CameraNo 3). In the cabin view the follow camera is disabled, the driver
        // model hides and the minimap is parented to the bus.
        Do("click Camera");
        Assert.Equal(EVP.VehicleCameraController.Mode.MouseOrbit, cameras.camera_view.mode);
        Do("click Camera");
        Assert.Equal("3", Text("CameraNo"));
        Assert.True(Shows("InsideView") && Shows("LeftCam") && !cameras.camera_view.enabled && !Shows("Driver"));
        Assert.Equal(Bus.transform, Manager.minimapUI.transform.parent);
        // A third click returns to view 1 and restores the follow camera and driver.
        Do("click Camera");
        Assert.Equal("1", Text("CameraNo"));
        Assert.True(cameras.camera_view.enabled && !Shows("InsideView") && Shows("Driver"));
        // The distance is set to 3 so that ResetCamera, after its 1.6 s transition, can be seen
        // restoring 11 without changing the view number.
        cameras.camera_view.smoothFollowSettings.distance = 3;
        Do("click ResetCamera", "wait 1.6");
        Assert.Equal(11f, cameras.camera_view.smoothFollowSettings.distance);
        Assert.Equal("1", Text("CameraNo"));
    }

    [Fact]
    public void Minimap_unlocks_by_video_toggles_full_screen_and_follows_the_bus()
    {
        Drive();
        Do("click UnlockMap", "wait 0.1");
        Assert.True(DataStorage.HasMap);
        Assert.False(Shows("UnlockMap"));
        // The first MinimapSize click leaves full screen at scale 1; the second enlarges it to
        // scale 2.
        Do("click MinimapSize");
        Assert.False(bl_MiniMap.isFullScreen);
        Assert.Equal(1f, GameObject.Find("MiniMap").transform.localScale.x);
        Do("click MinimapSize", "hold Accelerator 1");
        Assert.Equal(2f, GameObject.Find("MiniMap").transform.localScale.x);
        // While driving, the minimap follows the bus, matching its z to one decimal.
        Assert.Equal(Bus.transform.position.z, GameObject.Find("MiniMap").transform.position.z, 1);
    }

    [Fact]
    public void Pause_menu_pauses_resumes_switches_steering_sound_and_restarts_or_goes_home()
    {
        Drive();
        // The two seconds spent paused do not advance the clock; one second after resume it drops
        // from 02:29 to 02:28.
        Do("click Pause", "wait 2");
        Assert.True(Shows("PausePanel"));
        Assert.Equal("02:29", Text("Timer"));
        Do("click Music", "slide MusicSlider 0.1", "click Sound", "slide SoundSlider 0.1");
        // Sliders set the stored music volume to 0.1, and the Audio panel closes on resume.
        Assert.Equal(0.1f, DataStorage.MusicVolume());
        Do("click Resume", "wait 1");
        Assert.False(Shows("Audio"));
        Assert.Equal("02:28", Text("Timer"));
        // Restart must create a new Manager, so the old reference has to differ afterwards.
        var first = Manager;
        Do("click Pause", "click Restart");
        Assert.NotSame(first, Manager);
        Assert.False(Shows("VehicleControls"));
        Do("click EngineStart", "click Pause", "click Home");
        Assert.StartsWith("scene 1 MainMenu", Host.Screen());
    }

    [Fact]
    public void Bonus_level_is_a_chain_of_school_bus_bays_and_the_last_completes_it()
    {
        // Bonus1 loads at level 6 without the lights and upgrade buttons and drives the school
        // bus.
        Level("Bonus1", 6);
        Assert.False(Shows("Lights") || Shows("UpgradeBus"));
        Do("click EngineStart");
        Assert.Equal("SchoolBus", Bus.name);
        // Each school bay reached adds 50 XP and reveals the next one; three bays give 150 XP,
        // then two seconds of driving completes the level.
        DriveUntil(() => Shows("SchoolBay1"));
        Assert.Equal(50, XP);
        Assert.False(Shows("SchoolBay0"));
        DriveUntil(() => Shows("SchoolBay2"));
        DriveUntil(() => XP == 150);
        Do("hold Accelerator 1", "wait 2.1");
        Assert.True(Shows("CompletePanel"));
        Assert.Empty(EngineLoop.errors);
        // Completing Bonus1 unlocks Bonus2, so its Select starts it and its first bay appears.
        Do("click Next", "click Bonus2");
        Assert.False(Shows("LockedDialog"));
        Do("click Select", "wait 0.5", "click EngineStart");
        DriveUntil(() => Shows("SchoolBay1"));
    }

    [Fact]
    public void Free_mode_starts_at_a_random_start_with_the_clock_counting_up()
    {
        Drive("Bonus1", 3);
        DataStorage.FreeMode = true;
        Do("click Pause", "click Home", "click Play", "click Free");
        // Seeding Random just before Play fixes which random start free mode picks; with this seed
        // the bus starts at 2 * LevelSpacing on x.
        Random.InitState(3);
        Do("click Play", "click EngineStart", "wait 5");
        Assert.StartsWith("scene 6", Host.Screen());
        // In free mode the clock counts up from zero, career signs and stops are hidden, and fuel
        // is still used.
        Assert.Equal("00:05", Text("Timer"));
        Assert.True(Shows("FreeModeTraffic") && !Shows("CareerSigns") && !Shows("Stop0"));
        Assert.Equal(new Vector3(2 * Gameplay.LevelSpacing, 0, 0), Bus.transform.position);
        Do("hold Accelerator 3");
        Assert.True(GameObject.Find("FuelBar").GetComponent<Image>().fillAmount < 1);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void Simple_controls_drive_a_vehicle_directly()
    {
        Drive();
        // A bare VehicleControls component is attached to the bus; the 0.1 s wait gives it a frame
        // before input is sent.
        var controls = new GameObject("SimpleControls").AddComponent<VehicleControls>();
        controls.vehicle = Bus;
        Do("wait 0.1");
        controls.Acceleration(1);
        controls.Steering(1);
        Do("wait 1");
        Assert.True(Car.speed > 2 && Bus.transform.eulerAngles.y > 1);
    }
}
