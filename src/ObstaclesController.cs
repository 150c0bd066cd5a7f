/*
 * Sorts its child obstacles into four groups by the allowed direction on each child's
 * DirectionChecker, then shows or hides each group for a given travel direction. Start must run
 * first, because it fills the four lists that ActivateObstacles reads; before that,
 * ActivateObstacles changes nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstaclesController : MonoBehaviour
{

    List<GameObject> objectsDirection_0 = new List<GameObject>();
    List<GameObject> objectsDirection_90 = new List<GameObject>();
    List<GameObject> objectsDirection_180 = new List<GameObject>();
    List<GameObject> objectsDirection_270 = new List<GameObject>();

    /// <summary>
    /// Every child needs a DirectionChecker, or the field access throws. Children whose
    /// allowedDirection is not 0, 90, 180 or 270 join no list and are never toggled.
    /// </summary>
    void Start()
    {
        for (int i = 0; i < this.transform.childCount; i++)
        {
            if (this.transform.GetChild(i).GetComponent<DirectionChecker>().allowedDirection == 0)
            {
                objectsDirection_0.Add(this.transform.GetChild(i).gameObject);
            }
            else if (this.transform.GetChild(i).GetComponent<DirectionChecker>().allowedDirection == 90)
            {
                objectsDirection_90.Add(this.transform.GetChild(i).gameObject);
            }
            else if (this.transform.GetChild(i).GetComponent<DirectionChecker>().allowedDirection == 180)
            {
                objectsDirection_180.Add(this.transform.GetChild(i).gameObject);
            }
            else if (this.transform.GetChild(i).GetComponent<DirectionChecker>().allowedDirection == 270)
            {
                objectsDirection_270.Add(this.transform.GetChild(i).gameObject);
            }
        }
    }
    /// <summary>
    /// A group stays active for its own direction and both perpendicular ones, and is hidden only
    /// for the opposite one. For direction 90, groups 0, 90 and 180 are shown and 270 is hidden.
    /// Any other value, such as 45, hides all four groups.
    /// </summary>
    public void ActivateObstacles(int direction)
    {
        for (int i = 0; i < objectsDirection_0.Count; i++)
        {
            objectsDirection_0[i].SetActive(direction == 0 || direction == 90 || direction == 270);
        }
        for (int i = 0; i < objectsDirection_90.Count; i++)
        {
            objectsDirection_90[i].SetActive(direction == 90 || direction == 0 || direction == 180);
        }
        for (int i = 0; i < objectsDirection_180.Count; i++)
        {
            objectsDirection_180[i].SetActive(direction == 180 || direction == 90 || direction == 270);
        }
        for (int i = 0; i < objectsDirection_270.Count; i++)
        {
            objectsDirection_270[i].SetActive(direction == 270 || direction == 0 || direction == 180);
        }
    }
}
