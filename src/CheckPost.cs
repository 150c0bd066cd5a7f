/*
 * Raises a barrier rod when an object tagged PlayerBody enters the trigger and lowers it when that
 * object leaves. It turns the first child about its local Y axis between 180 and 245 degrees at 21
 * degrees per second, so a full move takes about 3.1 seconds. Stopping all coroutines before each
 * start keeps a lift and a drop from running together.
 */
using UnityEngine;
using System.Collections;

public class CheckPost : MonoBehaviour
{
    Transform rodTransform;

    float minRotation = 180.0f;
    float maxRotation = 245.0f;

    float rotationSpeed = 21.0f;

    private float currentRotationAngle
    {
        get
        {
            // Unity reports localEulerAngles.y in 0 to 360, so the 180 to 245 range compares
            // directly; the setter changes only y and keeps x and z.
            return rodTransform.localEulerAngles.y;
        }
        set
        {
            rodTransform.localEulerAngles = new Vector3(rodTransform.localEulerAngles.x, value, rodTransform.localEulerAngles.z);
        }
    }

    // Use this for initialization
    void Start ()
    {
        rodTransform = transform.GetChild(0);
    }
	
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("PlayerBody"))
        {
            StopAllCoroutines();
            StartCoroutine(LiftBarrier());
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("PlayerBody"))
        {
            StopAllCoroutines();
            StartCoroutine(DropBarrier());
        }
    }

    IEnumerator LiftBarrier()
    {
        while (currentRotationAngle < maxRotation)
        {
            currentRotationAngle = Mathf.MoveTowardsAngle(currentRotationAngle, maxRotation, Time.deltaTime * rotationSpeed);
            yield return 0;
        }
        currentRotationAngle = maxRotation;
    }

    IEnumerator DropBarrier()
    {
        while (currentRotationAngle > minRotation)
        {
            currentRotationAngle = Mathf.MoveTowardsAngle(currentRotationAngle, minRotation, Time.deltaTime * rotationSpeed);
            yield return 0;
        }
        currentRotationAngle = minRotation;
    }
}
