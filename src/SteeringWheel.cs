using UnityEngine;

/// <summary>
/// The on-screen steering wheel. While the pointer holds the wheel graphic, dragging it round turns
/// it, up to max_angle either way; let go, it returns to the centre.
/// </summary>
public class SteeringWheel : MonoBehaviour
{
    public RectTransform wheel;
    public float max_angle = 200f;
    public float release_speed = 400f;

    float wheel_angle;
    float last_pointer_angle;
    bool held;

    void Update()
    {
        if (Input.GetMouseButton(0) && wheel.gameObject.activeInHierarchy)
        {
            Vector3 offset = Input.mousePosition - wheel.position;
            // Clockwise from the top of the wheel.
            float pointer_angle = Mathf.Atan2(offset.x, offset.y) * Mathf.Rad2Deg;
            if (held)
            {
                wheel_angle = Mathf.Clamp(wheel_angle + Mathf.DeltaAngle(last_pointer_angle, pointer_angle), -max_angle, max_angle);
            }
            else
            {
                // A press counts only when it lands on the wheel graphic.
                held = offset.magnitude <= wheel.sizeDelta.x / 2;
            }
            last_pointer_angle = pointer_angle;
        }
        else
        {
            held = false;
            wheel_angle = Mathf.MoveTowards(wheel_angle, 0, release_speed * Time.deltaTime);
        }
        wheel.localEulerAngles = new Vector3(0, 0, -wheel_angle);
    }

    /// <summary>
    /// The wheel's angle over its maximum, from -1 (full left) to 1 (full right).
    /// </summary>
    public float GetClampedValue()
    {
        return wheel_angle / max_angle;
    }
}
