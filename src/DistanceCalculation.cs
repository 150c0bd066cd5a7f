/*
 * Adds up how far the bus has moved, counting only frames where its speed is at least 0.5 in
 * either direction.
 */
using UnityEngine;



public class DistanceCalculation : MonoBehaviour {
    public float total_travelled_distance;

    float distance;
    float speedRange = 0.5f;
    Vector3 last_position;
    EVP.VehicleController m_vehicleController;
    DashboardConfig m_DashboardConfig;


    // Use this for initialization
    void Start () {

        last_position = transform.position;
        m_vehicleController = GetComponent<EVP.VehicleController>();
        m_DashboardConfig = GetComponentInChildren<DashboardConfig>();
    }
    private void Update()
    {
        // While the bus is slower than the threshold, last_position is left as it was. The next
        // faster frame therefore adds the whole straight-line gap since the bus slowed, including
        // any slow drift.
        if (m_vehicleController.speed < speedRange && m_vehicleController.speed > -speedRange)
            return;

        distance = Vector3.Distance(transform.position,last_position);
        total_travelled_distance += distance;
        last_position = transform.position;
    }

    /// <summary>
    /// Only clears the total. last_position keeps its value, so the next counted frame measures
    /// from there.
    /// </summary>
    public void ResetDistance()
    {
        total_travelled_distance = 0;
    }
}
