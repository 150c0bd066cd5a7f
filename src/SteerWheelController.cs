/*
 * Each frame, turns a steering wheel model about its local Y axis by an angle based on the
 * vehicle's speed and steer input, plus a random shake that grows with speed. The angle is applied
 * on top of the wheel's rotation captured in Start.
 */
using UnityEngine;

public class SteerWheelController : MonoBehaviour
{
    public Transform steerWheel;
    [HideInInspector]
    public float steerWheelAngle;

    EVP.VehicleController m_VehicleController;

    Quaternion rot;

    public float lowestSpeedAtSteer = 45;
    public float lowSpeedSteerAngle = 32;
    public float highSpeedSteerAngle = 1;
    public float steerWheelRotateFactor = 1f;

    private float angleChangeTimer;
    float steerwheelOffset;
    float timer;
    float oldAngle;
    float newAngle;
    //------------------------------
    void Start()
    {
        m_VehicleController = GetComponent<EVP.VehicleController>();
        rot = steerWheel.transform.localRotation;
    }
    void SteerWheelControl()
    {
        //steeringwheel shaking and offset control
        if (angleChangeTimer < 0)
        {
            // A new shake offset, scaled by speed, is drawn when the countdown runs out. At speed
            // 20 it lies between -8 and 8, and it holds for 0.2 to 1 second.
            steerwheelOffset = Random.Range(-0.4f, 0.4f) * m_VehicleController.speed;
            angleChangeTimer += Random.Range(0.2f, 1f);
        }
        //calculate steering angle by speed
        float steerSpeedFactor = (m_VehicleController.speed / 3.6f) / lowestSpeedAtSteer;
        // Mathf.Lerp clamps its factor to the range 0 to 1. With the defaults, speed 0 gives 32,
        // speed 81 gives 16.5, and speed 162 or more gives 1.
        float steerAngle = Mathf.Lerp(lowSpeedSteerAngle, highSpeedSteerAngle, steerSpeedFactor);
        //apply user input
        steerAngle *= m_VehicleController.steerInput;
        //calculate steeringwheel angle
        timer += Time.deltaTime * steerWheelRotateFactor;
        newAngle = Mathf.Lerp(oldAngle, steerAngle * 10 + steerwheelOffset, timer);
        steerWheelAngle = newAngle;
        steerWheel.transform.localRotation = rot * Quaternion.Euler(new Vector3(0, steerWheelAngle, 0));
        oldAngle = steerWheelAngle;
        // oldAngle was just set to newAngle, so this test holds on every frame and timer restarts.
        // Each frame then moves Time.deltaTime × steerWheelRotateFactor of the way toward ten
        // times the steer angle plus the shake.
        if (oldAngle == newAngle)
        {
            timer = 0;
        }
        angleChangeTimer -= Time.deltaTime;

    }
    void Update()
    {
        SteerWheelControl();
    }

}
