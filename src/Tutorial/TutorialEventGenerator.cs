/*
 * Turns polled tutorial conditions into events for the current tutorial state. Each EventHelper
 * keeps the last boolean it saw and calls its action whenever a new value differs, so an event
 * fires on every change in either direction. Update feeds in the light's green and full-green
 * state, whether the accident count is zero, and whether the stored car is angry. CarFinishedEvent
 * forwards a finish directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TapTraffic.Tutorial {

    class TutorialEventGenerator : MonoBehaviour {

        [SerializeField]
        TutorialManager Manager;

        Cars _currentCar;
        private ITutorialState CurrentState {
            get {
                return Manager.CurrentState;
            }
        }

        private EventHelper _helpTL;
        private EventHelper _helpTLH;
        private EventHelper _carAngry;
        private EventHelper _accidentEvent;

        private void Start() {
            // Initial values come from the light's current state, so nothing fires on the first
            // Update unless the state has changed. The accident helper starts true to match a
            // count of zero.
            _helpTL = new EventHelper(TestAndChange, CurrentStateTL, Manager.Light.isGreen);
            _helpTLH = new EventHelper(TestAndChange, CurrentStateTLH, Manager.Light.IsFullGreen());
            _carAngry = new EventHelper(TestAndChange, CurrentStateAngry, false);
            _accidentEvent = new EventHelper(TestAndChange, CurrentStateAccident, true);
        }

        private void Update() {
            _helpTL.Update(Manager.Light.isGreen);
            _helpTLH.Update(Manager.Light.IsFullGreen());

            _accidentEvent.Update(GameManager.Instance.GetAccidentCount == 0);
            if (Manager.CarSpawned != null) {
                _carAngry.Update(Manager.CarSpawned.CurrentCarStatus == CarStatus.Angry);
            }
        }

        public void CarFinishedEvent() {
            CurrentState.OnCarFinish();
        }

        /// <summary>
        /// For example, with a true and b false it returns true and leaves a false, so a following
        /// call with false returns false.
        /// </summary>
        private bool TestAndChange(ref bool a, bool b) {
            var result = a != b;
            a = b;
            return result;
        }

        private void CurrentStateTL() {
            CurrentState.OnTrafficLightTap();
            print("Generated TL Event.");
        }

        private void CurrentStateTLH() {
            CurrentState.OnTrafficLightDoubleTap();
            print("Generated TLH Event.");
        }

        private void CurrentStateAngry() {
            CurrentState.OnCarAngry();
            print("Generated ANGRY Event.");
        }

        private void CurrentStateAccident() {
            CurrentState.OnAccident();
            print("Generated ACCDNT Event.");
        }

        /// <summary>
        /// A struct kept in fields and updated through those fields, so the change to _prev
        /// persists. Copying it into a local and updating the copy would lose the change.
        /// </summary>
        private struct EventHelper {
            public delegate bool Test(ref bool a, bool b);
            public delegate void Act();

            Test t;
            Act a;
            bool _prev;

            public EventHelper(Test t, Act a, bool initValue) {
                this.t = t;
                this.a = a;
                _prev = initValue;
            }

            public void Update(bool b) {
                if (t != null && t(ref _prev, b)) {
                    if (a != null) {
                        a();
                    }
                }
            }
        }
    }
}
