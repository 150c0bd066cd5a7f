/*
 * Runs one bus stop. Start registers the stop's second child as the parking target. CivilianMove
 * sends the waiting passengers, the children of the first child, toward the bus's Pick point. It
 * then opens the next stop or flags the level as complete and reports the drop count. After one
 * second it releases that many passengers from the bus toward the stop's "Drop" point, one every
 * 1.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class StopHandling : MonoBehaviour
{
    public GameObject next_parking;
    PassengerDropCount drop_count;
    BusPassenger bus_passenger;
    ParkingTarget target;
    GameObject drop_passenger;
    /// <summary>
    /// Static, so one value is shared by every stop and is overwritten on each CivilianMove.
    /// </summary>
    public static int count_passenger = 0;
    Transform pick;
    GameObject player;
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        drop_passenger = player.transform.Find("DropPassenger").gameObject;
        pick = player.transform.Find("Trigger").Find("Pick");

        // CivilianMove and the drop coroutine both use drop_count, so they require the Pick child
        // to have been found here.
        if (pick != null)
        {
            drop_count = GameObject.Find("EventHandling").GetComponent<PassengerDropCount>();
        }
        bus_passenger = GameObject.Find("EventHandling").GetComponent<BusPassenger>();
        target = GameObject.Find("EventHandling").GetComponent<ParkingTarget>();
        // Child order matters: child 1 is the parking marker and child 0 holds the waiting
        // passengers.
        target.SetTarget(transform.GetChild(1).gameObject);
    }

    public void CivilianMove()
    {
        GameObject passenger = transform.GetChild(0).gameObject;
        for (int i = 0; i < passenger.transform.childCount; i++)
        {
            // Physics is enabled and the AI target set to the bus's Pick point, with a walking
            // speed of 0.4.
            passenger.transform.GetChild(i).GetComponent<Rigidbody>().isKinematic = false;
            passenger.transform.GetChild(i).GetComponent<AICharacterControl>().target = pick;
            passenger.transform.GetChild(i).GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 0.4f;
        }

        // For example, 3 waiting passengers and a drop count of 2 give 5.
        count_passenger = passenger.transform.childCount + drop_count.DropCount();
        if (next_parking != null)
        {
            next_parking.SetActive(true);
        } else
        {
            // level complete
            DataStorage.level_complete = true;
        }

        bus_passenger.UpdatePassenger(drop_count.DropCount(), false);
        StartCoroutine(waitForDropPassenger());
    }

    IEnumerator waitForDropPassenger()
    {
        yield return new WaitForSeconds(1);

        Transform drop_target = transform.Find("Drop");

        // Each pass takes child 0 and detaches it, so the next passenger becomes child 0; with a
        // drop count of 2, two passengers leave 1.5 seconds apart, and DropPassenger needs at
        // least that many children.
        for (int i = drop_count.DropCount() - 1; i >= 0; i--)
        {
            drop_passenger.transform.GetChild(0).gameObject.SetActive(true);
            drop_passenger.transform.GetChild(0).GetComponent<AICharacterControl>().target = drop_target;
            drop_passenger.transform.GetChild(0).transform.parent = null;
            yield return new WaitForSeconds(1.5f);
        }
    }
}
