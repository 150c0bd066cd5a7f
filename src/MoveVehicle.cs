/*
 * Moves the object along local forward at 2 units per second for two seconds (about 4 units) while
 * forward is set; back reverses it, counting the same timer down to zero.
 */
using UnityEngine;

public class MoveVehicle : MonoBehaviour
{
	public bool forward;
	public bool back;

	bool check;
	int reset_index;

	float time;

    void Update()
	{
		if (forward)
		{
            time += Time.deltaTime;
			transform.Translate (Vector3.forward * Time.deltaTime * 2);

            if(time >= 2)
            {
				forward = false;
            }
		}

		if (back)
		{
            time -= Time.deltaTime;
			transform.Translate (-Vector3.forward * Time.deltaTime * 2);

            if(time <= 0)
            {
				back = false;
            }
		}
	}
}
