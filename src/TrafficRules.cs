/*
 * Adds XP when the bus leaves a trigger tagged Green and subtracts XP for Red, scoring each signal
 * once in a row by remembering the last signal's name.
 */
using UnityEngine;

public class TrafficRules : MonoBehaviour
{
    MessagePopUp message;
    string chowk;
    // Start is called before the first frame update
    void Start()
    {
        // A placeholder name lets the first signal crossed always score.
        chowk = "Null";
        message = GameObject.Find("EventHandling").GetComponent<MessagePopUp>();
    }

    private void OnTriggerExit(Collider other)
    {
        // Leaving the same signal twice in a row scores once, but alternating between two signals
        // scores each time.
        if (other.tag == "Green" && chowk != other.name)
        {
            message.XPAdd(2, 40);
            chowk = other.name;
        } else if (other.tag == "Red" && chowk != other.name)
        {
            message.XPSubtract(2, 20);
            chowk = other.name;
        }
    }
}
