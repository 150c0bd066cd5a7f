/*
 * Shows the player vehicle's current speed as a whole number in this object's UI Text, reading it
 * each frame through the DashboardConfig found under the player-tagged object.
 */
using UnityEngine.UI;
using UnityEngine;

public class AccelerationText : MonoBehaviour {
    EVP.VehicleController vehicle_controller;
    DashboardConfig m_dashBoardConfig;
    Text m_text;

    void Start () {
        vehicle_controller = (GameObject.FindGameObjectWithTag("Player")).GetComponent<EVP.VehicleController>();
        m_dashBoardConfig  = vehicle_controller.GetComponentInChildren<DashboardConfig>();
        m_text = GetComponent<Text>();
    }
        
    void Update ()
    {
        var speedy = (int)m_dashBoardConfig.vehicleController.getSpeed();
        m_text.text = speedy.ToString();

    }
}
