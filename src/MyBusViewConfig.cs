/*
 * Holds Inspector-set camera options for one bus: a camera mode, a steering wheel flag, a look-at
 * point, and follow and orbit distances.
 */
using UnityEngine;

public class MyBusViewConfig : MonoBehaviour
{
    public EVP.VehicleCameraController.Mode mode;
    public bool usesSteeringWheel;
    public Transform lookAtPoint;
    [Header("Smooth Follow")]
    public float distance = 11f;
    public float height = 5f;
    [Header("Orbit")]
    public float minVerticalAngle = 2f;
    public float minDistance = 7.5f;
    public float maxDistance = 15f;
}
