/*
 * A cash pickup that pays 500 to the current level's cash the first time the player's body enters
 * it.
 */
using UnityEngine;

public class CashPickups : MonoBehaviour {

    MessagePopUp message;
    // Use this for initialization
    void Start () {
        message = GameObject.Find("EventHandling").GetComponent<MessagePopUp>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag=="PlayerBody")
        {
            DataStorage.current_level_cash+=500;
            message.CashPickup();
            // Destroying the pickup right after paying means it can pay only once.
            Destroy(this.gameObject);
        }
    }
}
