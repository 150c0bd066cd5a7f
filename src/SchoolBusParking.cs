/*
 * Detects parking in a slot. When two same-name triggers overlap and the vehicle is nearly
 * stopped, it awards XP through MessagePopUp. It then enables the next slot, or, when there is
 * none, opens panel 3 after 3 seconds. count is static, so all instances add to one total.
 */
using UnityEngine;
using System.Collections;

public class SchoolBusParking : MonoBehaviour
{
    public GameObject next_parking;
    GameManager manager;
    EVP.VehicleController vc;
    MessagePopUp message;
    public static int count = 0;

    void Start()
    {
        message = GameObject.Find("EventHandling").GetComponent<MessagePopUp>();
        vc = GameObject.FindGameObjectWithTag("Player").GetComponent<EVP.VehicleController>();
        manager = GameObject.Find("EventHandling").GetComponent<GameManager>();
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

        // Speed must be between -4 and 4 at the moment a trigger enters. Once parking succeeds,
        // this trigger's parent object is destroyed.
        if (count == 2 && vc.speed < 4 && vc.speed > -4)
        {
            Debug.Log("Park");
            count = 0;
            message.XPAdd(3, 50);

            if (next_parking != null)
            {
                next_parking.SetActive(true);
                Destroy(this.transform.parent.gameObject);
            }
            else
            {
                StartCoroutine(wait());
            }
        }
    }
    /// <summary>
    /// The parent is destroyed only after the panel opens, since destroying it would also destroy
    /// this component and stop the coroutine.
    /// </summary>
    IEnumerator wait(){
        yield return new WaitForSeconds(3);
        manager.ActivePanel(3);
        Destroy(this.transform.parent.gameObject);
    }
    /// <summary>
    /// Each same-name exit takes one from the shared count, with no lower limit here.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.name == this.name)
        {
            count--;
        }
    }
}
