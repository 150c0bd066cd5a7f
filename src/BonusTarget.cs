/*
 * Registers its own GameObject with the ParkingTarget component on EventHandling as soon as it
 * starts.
 */
using UnityEngine;

public class BonusTarget : MonoBehaviour {
    ParkingTarget target;
    // Use this for initialization
    void Start () {
        target = GameObject.Find("EventHandling").GetComponent<ParkingTarget>();
        target.SetTarget(this.gameObject);
    }
}
