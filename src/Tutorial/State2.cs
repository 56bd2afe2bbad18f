/*
 * Second tutorial step, with the light in double-tap-only mode. It spawns the stored car plus two
 * more on PathA at 1 and 2 seconds, makes every car in the scene unable to become angry at 2.1
 * seconds (just after the last spawn), and reveals the hint after 5 seconds. A double tap hides
 * the hint and stops input.
 */
using GameHelper;
using UnityEngine;

namespace TapTraffic.Tutorial {
    class State2 : ITutorialState {
        TutorialManager Manager;

        int carPassed = 0;
        public State2(TutorialManager manager) {
            Manager = manager;
        }

        public void Init() {
            Manager.TextRenderer.sprite = Manager.TextsToShow[1];
            Manager.Light.Deactivate();
            Manager.Light.OnlyDoubleTapMode = true;
            Manager.CreateAndStoreCar();
            Helper.Instance.WaitAndDo(1f, () => Manager.PathA.CreateCar());
            Helper.Instance.WaitAndDo(2f, () => Manager.PathA.CreateCar());
            Helper.Instance.WaitAndDo(2.1f, () => {
                var cars = GameObject.FindObjectsOfType<Cars>();
                foreach (var c in cars)
                    c.ToggleNoAngry(true);
            });
            Helper.Instance.WaitAndDo(5f, () => {
                Manager.FadeInText();
                Manager.FadeInCircle();
                Manager.Light.Activate();
            });
        }

        public void OnAccident() {
        }

        public void OnCarAngry() {
        }

        public void OnCarFinish() {
            ++carPassed;
            // Switches to State3 exactly when the third car finishes; any later finish does
            // nothing.
            if (carPassed == 3)
                Manager.SetState(new State3(Manager));
        }

        public void OnTrafficLightDoubleTap() {
            Manager.FadeOutCircle();
            Manager.FadeOutText();
            Manager.Light.ProcessInput = false;
        }

        public void OnTrafficLightTap() {
        }


        public void OnMouseDown() {
        }
    }
}
