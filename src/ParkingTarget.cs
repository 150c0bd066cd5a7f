/*
 * Places a minimap target marker on a new parking object, destroying the previously placed clone,
 * which it finds by name, and alternating between the first two prefabs.
 */
using UnityEngine;

public class ParkingTarget : MonoBehaviour
{
    public GameObject[] target_prefab;

    int allocate_index = 0;
    int deallocate_index = -1;

    void Start()
    {

    }

    public void SetTarget(GameObject parking)
    {
        // A value of -1 means no marker has been placed yet, so the first call destroys nothing.
        if (deallocate_index != -1)
        {
            GameObject go = GameObject.Find(target_prefab[deallocate_index].name + "(Clone)");
            Destroy(go);
        }

        parking.GetComponent<bl_MiniMapItem>().SetPrefab(target_prefab[allocate_index]);
        deallocate_index = allocate_index;
        // allocate_index cycles 0, 1, 0, so target_prefab needs at least two entries.
        allocate_index++;
        if (allocate_index > 1)
        {
            allocate_index = 0;
        }
    }
}
