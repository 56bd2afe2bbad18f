/*
 * Third tutorial step. It shows the third hint, re-enables light input, and uses _tapCount to run
 * a scripted sequence of taps. An angry car restores normal time scale and shows the circle again
 * with input on, and the first car to finish switches to State4.
 */
using GameHelper;
using UnityEngine;

namespace TapTraffic.Tutorial {
    class State3 : ITutorialState {
        TutorialManager Manager;
        int _tapCount;

        public State3(TutorialManager manager) {
            Manager = manager;
        }

        public void Init() {
            Manager.TextRenderer.sprite = Manager.TextsToShow[2];
            Manager.FadeInText();
            Manager.FadeInCircle();
            Manager.Light.ProcessInput = true;
        }

        public void OnAccident() {
        }

        public void OnCarAngry() {
            // Undoes the 2x time scale set after the first tap, so the game runs at normal speed
            // again.
            Time.timeScale = 1f;
            Manager.FadeInCircle();
            Manager.Light.ProcessInput = true;
        }

        public void OnCarFinish() {
            Manager.SetState(new State4(Manager));
            // This runs after State4's Init, so the light ends deactivated whatever Init did.
            Manager.Light.Deactivate();
        }

        public void OnTrafficLightDoubleTap() {
        }

        public void OnTrafficLightTap() {
            // _tapCount counts taps in this state. The first tap spawns a car that turns quickly
            // angry after 5 seconds, then shows the next hint at double game speed. The second tap
            // shows the diamonds and crosses the first one. Further taps do nothing.
            if (_tapCount == 0) {
                ++_tapCount;
                Manager.Light.OnlyDoubleTapMode = false;
                Manager.CreateAndStoreCar();
                // The lambda reads Manager.CarSpawned when it fires. That is the car created just
                // above, unless another CreateAndStoreCar call runs within those 5 seconds.
                Helper.Instance.WaitAndDo(5f, () => Manager.CarSpawned.ToggleQuickAngry(true));
                Manager.FadeOutCircle();
                Manager.FadeOutText();
                Manager.Light.Deactivate();
                Helper.Instance.WaitAndDo(5f, () => {
                    Manager.TextRenderer.sprite = Manager.TextsToShow[3];
                    Manager.FadeInText();
                    Time.timeScale = 2f;
                });
            }
            else if (_tapCount == 1) {
                ++_tapCount;
                Manager.FadeOutText();
                Manager.FadeOutCircle();
                Manager.Light.ProcessInput = false;
                Helper.Instance.WaitAndDo(1f, () => {
                    Manager.AllDiamonds.gameObject.SetActive(true);
                    Manager.FadeInDiamonds();
                    Manager.TextRenderer.sprite = Manager.TextsToShow[6];
                    Manager.FadeInText();
                    // Crosses the first diamond 0.6 seconds after the diamonds start fading in.
                    Helper.Instance.WaitAndDo(0.6f, () => Manager.SetDiamondCross(0));
                });
                return;
            }
        }


        public void OnMouseDown() {
        }
    }
}
