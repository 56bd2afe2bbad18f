/*
 * Invokes the UnityEvent set in the Inspector whenever a collider tagged as a vehicle enters this
 * object's 2D trigger.
 */
using UnityEngine;
using Events = UnityEngine.Events;

namespace TapTraffic.Tutorial {
    public class TutorialCarTriggerEvent : MonoBehaviour {
        [SerializeField]
        Events.UnityEvent call;

        private void OnTriggerEnter2D(Collider2D collision) {
            if (collision.gameObject.CompareTag(Constant.Tags.Vehicle)) {
                if (call != null) {
                    call.Invoke();
                }
            }
        }
    }
}
