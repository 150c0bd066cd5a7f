using UnityEngine;

/// <summary>
/// The heading (0, 90, 180 or 270) an object belongs to.
/// </summary>
public class DirectionChecker : MonoBehaviour
{
    public int allowedDirection;
}
