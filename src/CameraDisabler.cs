/*
 * Destroys its own GameObject on Start unless it holds the main camera.
 */
using UnityEngine;

namespace TapTraffic
{
    public class CameraDisabler : MonoBehaviour
    {
        private void Start()
        {
            if (Camera.main.gameObject != gameObject)
                Destroy(gameObject);
        }
    }
}
