/*
 * During Awake, copies the inspector's gear sound clips, per-gear target speeds and forward and
 * reverse shift delays onto the VehicleController on the same object, before any Start runs.
 */
using UnityEngine;

public class GearConfig : MonoBehaviour
{
    public AudioClip[] gearShiftingClips;
    public float[] targetSpeedForGear;
    [Range(0.0f, 5.0f)]
    public float gearShiftingForwardDelay = 0.35f;
    [Range(0.0f, 5.0f)]
    public float gearShiftingReverseDelay = 1.50f;

    void Awake()
    {
        GetComponent<EVP.VehicleController>().gearShiftingClips = gearShiftingClips;
        GetComponent<EVP.VehicleController>().targetSpeedForGear = targetSpeedForGear;
        GetComponent<EVP.VehicleController>().gearShiftingForwardDelay = gearShiftingForwardDelay;
        GetComponent<EVP.VehicleController>().gearShiftingReverseDelay = gearShiftingReverseDelay;
    }
}
