/*
 * Counts how the vehicle's front and back triggers line up with same-named triggers. When two
 * match while the vehicle is nearly stopped, it turns door button 0 green and destroys the other
 * collider's parent. A front trigger meeting a back trigger counts as a wrong-way entry and shows
 * a message instead. Both counters are static, so every instance adds to the same totals.
 */
using UnityEngine;

public class ParkingHandling : MonoBehaviour
{
    public static int count = 0;
    public static int wrongCount = 0;

    DoorsHandling door;
    EVP.VehicleController vc;
    MessagePopUp message;

    void Start()
    {
        door = GameObject.Find("EventHandling").GetComponent<DoorsHandling>();
        message = door.GetComponent<MessagePopUp>();
        vc = transform.parent.parent.GetComponent<EVP.VehicleController>();
    }

    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.name == this.name)
        {
            if (count != 2)
            {
                count++;
            }
        }
        if (wrongCount != 2)
        {
            if ((this.name == "FrontTrigger" && other.name == "BackTrigger")
                || (other.name == "FrontTrigger" && this.name == "BackTrigger"))
            {
                wrongCount++;
            }
        }

        // The static counts are tested only inside OnTriggerEnter, so the speed window of -4 to 4
        // applies at the moment a trigger enters. With count at 2 and speed 5, nothing happens
        // until another enter.
        if (count == 2 && vc.speed < 4 && vc.speed > -4)
        {
            count = 0;
            door.ActiveDoorBtn(0, true);//Green
            Destroy(other.transform.parent.gameObject);
        }

        if (wrongCount == 2 && vc.speed < 4 && vc.speed > -4)
        {
            wrongCount = 0;
            message.WrongDirection();
        }
    }

    /// <summary>
    /// Leaving a same-name trigger undoes one match and never goes below 0. Leaving any front/back
    /// pairing clears the wrong-way count completely.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.name == this.name && count != 0)
        {
            count--;
        }

        if ((this.name == "FrontTrigger" && other.name == "BackTrigger")
           || (other.name == "FrontTrigger" && this.name == "BackTrigger"))
        {
            wrongCount = 0;
        }
    }
}
