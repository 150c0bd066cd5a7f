/*
 * Shows XP gain, XP loss, cash, seat-belt and wrong-direction pop-ups, applying XP changes through
 * the XPHandling on the same object. XPAdd and XPSubtract each hold a flag for three seconds after
 * a pop-up. Calls that arrive in the meantime wait in coroutines that poll every half second and
 * then call again.
 */
using System.Collections;
using UnityEngine;

public class MessagePopUp : MonoBehaviour {

	XPHandling xp;
	/// <summary>
	/// Element 0 is shown with every gain or loss message, alongside the one chosen by index.
	/// </summary>
	public GameObject[] positive_points_msg;
	public GameObject[] negative_points_msg;
	public GameObject cash_message;
	public GameObject seat_belt_message;
	public GameObject wrongDirection_message;
	bool check_add;
	bool check_subtract;

	void Start ()
	{
		xp = GetComponent<XPHandling> ();
	}

	public void XPAdd(int index,int value)
	{
        if (!check_add)
        {
            check_add = true;

            xp.UpdateXP(value, 1);
            positive_points_msg[0].SetActive(true);
            positive_points_msg[index].SetActive(true);
            positive_points_msg[0].GetComponent<Animation>().Play();
            positive_points_msg[index].GetComponent<Animation>().Play();
            StartCoroutine(waitAdd());
        }
        else
        {
            // A queued call retries XPAdd once the flag clears, so it may find another waiting
            // call already took the slot and wait again. As a result, three calls made at once
            // appear roughly three seconds apart.
            StartCoroutine(waitForNextAdd(index, value));
        }
	}

	public void XPSubtract(int index,int value)
	{
        if (!check_subtract)
        {
            check_subtract = true;

            xp.UpdateXP(value, -1);
            negative_points_msg[0].SetActive(true);
            negative_points_msg[index].SetActive(true);
            negative_points_msg[0].GetComponent<Animation>().Play();
            negative_points_msg[index].GetComponent<Animation>().Play();
            StartCoroutine(waitSubtract());
        }
        else
        {
            StartCoroutine(waitForNextSubtract(index, value));
        }
    }

    IEnumerator waitAdd()
    {
        yield return new WaitForSeconds(3);

        check_add = false;
    }

    IEnumerator waitForNextAdd(int index, int value)
    {
        while (check_add)
        {
            yield return new WaitForSeconds(0.5f);
        }
        XPAdd(index, value);
    }

    IEnumerator waitSubtract()
    {
        yield return new WaitForSeconds(3);

        check_subtract = false;
    }

    IEnumerator waitForNextSubtract(int index, int value)
    {
        while (check_subtract)
        {
            yield return new WaitForSeconds(0.5f);
        }
        XPSubtract(index, value);
    }

    public void CashPickup()
	{
		cash_message.SetActive (true);
		cash_message.GetComponent<Animation> ().Play ();
	}

	public void SeatBelt()
	{
        // Awards a fixed 100 XP immediately, without the three-second slot used by XPAdd.
        xp.UpdateXP(100, 1);
        seat_belt_message.SetActive (true);
		seat_belt_message.GetComponent<Animation> ().Play ();
	}

	public void WrongDirection()
	{
		wrongDirection_message.SetActive (true);
		wrongDirection_message.GetComponent<Animation> ().Play ();
	}
}
