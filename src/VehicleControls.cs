/*
 * Feeds integer throttle and steering values from on-screen controls into an
 * EVP.VehicleController. Acceleration and Steering only store the values, and Update copies them
 * into the controller on every frame.
 */
using UnityEngine;

public class VehicleControls : MonoBehaviour
{
	public GameObject vehicle;
    public bool editor_input;
	
	EVP.VehicleController vc;
	
	int steer;
	int race;

    void Start()
    {
        if (editor_input)
        {
            vehicle.transform.GetComponent<EVP.VehicleStandardInput>().enabled = true;
        }
        else
        {
            vehicle.transform.GetComponent<EVP.VehicleStandardInput>().enabled = false;
            vc = vehicle.transform.GetComponent<EVP.VehicleController>();
        }
        vehicle.transform.GetComponent<EVP.VehicleStandardInput>().enabled = false;
        vc = vehicle.transform.GetComponent<EVP.VehicleController>();
    }

    void Update()
	{
        // vc is null when the vehicle has no VehicleController, and then stored inputs are
        // ignored.
        if ( vc != null)
        {
          vc.throttleInput = race;
          vc.steerInput = steer;
        }
	}

	/// <summary>
	/// The value persists until changed, so a control must send 0 on release to stop accelerating.
	/// </summary>
	public void Acceleration(int value)
	{
		race = value;
	}

	public void Steering(int value)
	{
		steer = value;
	}
}
