/*
 * Takes experience points when the player's bus hits this object in a normal, non-bonus level at a
 * speed above 1 in either direction.
 */
using UnityEngine;

public class CollisionDetection : MonoBehaviour {

    MessagePopUp message;
    float speedRange = 1;
    // Use this for initialization
    void Start () {
        message = GameObject.Find("EventHandling").GetComponent<MessagePopUp>();
    }

    void OnCollisionEnter(Collision collision)
    {
        Debug.Log(collision.gameObject.tag);

        if (collision.gameObject.tag== "Player" && DataStorage.bonus_level==-1)
        {
            EVP.VehicleController m_vehicleController = collision.gameObject.GetComponent<EVP.VehicleController>();
            // The check tests both signs because speed is negative when reversing, so a bump at -2
            // counts as well.
            if (m_vehicleController.speed> speedRange || m_vehicleController.speed < -speedRange)
            {
                message.XPSubtract(3, 50);
            }
        }

    }
}
