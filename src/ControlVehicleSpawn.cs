using UnityEngine;

namespace TapTraffic
{
    /// <summary>
    /// A spawner that GameManager switches with the level's other parts.
    /// </summary>
    public class ControlVehicleSpawn : MonoBehaviour
    {
    }
}
