using UnityEngine;

public class Rotation : MonoBehaviour
{
    /// <summary>
    /// The steering reads this: true lets the vehicle steer, false holds it (pause, time-up and
    /// task complete).
    /// </summary>
    public static bool stopsteer;
}
