/*
 * Shows or hides bus passenger models one child at a time. It walks the children of the player's
 * "Passenger" object in child order, using separate cursors for showing and hiding.
 */
using UnityEngine;

public class BusPassenger : MonoBehaviour {
    int active_index;
    int deactive_index;
    GameObject bus_passengers;
    // Use this for initialization
    void Start () {
        if (DataStorage.bonus_level==-1){
            bus_passengers = GameObject.FindGameObjectWithTag("Player").transform.Find("Passenger").gameObject;
        }
    }

    /// <summary>
    /// The two cursors only grow. For example, (3, true) twice turns on children 0 to 5, and a
    /// later (2, false) turns off children 0 and 1.
    /// </summary>
    public void UpdatePassenger(int value, bool condition)
    {
        for (int i = 0; i < value; i++)
        {
            if (condition == true){
                    bus_passengers.transform.GetChild(active_index).gameObject.SetActive(true);
                    active_index++;
            }
            else{
                bus_passengers.transform.GetChild(deactive_index).gameObject.SetActive(false);
                deactive_index++;
            }
        }
    }
}
