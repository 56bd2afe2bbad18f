using UnityEngine;

namespace TapTraffic
{
    /// <summary>
    /// A vehicle outside the car pool. GameManager switches it with the level's other parts, and a
    /// car that touches an object tagged ExtraVehicle crashes.
    /// </summary>
    public class ExtraVehicle : MonoBehaviour
    {
    }
}
