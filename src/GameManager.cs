/*
 * Runs one play session of the driving scene. On Start it reads saved choices from DataStorage,
 * activates the chosen career or bonus level, and keeps the driving controls hidden until the
 * engine is toggled on. The engine toggle, the dialogues and the rewarded-video flow all work
 * through the same few calls: ControlPanel and PlayerStop for vehicle input,
 * TimeSystem.TimeStopResume for the level clock, and SoundManager for music and sound. Dialogue
 * panels are picked by child index under dialogues: 0 pause, 1 reward offer, 2 fail, 3 complete, 4
 * shown after the last career level, 5 rating. A rewarded video first sets
 * RewardedVideoHandler.m_RewardedVideoType and then shows an ad, and VideoComplete later pays the
 * matching reward once, guarded by PluginsInitialization.isRewarded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;
using System;

public class GameManager : MonoBehaviour
{

    /// <summary>
    /// Minimap that ControlMinimap and ActivateInnerView resize with ToggleSize, after each has set
    /// the static bl_MiniMap.isFullScreen flag.
    /// </summary>
    public bl_MiniMap m_bl_MiniMap;
    /// <summary>
    /// Awake sets this only for the first instance, so a later GameManager leaves it pointing at
    /// the earlier one.
    /// </summary>
    public static GameManager instance = null;
    /*--------Random Icons------*/
    public RandomIconsHandling random_icons;
    public FuelHandling fuel_handling;
    public Canvas minimapUI;
    /*-------Mobile Controls-------*/
    public GameObject generic_controls, vehicle_controls;
    /// <summary>
    /// Extra controls that ActivateOtherControls toggles. They are hidden in inner view and left as
    /// they are during bonus levels.
    /// </summary>
    public GameObject[] controls;

    /*-------Level Challenges------*/
    public GameObject[] normalLevelObjects;


    /*-------Dialogues & Level Extra------*/
    public GameObject dialogues;
    /// <summary>
    /// Pause-menu steering buttons, indexed by steering choice 0, 1 and 2. Entries 1 and 2 are
    /// shown only once DataStorage.HasTilt or HasSteering is set.
    /// </summary>
    public GameObject[] pause_btns;
    public Sprite pause_btn_unpressed, pause_btn_pressed;
    public GameObject[] driving_selection_arrow;
    public GameObject[] music_sound_slider;

    /*-------Levels------*/
    public GameObject[] levels, bonus_level;
    /// <summary>
    /// Engine button. Its child 0 shows the started state.
    /// </summary>
    public GameObject engine_start;
    /*-------private-------*/
    [HideInInspector]
    public bool hasEngineStarted = false;
	[HideInInspector]
	public bool isInnerView = false;
    private VehicleControl vehicle_controller;
    private ResultShow result;
    private SoundManager sound_manager;
   
    private GameObject[] enemy;
    private GameObject player;
    private TimeSystem time_system;
    private bool music_slider_check;
    private bool sound_slider_check;
    /// <summary>
    /// Set by RewardedPanel. RefillCash maps 0 to the TimesUp reward and any other value to the
    /// Fuel reward.
    /// </summary>
    private int reward_type;
    /// <summary>
    /// Seconds handed to TimeSystem.ResetTime when a TimesUp reward is paid. WatchTimeRV also sends
    /// it as the analytics value.
    /// </summary>
    private float timeReward = 120f;

    /// <summary>
    /// Local position, rotation and scale that the minimap canvas gets back when inner view is
    /// left.
    /// </summary>
    public RectTransform minimapTransform;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;           
        }
    }

    /// <summary>
    /// VideoComplete receives ad-completion events only while this component is enabled; OnDisable
    /// removes the handler.
    /// </summary>
    void OnEnable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent += VideoComplete;
    }

    void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= VideoComplete;
    }

    // Use this for initialization
    void Start()
    {
        // vehicle_controller must be set before ControlSwitching and DrivingSwitch run below,
        // because both call into it.
        vehicle_controller = GetComponent<VehicleControl>();
        sound_manager = GetComponent<SoundManager>();
        
        ControlSwitching(DataStorage.SteeringSelection());
        DrivingSwitch(DataStorage.DrivingSelection());
        // The player is looked up by tag. It is used later for vehicle audio, the fuel reward and
        // inner view.
        player = GameObject.FindGameObjectWithTag("Player");
        time_system = GetComponent<TimeSystem>();
        result = GetComponent<ResultShow>();
        DataStorage.AdsCriteria(1);
        // Per-level counters are reset here, so values from a previous level do not carry over.
        DataStorage.count_stop = 0;
        DataStorage.current_level_cash = 0;
        DataStorage.level_complete = false;
        SchoolBusParking.count = 0;
        ParkingHandling.count = 0;
        ParkingHandling.wrongCount = 0;
        // Mode 0 is career. A bonus_level other than -1 activates that bonus level and hides
        // generic_controls child 0. Otherwise the career level at current_level is activated.
        // Other modes activate neither.
        if (DataStorage.current_mode == 0)
        {
            if (DataStorage.bonus_level != -1)
            {
                bonus_level[DataStorage.bonus_level].SetActive(true);
                generic_controls.transform.GetChild(0).gameObject.SetActive(false);
            }
            else
            {
                     levels[DataStorage.current_level].SetActive(true);
            }
        }
        // hasEngineStarted is false on load. So controls, minimap and clock start off, the engine
        // button is shown, and its started child is hidden.
        ControlPanel(hasEngineStarted);
        engine_start.SetActive(!hasEngineStarted);
        engine_start.transform.GetChild(0).gameObject.SetActive(hasEngineStarted);
        minimapUI.enabled = hasEngineStarted;
        time_system.TimeStopResume(hasEngineStarted);
        LockModes();
        LockNormalLevelObjects();

        ResetRVButtons();
        // A rewarded ad is preloaded, and the reward guard cleared, only when the ad plugin
        // reports it is initialized.
        if (PluginsInitialization.isPluginInitialized)
        {
            ConsoliAds.Instance.LoadRewarded(5);
            PluginsInitialization.isRewarded = false;
        }

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Mode:", DataStorage.current_mode.ToString());
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "BonusLevel:", DataStorage.bonus_level.ToString());
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "CareerLevel:", DataStorage.current_level.ToString());
    }

    public GameObject[] btnRemoveAds;

	public ObstaclesController m_obstaclesController;

    public GameObject GetMoreTimeButton, GetMoreFuelButton, unlockMapButton, unlockTiltButton, unlockSteeringButton, doubleYourRewardButton;

    [HideInInspector]
    public int currentObstacle;
    [HideInInspector]
    public bool isPickDropTime;

    /// <summary>
    /// Outside career mode (current_mode not 0) this clears DataStorage.HasFreeMode, then shows the
    /// object set for the current mode.
    /// </summary>
    public void LockModes()
    {
        if (DataStorage.current_mode != 0)
        {
            DataStorage.HasFreeMode = false;
        }
        LockModeObjects();
    }
    public GameObject[] careerModeObjects;
    public GameObject[] freeModeObjects;
    /// <summary>
    /// careerModeObjects are active only in mode 0 and freeModeObjects only in any other mode, so
    /// just one of the two sets is visible.
    /// </summary>
    public void LockModeObjects()
    {
        for (int i = 0; i < careerModeObjects.Length; i++)
        {
            careerModeObjects[i].SetActive(DataStorage.current_mode == 0);
        }

        for (int i = 0; i < freeModeObjects.Length; i++)
        {
            freeModeObjects[i].SetActive(DataStorage.current_mode != 0);
        }
    }

    /// <summary>
    /// Hides each normal-level object while a bonus level runs. Otherwise their scene state is left
    /// unchanged.
    /// </summary>
    public void LockNormalLevelObjects()
    {
        for (int i = 0; i < normalLevelObjects.Length; i++)
        {
            if (DataStorage.bonus_level != -1)
            {
                normalLevelObjects[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Flips the engine state and applies it to the controls, minimap, engine sound and clock.
    /// Starting the engine also disables the button's animation and sets the image alpha to 1,
    /// keeping the button fully opaque.
    /// </summary>
    public void ToggleEngine()
    {
        hasEngineStarted = !hasEngineStarted;
        engine_start.transform.GetChild(0).gameObject.SetActive(hasEngineStarted);
        ControlPanel(hasEngineStarted);
        minimapUI.enabled = hasEngineStarted;
        sound_manager.EngineStart(hasEngineStarted);
        
        if (hasEngineStarted)
        {
            engine_start.GetComponent<Animation>().enabled = false;
            engine_start.GetComponent<Image>().color = new Color(engine_start.GetComponent<Image>().color.r, engine_start.GetComponent<Image>().color.g, engine_start.GetComponent<Image>().color.b, 1f);
        }
        // Vehicle audio follows after a delay, through EnableVehicleAudio.
        StartCoroutine(EnableVehicleAudio());

        time_system.TimeStopResume(hasEngineStarted);
    }

    IEnumerator EnableVehicleAudio()
    {
        // Waits 3 seconds after a start and 0.5 after a stop. hasEngineStarted is read again after
        // the wait, so a toggle during the wait means the newer state is applied.
        float audioDelay = hasEngineStarted ? 3f : .5f;
        yield return new WaitForSeconds(audioDelay);
        player.GetComponent<EVP.VehicleAudio>().enabled = hasEngineStarted;
    }

    public void ControlMinimap(bool isFullscreen)
    {
        bl_MiniMap.isFullScreen = isFullscreen;
        m_bl_MiniMap.ToggleSize();
    }

    /// <summary>
    /// Saves the choice and passes it to the vehicle. Choice 1 counts as auto drive: it shows
    /// vehicle_controls child 6 and arrow 1. Any other value shows child 8 and arrow 0. Child 7 is
    /// always hidden here.
    /// </summary>
    public void DrivingSwitch(int input_choice)
    {
        DataStorage.DrivingSelection(input_choice);

        vehicle_controller.DrivingInputChoice(input_choice);
        bool autoDrive = input_choice == 1;
        vehicle_controls.transform.GetChild(6).gameObject.SetActive(autoDrive);
        vehicle_controls.transform.GetChild(7).gameObject.SetActive(false);
        vehicle_controls.transform.GetChild(8).gameObject.SetActive(!autoDrive);

        driving_selection_arrow[0].SetActive(!autoDrive);
        driving_selection_arrow[1].SetActive(autoDrive);
    }

    /// <summary>
    /// Shows steering widgets among vehicle_controls children 1 to 5. Choice 0 shows 1 to 3, choice
    /// 1 shows 4, and choice 2 shows 1 and 5; the rest are hidden. Example: for choice 2, i=1 is
    /// on, i=2 to 4 are off and i=5 is on.
    /// </summary>
    private void ControlSwitching(int input_choice)
    {
        vehicle_controller.SteeringInputChoice(input_choice);
        for (int i = 1; i < 6; i++)
        {

            if (input_choice == 0 && i < 4)
            {
                vehicle_controls.transform.GetChild(i).gameObject.SetActive(true);
            }
            else if (input_choice == 2 && (i == 5 || i == 1))
            {
                vehicle_controls.transform.GetChild(i).gameObject.SetActive(true);
            }
            else if (input_choice == 1 && i == 4)
            {
                vehicle_controls.transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                vehicle_controls.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        // This only ever shows pause buttons. Buttons 1 and 2 appear once unlocked and are never
        // hidden here.
        pause_btns[0].SetActive(true);
        if (DataStorage.HasTilt)
        {
            pause_btns[1].SetActive(true);
        }
        if (DataStorage.HasSteering)
        {
            pause_btns[2].SetActive(true);
        }
        // The chosen button gets the pressed sprite and the other two the unpressed one. A choice
        // outside 0 to 2 leaves all three unpressed.
        for (int i = 0; i < 3; i++)
        {
            if (i == input_choice)
            {
                pause_btns[i].GetComponent<Image>().sprite = pause_btn_pressed;
            }
            else
            {
                pause_btns[i].GetComponent<Image>().sprite = pause_btn_unpressed;
            }
        }
    }

    //Normal Buttons
    public void ControlsHandling(string name)
    {
        // Dispatches a UI button by name. Every name except Pause and the steering choices 0, 1
        // and 2 first resumes sound, music, clock and vehicle input; those four stop them instead.
        sound_manager.ButtonPress();
        if (name != "Pause" && name != "0" && name != "1" && name != "2")
        {
            GameResumeHandling(true);
        }
        else
        {
            GameResumeHandling(false);
        }
        if (name == "Home")
        {
            // Home and Next load scenes by offset from the current build index (5 and 2 back), so
            // they depend on the scene order in the build.
            Application.LoadLevel(Application.loadedLevel - 5);
        }
        else if (name == "Pause")
        {
            dialogues.transform.GetChild(0).gameObject.SetActive(true);
            time_system.TimeStopResume(false);
            sound_manager.SoundHandling(false);
        }
        else if (name == "0" || name == "1" || name == "2")
        {
            // The choice is saved before ControlSwitching applies it, so the next Start restores
            // it.
            DataStorage.SteeringSelection(int.Parse(name));
            ControlSwitching(int.Parse(name));
        }
        else if (name == "Restart")
        {
            Application.LoadLevel(Application.loadedLevel);
        }
        else if (name == "Rate")
        {
            // Storing Rating 1 stops ActivePanel from opening the rating panel again.
            DataStorage.Rating(1);
            dialogues.transform.GetChild(5).gameObject.SetActive(false);
        }
        else if (name == "Dismiss")
        {
            dialogues.transform.GetChild(5).gameObject.SetActive(false);
        }
        else if (name == "Next")
        {
            Application.LoadLevel(Application.loadedLevel - 2);
        }
        else if (name == "Music")
        {
            // Each press flips the slider's visibility.
            music_slider_check = !music_slider_check;
            music_sound_slider[0].SetActive(music_slider_check);
        }
        else if (name == "Sound")
        {
            sound_slider_check = !sound_slider_check;
            music_sound_slider[1].SetActive(sound_slider_check);
        }
        else if (name == "WatchVideo")
        {
            Debug.Log("Watch");
            WatchVideo();
        }
        else if (name == "CancelVideo")
        {
            FailureToShow();
        }
        else if (name == "Ok")
        {
            DeactivePanel(2);
            PlayerStop(false);
            GameResumeHandling(true);
        }
        else if (name == "RefillCash")
        {
            // Spends 500 cash instead of watching a video. The reward type comes from reward_type,
            // the guard is cleared, and VideoComplete is called directly, so the same reward path
            // runs. Example: 700 cash leaves 200. With less than 500, FailureToShow opens the fail
            // panel.
            if (DataStorage.Cash() >= 500)
            {
                DataStorage.Cash(DataStorage.Cash() - 500);
                RewardedVideoHandler.m_RewardedVideoType = reward_type == 0 ? RewardedVideoType.TimesUp : RewardedVideoType.Fuel;
                PluginsInitialization.isRewarded = false;
                VideoComplete();
            }
            else
            {
                FailureToShow();
            }
        }

        //Simple Buttons
        if (name == "Resume")
        {
            // Resume is checked after the chain above. It closes the pause panel and restarts
            // clock and sound on top of the resume already done at the top.
            dialogues.transform.GetChild(0).gameObject.SetActive(false);
            time_system.TimeStopResume(true);
            sound_manager.SoundHandling(true);
        }
    }
    // Update is called once per frame
    void Update()
    {

        // Remove-ads buttons are hidden every frame once the flag is set.
        if (PluginsInitialization.isRemoveAds)
        {
            for (int i = 0; i < btnRemoveAds.Length; i++)
            {
                btnRemoveAds[i].SetActive(false);
            }
        }

        if(DataStorage.bonus_level == -1)
        {
            // Outside bonus levels, the engine button is shown only while speed is 0 and
            // isPickDropTime is false. This is recomputed every frame.
            engine_start.SetActive(vehicle_controller.getVehicleSpeed() == 0 && !isPickDropTime);
        }
    }

    /// <summary>
    /// Unlock buttons are shown only for features not yet unlocked. This runs at Start and after
    /// every paid reward.
    /// </summary>
    public void ResetRVButtons()
    {
        unlockMapButton.SetActive(!DataStorage.HasMap);
        unlockSteeringButton.SetActive(!DataStorage.HasSteering);
        unlockTiltButton.SetActive(!DataStorage.HasTilt);
    }

    /// <summary>
    /// Opens a dialogue child by index after stopping clock and sound. Panels 2, 3 and 4 calculate
    /// the result first. On current_level 2 or 6 they also open the rating panel (child 5), unless
    /// the rating is already 1.
    /// </summary>
    public void ActivePanel(int value)
    {
        PlayerStop(false);
        time_system.TimeStopResume(false);
        StartCoroutine(waitForSound(false));
        if (value == 2 || value == 3 || value == 4)
        {
            result.CalculateResult();
            if (DataStorage.current_level == 2 || DataStorage.current_level == 6)
            {
                if (DataStorage.Rating() != 1)
                {
                    dialogues.transform.GetChild(5).gameObject.SetActive(true);
                }
            }
        }
        if (value == 3)
        {
            sound_manager.LevelComplete();
            // A career win at the highest reached level (Level()) unlocks the next level; example:
            // current_level 4 with Level() 4 stores 5. At level 9, free mode is unlocked instead
            // and value becomes 4, so child 4 opens and random icons start. Replaying an earlier
            // level unlocks nothing.
            if (DataStorage.current_mode == 0 && DataStorage.current_level == DataStorage.Level())
            {
                if (DataStorage.current_level == 9)
                {
                    DataStorage.FreeMode = true;
                    value = 4;
                }
                else
                {
                    DataStorage.Level(DataStorage.current_level + 1);
                }
            }
            result.ShowResult(1);
        }
        if (value == 2)
        {
            sound_manager.LevelFail();
            result.ShowResult(0);
        }
        dialogues.transform.GetChild(value).gameObject.SetActive(true);
        if (value == 4)
        {
            random_icons.enabled = true;
            random_icons.StartUpdateIcon();
        }
    }

    public void DeactivePanel(int value)
    {
        dialogues.transform.GetChild(value).gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides every dialogue child, including the pause panel.
    /// </summary>
    public void DeactiveAllPanels()
    {
        foreach (Transform child in dialogues.transform)
        {
            child.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Pays the reward for the pending RewardedVideoHandler type. isRewarded is cleared when an ad
    /// is shown or a cash refill starts, and set here after paying, so a repeated completion event
    /// pays nothing.
    /// </summary>
    public void VideoComplete()
    {
        if (!PluginsInitialization.isRewarded)
        {
            if (RewardedVideoHandler.m_RewardedVideoType == RewardedVideoType.TimesUp)
            {
                // Sets the level clock to timeReward (120 seconds).
                time_system.ResetTime(timeReward);
                GameAnalytics.NewDesignEvent("RewardedVideo:Gameplay_Screen:Time_VideoCompleted", 0);
                DeactiveAllPanels();
                PluginsInitialization.isRewarded = true;
            }
            else if (RewardedVideoHandler.m_RewardedVideoType == RewardedVideoType.Fuel)
            {
                // A fuel reward resets both the distance counter and the fuel, then restarts the
                // clock.
                player.GetComponent<DistanceCalculation>().ResetDistance();
                fuel_handling.ResetFuel();
                time_system.TimeStopResume(true);
				GameAnalytics.NewDesignEvent("RewardedVideo:Gameplay_Screen:Fuel_VideoCompleted", 0);
                DeactiveAllPanels();
				PluginsInitialization.isRewarded = true;
            }
            else if (RewardedVideoHandler.m_RewardedVideoType == RewardedVideoType.UnlockMap)
            {
        		DataStorage.HasMap = true;
                GameAnalytics.NewDesignEvent("RewardedVideo:Gameplay_Screen:UnlockMap_VideoCompleted", 0);
				DeactiveAllPanels();
				PluginsInitialization.isRewarded = true;
            }
            else if (RewardedVideoHandler.m_RewardedVideoType == RewardedVideoType.UnlockTiltControl)
            {
				DataStorage.HasTilt = true;
				GameAnalytics.NewDesignEvent("RewardedVideo:Pause_Panel:UnlockTiltControl_VideoCompleted", 0);
				PluginsInitialization.isRewarded = true;
			}
			else if (RewardedVideoHandler.m_RewardedVideoType == RewardedVideoType.UnlockSteeringWheel)
            {
				DataStorage.HasSteering = true;
				GameAnalytics.NewDesignEvent("RewardedVideo:Pause_Panel:UnlockSteeringWheel_VideoCompleted", 0);
				PluginsInitialization.isRewarded = true;
			}
			else if (RewardedVideoHandler.m_RewardedVideoType == RewardedVideoType.DoubleYourReward)
			{
				doubleYourRewardButton.SetActive(false);
				// levelScore is double this level's entry in level_complete_cash. Here it is used
				// only as the analytics value.
				int levelScore = result.level_complete_cash[DataStorage.current_level] * 2;
				result.ShowUpdatedResult();
				GameAnalytics.NewDesignEvent("RewardedVideo:LevelComplete_Panel:DoubleYourReward_VideoCompleted", levelScore);
				PluginsInitialization.isRewarded = true;
			}
			// After every completion that passes the guard, sound is restored and the unlock
			// buttons refreshed. The saved steering choice is reapplied, so a newly unlocked pause
			// button appears.
			PlayerStop(false);
			StartCoroutine(waitForSound(true));
			ResetRVButtons();
			ControlSwitching(DataStorage.SteeringSelection());
		}
	}

    /// <summary>
    /// Sets music and sound together. For true it first yields a zero-second wait, deferring the
    /// change to a later frame. For false it applies in the frame the coroutine starts.
    /// </summary>
    IEnumerator waitForSound(bool value)
    {
        if (value == true)
        {
            yield return new WaitForSeconds(0f);
        }

        sound_manager.MusicHandling(value);
        sound_manager.SoundHandling(value);
    }


    /// <summary>
    /// Closes the reward offer (child 1) and opens the fail panel through ActivePanel, so the
    /// result is calculated too.
    /// </summary>
    public void FailureToShow()
    {
        DeactivePanel(1);
        ActivePanel(2);
    }



    /// <summary>
    /// Opens the reward offer (child 1) after stopping clock and sound. Value 0 shows its child 0
    /// and any other value its child 1. The value is kept in reward_type for RefillCash.
    /// </summary>
    public void RewardedPanel(int value)
    {
        PlayerStop(false);
        time_system.TimeStopResume(false);
        StartCoroutine(waitForSound(false));
        dialogues.transform.GetChild(1).gameObject.SetActive(true);
        reward_type = value;
        if (reward_type == 0)
        {
            dialogues.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
            dialogues.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            dialogues.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
            dialogues.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
        }
    }
    public GameObject pathLineRenderer;
    /// <summary>
    /// Each Watch method sets the reward type before WatchVideo, because VideoComplete reads that
    /// type when the ad finishes.
    /// </summary>
    public void WatchTimeRV()
    {
		RewardedVideoHandler.m_RewardedVideoType = RewardedVideoType.TimesUp;
		WatchVideo();
		GameAnalytics.NewDesignEvent("Ad_Experiment:Level_Timeout_Screen:AdType_RewardedVideo:Ad_Shown", timeReward);
	}

	public void WatchFuelRV()
	{
		RewardedVideoHandler.m_RewardedVideoType = RewardedVideoType.Fuel;
		WatchVideo();
		GameAnalytics.NewDesignEvent("Ad_Experiment:Fuel_Finished_Screen:AdType_RewardedVideo:Ad_Shown");
	}

	public void WatchUnlockMapRV()
	{
		RewardedVideoHandler.m_RewardedVideoType = RewardedVideoType.UnlockMap;
		WatchVideo();
		GameAnalytics.NewDesignEvent("Ad_Experiment:Unlock_Map:AdType_RewardedVideo:Ad_Shown");
	}

	public void WatchGetMoreTimeRV()
	{
		RewardedVideoHandler.m_RewardedVideoType = RewardedVideoType.TimesUp;
		WatchVideo();
		GameAnalytics.NewDesignEvent("Ad_Experiment:Get_More_Time:AdType_RewardedVideo:Ad_Shown");
	}

	public void WatchGetMoreFuelRV()
	{
		RewardedVideoHandler.m_RewardedVideoType = RewardedVideoType.Fuel;
		WatchVideo();
		GameAnalytics.NewDesignEvent("Ad_Experiment:Get_More_Fuel:AdType_RewardedVideo:Ad_Shown");
	}

	public void WatchTiltRV()
	{
		RewardedVideoHandler.m_RewardedVideoType = RewardedVideoType.UnlockTiltControl;
		WatchVideo();
		GameAnalytics.NewDesignEvent("Ad_Experiment:Unlock_Tilt_Control:AdType_RewardedVideo:Ad_Shown");
	}

	public void WatchSteeringRV()
	{
		RewardedVideoHandler.m_RewardedVideoType = RewardedVideoType.UnlockSteeringWheel;
		WatchVideo();
		GameAnalytics.NewDesignEvent("Ad_Experiment:Unlock_SteeringWheel_Control:AdType_RewardedVideo:Ad_Shown");
	}

	public void WatchDoubleYourReward()
	{
		RewardedVideoHandler.m_RewardedVideoType = RewardedVideoType.DoubleYourReward;
		WatchVideo();
		GameAnalytics.NewDesignEvent("Ad_Experiment:Double_Your_Reward:AdType_RewardedVideo:Ad_Shown");
	}

	/// <summary>
	/// Shows a rewarded ad, clears the guard so the coming completion pays, and loads the next ad.
	/// If the plugin is not initialized nothing happens, so no reward follows.
	/// </summary>
	public void WatchVideo()
	{
        if (PluginsInitialization.isPluginInitialized)
        {
            ConsoliAds.Instance.ShowRewardedVideo(5);
            PluginsInitialization.isRewarded = false;
            ConsoliAds.Instance.LoadRewarded(5);
        }
	}

    /// <summary>
    /// true resumes sound, music, clock and vehicle input; false stops them all.
    /// </summary>
    void GameResumeHandling(bool value)
    {
        sound_manager.SoundHandling(value);
        sound_manager.MusicHandling(value);
        time_system.TimeStopResume(value);
        PlayerStop(!value);
    }

    /// <summary>
    /// Passes value straight to StopInput. Callers pass the opposite of their active flag, so true
    /// means input stops.
    /// </summary>
    public void PlayerStop(bool value)
    {
        vehicle_controller.StopInput(value);
    }

    /// <summary>
    /// Shows or hides both control sets and the extra controls, and stops input whenever they are
    /// hidden.
    /// </summary>
    public void ControlPanel(bool value)
    {
        generic_controls.SetActive(value);
        vehicle_controls.SetActive(value);
        ActivateOtherControls(value);
        PlayerStop(!value);
    }

    /// <summary>
    /// Does nothing during bonus levels. Otherwise controls show only when value is true and inner
    /// view is off.
    /// </summary>
    public void ActivateOtherControls(bool value)
    {
        for (int i = 0; i < controls.Length; i++)
        {
            if (DataStorage.bonus_level == -1)
                controls[i].SetActive(value && !isInnerView);
        }
    }

	/// <summary>
	/// Inner view sets the minimap to not fullscreen and makes its canvas world-space. It copies
	/// the pose of the first RectTransform under the player and parents the canvas to the player,
	/// so it moves with the vehicle. Leaving inner view restores the overlay canvas under the
	/// minimap's parent and the pose from minimapTransform.
	/// </summary>
	public void ActivateInnerView(bool shouldActivate)
	{
        isInnerView = shouldActivate;
 
        bl_MiniMap.isFullScreen = !isInnerView;
        m_bl_MiniMap.ToggleSize();

        if (isInnerView)
        {
            minimapUI.renderMode = RenderMode.WorldSpace;
            minimapUI.GetComponent<RectTransform>().position = player.GetComponentInChildren<RectTransform>().position;
            minimapUI.GetComponent<RectTransform>().rotation = player.GetComponentInChildren<RectTransform>().rotation;
            minimapUI.GetComponent<RectTransform>().localScale = player.GetComponentInChildren<RectTransform>().localScale;
            minimapUI.transform.parent = player.transform;
        }
        else
        {
           
            minimapUI.renderMode = RenderMode.ScreenSpaceOverlay;
            minimapUI.transform.parent = m_bl_MiniMap.transform.parent;
            
            minimapUI.GetComponent<RectTransform>().localPosition = minimapTransform.localPosition;
            minimapUI.GetComponent<RectTransform>().localRotation = minimapTransform.localRotation;
            minimapUI.GetComponent<RectTransform>().localScale = minimapTransform.localScale;
          
        }
    }
}
