using UnityEngine;

public class CivilianCollision : MonoBehaviour {
    GameManager manager;
    // Use this for initialization
    void Start () {
        manager = GameObject.Find("EventHandling").GetComponent<GameManager>();
    }


    // Update is called once per frame
    void Update () {

	}

    void OnTriggerEnter(Collider other)
    {
        Debug.Log(LayerMask.LayerToName(other.gameObject.layer) + " Other Tag civilian");
        // Touching a passenger fails the level only while the bus moves faster than 1 either way
        // and it is not pick/drop time. The fail panel opens one second later.
        if (other.gameObject.layer == LayerMask.NameToLayer("Passenger") && !GameManager.instance.isPickDropTime && Mathf.Abs(GetComponentInParent<EVP.VehicleController>().speed) > 1)
        {
            Invoke("LevelFail", 1);
        }else if (other.GetComponent<AgentsAreaController>())
        {
            // An agent area stays locked while the bus is inside it and is unlocked in
            // OnTriggerExit.
            other.GetComponent<AgentsAreaController>().LockArea(true);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<AgentsAreaController>())
        {
            other.GetComponent<AgentsAreaController>().LockArea(false);
        }
    }
    
    void LevelFail()
    {
        manager.ActivePanel(2);
        manager.dialogues.transform.GetChild(2).GetChild(3).gameObject.SetActive(true);     // dialogue no 3 is call for fail dialogue which is set in player failed dialogue
    }
}
