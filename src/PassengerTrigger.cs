/*
 * Handles passengers reaching a pick-up or drop-off trigger. A trigger named "Pick" destroys the
 * matching passenger and adds one to the bus count. A trigger named "Drop" parks the passenger at
 * its next child slot. Both decrement the shared StopHandling.count_passenger and turn door button
 * 1 green when it reaches zero.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class PassengerTrigger : MonoBehaviour
{
    DoorsHandling door;
    int position_index;
    BusPassenger bus_passenger;
    void Start()
    {
        door = GameObject.Find("EventHandling").GetComponent<DoorsHandling>();
        bus_passenger = GameObject.Find("EventHandling").GetComponent<BusPassenger>();
    }

    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        // A passenger matches only if its tag is "Passenger" and its object name equals this
        // trigger's name, so a passenger named Pick counts only at a Pick trigger.
        if (((other.tag == "Passenger") && (other.name == this.name)) && (this.name == "Pick"))
        {
            Destroy(other.gameObject);
            StopHandling.count_passenger--;
            bus_passenger.UpdatePassenger(1, true);
            if (StopHandling.count_passenger == 0)
            {
                door.ActiveDoorBtn(1, true);//Green
            }
        }

        if (((other.tag == "Passenger") && (other.name == this.name)) && (this.name == "Drop"))
        {
            // Untagging stops this passenger from matching again if it re-enters. Zero agent speed
            // and a null AI target stop it from walking.
            other.tag = "Untagged";
            StopHandling.count_passenger--;

            other.transform.GetComponent<NavMeshAgent>().speed = 0;
            other.transform.GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>().target = null;

            if (StopHandling.count_passenger == 0)
            {
                door.ActiveDoorBtn(1, true);//Green
            }
            // Each drop takes the next child as its spot, and position_index is never reset. The
            // trigger therefore needs at least as many children as the passengers it receives.
            other.transform.position = this.transform.GetChild(position_index).position;
            other.transform.rotation = this.transform.GetChild(position_index).rotation;
            position_index++;
        }
    }
}
