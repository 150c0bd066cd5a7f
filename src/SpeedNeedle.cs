/*
 * Turns this object each frame as a speedometer needle, mapping the player vehicle's speed, taken
 * as a positive value, linearly onto a z angle.
 */
using UnityEngine;

public class SpeedNeedle : MonoBehaviour
{
    EVP.VehicleController vehicle_controller;
    public UnityEngine.UI.Image speed_bar;
    float angle, value, bar_value;

    // Use this for initialization
    void Start()
    {
        vehicle_controller = GameObject.FindGameObjectWithTag("Player").GetComponent<EVP.VehicleController>();
    }

    // Update is called once per frame
    void Update()
    {
        value = vehicle_controller.speed;
        if (value < 0)
        {
            value = -value;
        }
        // For example, speed 0 gives 110 degrees, speed 20 gives 10, and speed 44 or more clamps
        // to -110.
        angle = 110 - (value * 5);
        if (angle < -110)
        {
            angle = -110;
        }
        if (angle > 110)
        {
            angle = 110;
        }

        transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
    }
}
