/*
 * Drives the dashboard needles each frame from the parent VehicleController. The RPM needle turns
 * toward an angle equal to getRPM in degrees, and the speed needle toward getSpeed times 1.4, so a
 * speed of 100 gives 140 degrees.
 */
using UnityEngine;


public class DashboardConfig : MonoBehaviour
{
    public GameObject leftIndicator;
    public GameObject rightIndicator;
    public GameObject rpmNeedle;
    public GameObject speedNeedle;
    public GameObject steeringWheel;
    public GameObject LeftCam;
    public GameObject RightCam;

    [HideInInspector]
    public EVP.VehicleController vehicleController;
    EVP.VehicleStandardInput standardInput;
    Quaternion _rotation;

    void Start()
    {
        vehicleController = GetComponentInParent<EVP.VehicleController>();
        standardInput = GetComponentInParent<EVP.VehicleStandardInput>();
    }

    void Update()
    {
        if (!enabled)
        {
            return;
        }

        // NeedleRotation
        _rotation = Quaternion.Euler(new Vector3(0, vehicleController.getRPM(), 0));
        if (vehicleController.changingGear)
        {
            // Lerp closes a fixed fraction of the remaining gap per frame: during a gear change
            // the RPM needle closes 10% per frame, otherwise only 1%, so it lags more.
            rpmNeedle.transform.localRotation = Quaternion.Lerp(rpmNeedle.transform.localRotation, _rotation, 0.1f);
        }
        else
        {
            rpmNeedle.transform.localRotation = Quaternion.Lerp(rpmNeedle.transform.localRotation, _rotation,
                 0.01f);
        }
   

        _rotation = Quaternion.Euler(new Vector3(0, vehicleController.getSpeed() * 1.4f, 0));
        speedNeedle.transform.localRotation = Quaternion.Lerp(speedNeedle.transform.localRotation, _rotation, 0.1f);
    }
}
