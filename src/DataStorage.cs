/*
 * A scene-persistent singleton with static fields for per-level state. It wraps PlayerPrefs keys
 * for saved settings, progress, unlocks and purchases. Most getters and setters come in pairs over
 * the same key, so a missing key reads as 0 or false. Session flags such as HasTilt combine a
 * saved unlock with a one-session grant.
 */
using UnityEngine;

public class DataStorage : MonoBehaviour {

    public static DataStorage instance;

    /// <summary>
    /// -1 means a normal level. Other scripts only search for the bus, doors and passengers when
    /// this is -1.
    /// </summary>
    public static int bonus_level=-1;

    public static int current_level, current_mode,current_vehicle,count_stop;
    public static bool level_complete;

    public static int current_level_cash;
    public static int cashReward=1000;

    /// <summary>
    /// These flags hold unlocks that last only for the current session, unlike the Unlock*
    /// properties, which are saved.
    /// </summary>
    static bool steering, tilt, map, freeMode;

    private void Awake()
    {
        // Singleton
        if (instance != null && instance != this)
        {
            Debug.Log("Destroy duplicate instance");
            Destroy(gameObject);
            return;
        }
        // DontDestroyOnLoad keeps the first instance across scene loads. The check above then
        // destroys any copy that a later scene brings along.
        instance = this;
        DontDestroyOnLoad(this.gameObject);

        // These run once per app start: sound and music get 0.5 only while nothing is stored, and
        // steering goes back to buttons, since a video unlocks tilt and wheel for one session only.
        // Bus 0 is marked unlocked.
        if (!PlayerPrefs.HasKey("Sound"))
            SoundVolume(0.5f);
        if (!PlayerPrefs.HasKey("Music"))
            MusicVolume(0.5f);
        VehicleStatus(0, 1);
        SteeringSelection(0);
    }
    public static void CurrentLevel(int value)
    {
        current_level = value;
    }
   
    /// <summary>
    /// Once FreeMode is saved as true, the getter latches the session flag to true, so setting it
    /// to false has no effect until the saved value changes.
    /// </summary>
    public static bool HasFreeMode
    {
        get
        {
            if (FreeMode)
            {
                freeMode = true;
            }
            return freeMode;
        }
        set { freeMode = value; }
    }

    public static bool FreeMode
    {
        // Any nonzero stored value reads as true, and a missing key reads as false.
        get { return PlayerPrefs.GetInt("FreeMode") == 0 ? false : true; }
        set { PlayerPrefs.SetInt("FreeMode", value == false ? 0 : 1); }
    }

    /// <summary>
    /// Only levels 0 to 9 are written, so calls with 10 or more leave the stored progress
    /// unchanged.
    /// </summary>
    public static void Level(int level)
    {
        if (level < 10)
        {
            PlayerPrefs.SetInt("Level", level);
        }
    }

    public static int Level()
    {
        return PlayerPrefs.GetInt("Level");
    }

    public static void SoundVolume(float volume)
    {
        PlayerPrefs.SetFloat("Sound", volume);
    }

    public static float SoundVolume()
    {
        return PlayerPrefs.GetFloat("Sound");
    }

    public static void MusicVolume(float volume)
    {
        PlayerPrefs.SetFloat("Music", volume);
    }

    public static float MusicVolume()
    {
        return PlayerPrefs.GetFloat("Music");
    }
    public static void Rating(int value)
    {

        PlayerPrefs.SetInt("Rate_Us", value);
    }

    public static int Rating()
    {

        return PlayerPrefs.GetInt("Rate_Us");
    }

    /*
     * 
     * Driving Selection
     * 0 = Button
     * 1 = Tilt
     */
    public static void DrivingSelection(int value)
    {
        PlayerPrefs.SetInt("DrivingInput", value);
    }

    public static int DrivingSelection()
    {
        return PlayerPrefs.GetInt("DrivingInput");
    }

    /*
     * 
     * Steering Selection
     * 0 = Buttons
     * 1 = Wheel
     */
    public static void SteeringSelection(int value)
    {
        PlayerPrefs.SetInt("SteeringInput", value);
    }

    public static int SteeringSelection()
    {
        return PlayerPrefs.GetInt("SteeringInput");
    }

    public static void ExperiencePoints(int value)
    {
        PlayerPrefs.SetInt("XP", value);
    }
    public static int ExperiencePoints()
    {
        return PlayerPrefs.GetInt("XP");
    }

    public static void AdsCriteria(int value)
    {
        PlayerPrefs.SetInt("Ads", value);
    }

    public static int AdsCriteria()
    {
        return PlayerPrefs.GetInt("Ads");
    }

    /// <summary>
    /// The key includes current_mode, so set current_mode before calling. For example, mode 1 and
    /// level 3 use the key "Medal 1 3".
    /// </summary>
    public static void Medals(int level, int medal_count)
    {
        PlayerPrefs.SetInt("Medal " + current_mode+" "+level, medal_count);
    }

    public static int Medals(int level)
    {
        return PlayerPrefs.GetInt("Medal " + current_mode + " " + level);
    }    

    /// <summary>
    /// Best times are keyed the same way as medals, by current_mode and level. An unset entry reads
    /// as 0.
    /// </summary>
    public static void BestTime(int level, float time)
    {
        PlayerPrefs.SetFloat("Time " + current_mode + " " + level, time);
    }

    public static float BestTime(int level)
    {
        return PlayerPrefs.GetFloat("Time " + current_mode + " " + level);
    }


    public static void Cash(int value)
    {
        PlayerPrefs.SetInt("Cash", value);
    }

    public static int Cash()
    {
        return PlayerPrefs.GetInt("Cash");
    }

   
    /// <summary>
    /// HasSteering, HasTilt and HasMap all follow the same rule. They return true if the feature
    /// was bought (the saved Unlock* flag) or granted for this session. A saved unlock also latches
    /// the session field to true.
    /// </summary>
    public static bool HasSteering
    {
        get
        {
            if (UnlockSteering)
            {
                steering = true;
            }
            return steering;
        }
        set { steering = value; }
    }

    public static bool RemoveTimer
    {
        get { return PlayerPrefs.GetInt("RemoveTimer") == 0 ? false : true; }
        set { PlayerPrefs.SetInt("RemoveTimer", value == false ? 0 : 1); }
    }

    public static bool UnlockSteering
    {
        get { return PlayerPrefs.GetInt("Steering") == 0 ? false : true; }
        set { PlayerPrefs.SetInt("Steering", value == false ? 0 : 1); }
    }

    public static bool HasTilt
    {
        get
        {
            if (UnlockTilt)
            {
                tilt = true;
            }
            return tilt;
        }
        set { tilt = value; }
    }

    public static bool UnlockTilt
    {
        get { return PlayerPrefs.GetInt("Tilt") == 0 ? false : true; }
        set { PlayerPrefs.SetInt("Tilt", value == false ? 0 : 1); }
    }

    public static bool HasMap
    {
        get
        {
            if (UnlockMap)
            {
                map = true;
            }
            return map;
        }
        set { map = value; }
    }

    public static bool UnlockMap
    {
        get { return PlayerPrefs.GetInt("Map") == 0 ? false : true; }
        set { PlayerPrefs.SetInt("Map", value == false ? 0 : 1); }
    }

    /// <summary>
    /// Each bus number has its own key. Awake writes 1 for bus 0, and UnlockVehicles writes 1 for
    /// buses 0 to 5.
    /// </summary>
    public static void VehicleStatus(int car_number, int value)
    {
        PlayerPrefs.SetInt("Bus " + car_number, value);
    }

    public static int VehicleStatus(int car_number)
    {
        return PlayerPrefs.GetInt("Bus " + car_number);
    }

    static void UnlockVehicles()
    {
        for (int i = 0; i < 6; i++)
        {
            VehicleStatus(i, 1);
        }
    }

    /// <summary>
    /// The flag is saved with whatever value is passed, but buses 0 to 5 are marked unlocked in
    /// every case.
    /// </summary>
    public static void UnlockAllVehicles(int value)
    {
        PlayerPrefs.SetInt("UnlockVehicles", value);
        UnlockVehicles();
    }

    public static int UnlockAllVehicles()
    {
        return PlayerPrefs.GetInt("UnlockVehicles");
    }

    /// <summary>
    /// Stores 9, the highest value Level accepts, as progress. It refreshes a LevelSelection in the
    /// loaded scene if there is one, then unlocks all modes.
    /// </summary>
    public static void UnlockAllLevels(int value)
    {
        Level(9);
        if (FindObjectOfType<LevelSelection>())
        {
            FindObjectOfType<LevelSelection>().SetLevelByLevelRange();
        }
        UnlockAllModes();
    }

    /// <summary>
    /// Saves FreeMode as true and asks a ModeSelection in the scene, if present, to update its
    /// locks.
    /// </summary>
    public static void UnlockAllModes()
    {
        DataStorage.FreeMode = true;
        if (FindObjectOfType<ModeSelection>())
        {
            FindObjectOfType<ModeSelection>().LockMode();

        }
    }

    /// <summary>
    /// Only sets the saved UnlockAll flag to 1. Vehicles, levels and modes are not touched here.
    /// </summary>
    public static void UnlockEverything()
    {
        UnlockAll(1);
    }

    public static void UnlockAll(int value)
    {
        PlayerPrefs.SetInt("UnlockAll", value);
    }

    public static int UnlockAll()
    {
        return PlayerPrefs.GetInt("UnlockAll");
    }

    #region Upgrade
    public static int maxUpgradeVersion = 4;
    /// <summary>
    /// Upgrades are stored per bus through current_vehicle, so that field must match the selected
    /// bus before this is read or written.
    /// </summary>
    public static int UpgradeVersion
    {
        get { return PlayerPrefs.GetInt("UpgradeVersion"+current_vehicle); }
        set { PlayerPrefs.SetInt("UpgradeVersion" + current_vehicle, value); }
    }

    public static bool ShouldUpgrade
    {
        // Upgrades stay allowed while the stored version is below 4. A bus with no saved entry
        // starts at 0.
        get { return UpgradeVersion < maxUpgradeVersion; }
    }
    #endregion
}
