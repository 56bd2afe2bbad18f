/*
 * Tutorial step that stages an accident. The light is switched off while a stored car spawns, and
 * a car on PathB follows 2.25 s later. At 3.8 s the light comes back on with its tap-down
 * triggered and input locked. When the stored car is damaged, the accident text and a diamond
 * cross appear. Once every captured car is inactive, the manager moves to State5.
 */
using System;
using UnityEngine;
using GameHelper;

namespace TapTraffic.Tutorial
{
    class State4 : ITutorialState
    {
        private TutorialManager Manager;
        private Cars[] listCars;

        public State4(TutorialManager manager)
        {
            Manager = manager;
        }

        public void Init()
        {
            Manager.Light.Deactivate();

            Helper.Instance.WaitAndDo(3.8f, () =>
            {
                Manager.Light.Activate();
                // Triggers the light's tap-down from code, then sets ProcessInput to false so the
                // player cannot change it during this step.
                Manager.Light.OnTapDown();
                Manager.Light.ProcessInput = false;
                Manager.FadeOutText();
            });

            Manager.CreateAndStoreCar();
            Helper.Instance.WaitAndDo(2.25f, () => Manager.PathB.CreateCar());

            Helper.Instance.WaitWhile(() => Manager.CarSpawned.CurrentCarStatus != CarStatus.Damaged, () => OnAccident());
            // Captures the Cars objects that exist at this moment; the finish check below watches
            // only these.
            listCars = UnityEngine.Object.FindObjectsOfType<Cars>();

            // WaitWhile runs the callback once the condition turns false, so the flag is true while
            // any captured car is still active; the state ends only when every one is inactive.
            Helper.Instance.WaitWhile(() => 
            {
                bool anyCarActive = false;
                for (int i = 0; i < listCars.Length; i++)
                {
                    anyCarActive = anyCarActive || listCars[i].gameObject.activeInHierarchy;
                }
                return anyCarActive;
            }, () => OnFinish());

        }

        public void OnAccident()
        {
            Manager.TextRenderer.sprite = Manager.TextsToShow[4];
            Manager.FadeInText();
            // Marks diamond 1 on the tutorial HUD to show the accident's cost.
            Manager.SetDiamondCross(1);
        }

        public void OnCarAngry() { }

        public void OnCarFinish() { }

        public void OnTrafficLightDoubleTap() { }

        public void OnTrafficLightTap() { }

        public void OnFinish()
        {
            Manager.FadeOutDiamonds();
            Manager.FadeOutText();
            Manager.SetState(new State5(Manager));
        }
    }
}
