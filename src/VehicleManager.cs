/*
 * Activates, places and aims the minimap at the vehicle for the session during Awake, then applies
 * the stored upgrade steps to its controller. In mode 0 the bonus level uses vehicles[6] at a
 * school bus spawn, and other levels use the chosen vehicle at that level's spawn. Any other mode
 * places the chosen vehicle at a random spawn. Upgrade adds one step to both the stored count and
 * the live controller, then refreshes its button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class VehicleManager : MonoBehaviour
{

    public GameObject[] vehicles;
    public GameObject[] vehicle_position;
    public GameObject[] school_bus_position;

    /// <summary>
    /// Per-step increments: with UpgradeVersion 3, maxSpeedForward grows by 45, maxBrakeForce by
    /// 1500, maxDriveForce by 15 and maxSpeedReverse by 1.2.
    /// </summary>
    float acceleration_upgradeFactor = 15f;
    float suspension_upgradeFactor = 0.05f;
    float brake_upgradeFactor = 500;
    float power_upgradeFactor = 5;
    public bl_MiniMap map;


    void Awake()
    {
        if (DataStorage.current_mode == 0)
        {
            if (DataStorage.bonus_level != -1)
            {
                // The bonus level always uses the vehicle at index 6, whatever current_vehicle
                // holds.
                vehicles[6].SetActive(true);
                vehicles[6].transform.position = school_bus_position[DataStorage.bonus_level].transform.position;
                vehicles[6].transform.rotation = school_bus_position[DataStorage.bonus_level].transform.rotation;
                map.SetTarget(vehicles[6]);

            }
            else
            {
                vehicles[DataStorage.current_vehicle].SetActive(true);
                vehicles[DataStorage.current_vehicle].transform.position = vehicle_position[DataStorage.current_level].transform.position;
                vehicles[DataStorage.current_vehicle].transform.rotation = vehicle_position[DataStorage.current_level].transform.rotation;
                map.SetTarget(vehicles[DataStorage.current_vehicle]);
                Debug.Log(DataStorage.current_level + "   Level");
            }
        }
        else
        {
            // The integer Random.Range excludes its upper bound, so this yields 0 to 9, and
            // vehicle_position needs at least ten entries.
            int random_no = Random.Range(0, 10);

            vehicles[DataStorage.current_vehicle].SetActive(true);
            vehicles[DataStorage.current_vehicle].transform.position = vehicle_position[random_no].transform.position;
            vehicles[DataStorage.current_vehicle].transform.rotation = vehicle_position[random_no].transform.rotation;
            map.SetTarget(vehicles[DataStorage.current_vehicle]);
        }

        // Every vehicle gets its upgrades on load.
        if (DataStorage.current_vehicle >= 0)
        {
            SetVehicleProperties(vehicles[DataStorage.current_vehicle].GetComponent<EVP.VehicleController>(), DataStorage.UpgradeVersion);
        }


    }


    /// <summary>
    /// Because values are added with +=, calls stack: Awake applies the stored total and each
    /// Upgrade adds one more step.
    /// </summary>
    void SetVehicleProperties(EVP.VehicleController m_vehicleController, int steps)
    {
        // Adds the given number of upgrade steps to the current values.
        m_vehicleController.maxSpeedForward += steps * acceleration_upgradeFactor;
        m_vehicleController.maxSpeedReverse += steps * 0.4f;
        m_vehicleController.maxBrakeForce += steps * brake_upgradeFactor;
        m_vehicleController.maxDriveForce += steps * power_upgradeFactor;

    }

    public void Upgrade(GameObject btn)
    {
        // Only a granted upgrade adds its one step to the bus in play.
        if (DataStorage.ShouldUpgrade)
        {
            DataStorage.UpgradeVersion++;
            SetVehicleProperties(vehicles[DataStorage.current_vehicle].GetComponent<EVP.VehicleController>(), 1);
        }

        // The label shows the count after any increment, and the button stays visible only while
        // ShouldUpgrade is true.
        btn.transform.GetChild(0).GetComponent<Text>().text = "Upgrade V" + DataStorage.UpgradeVersion;
        btn.SetActive(DataStorage.ShouldUpgrade);

    }


}
