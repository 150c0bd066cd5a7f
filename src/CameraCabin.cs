using UnityEngine;

/// <summary>
/// The cabin camera inside the bus. It keeps its starting local rotation, and Reset puts it back.
/// </summary>
public class CameraCabin : MonoBehaviour
{
    Quaternion start_rotation;

    void Awake()
    {
        start_rotation = transform.localRotation;
    }

    public void Reset()
    {
        transform.localRotation = start_rotation;
    }
}
