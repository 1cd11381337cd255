using UnityEngine;

/// <summary>
/// The excavator's bucket. While it digs, isdigg is set and hitPoint is where it hits the terrain.
/// </summary>
public class ExcavatorDiging : MonoBehaviour
{
    public static bool isdigg;
    public static Vector3 hitPoint;
}
