/*
 * First tutorial step. It shows the first hint sprite and spawns a car that cannot become angry,
 * and 5 seconds later it fades in the hint and circle and activates the light. The first light tap
 * hides them and stops input, and the car finishing switches to State2.
 */
using GameHelper;
using UnityEngine;

namespace TapTraffic.Tutorial {
    class State1 : ITutorialState {
        TutorialManager Manager;

        bool Passed;

        public State1(TutorialManager manager) {
            Manager = manager;
        }

        public void Init() {
            Manager.TextRenderer.sprite = Manager.TextsToShow[0];
            Manager.Light.Deactivate();
            Manager.CreateAndStoreCar();
            Manager.CarSpawned.ToggleNoAngry(true);
            Helper.Instance.WaitAndDo(5f, () => {
                Manager.FadeInText();
                Manager.FadeInCircle();
                Manager.Light.Activate();
            });
        }

        public void OnAccident() { }
        public void OnCarAngry() { }

        public void OnCarFinish() {
            Manager.SetState(new State2(Manager));
        }

        bool _tapDone;
        public void OnTrafficLightDoubleTap() { }
        public void OnTrafficLightTap() {
            // Tap events after the first are ignored once the hint has been hidden.
            if (_tapDone)
                return;
            Manager.Light.ProcessInput = false;
            Manager.FadeOutCircle();
            Manager.FadeOutText();
            _tapDone = true;
        }


        public void OnMouseDown() {
        }


    }
}
