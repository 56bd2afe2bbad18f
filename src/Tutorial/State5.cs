/*
 * Final tutorial step. A car is spawned on PathA while the light is off. After 4 s the light
 * returns, the last tutorial text fades in and the level goes back to normal, and the text fades
 * out 4 s after that. Every event handler here is empty, so this step never calls SetState.
 */
using UnityEngine;
using GameHelper;

namespace TapTraffic.Tutorial
{
    class State5 : ITutorialState
    {
        private TutorialManager Manager;
        private Cars[] listCars;

        public State5(TutorialManager manager)
        {
            Manager = manager;
        }

        public void Init()
        {
            Manager.Light.Deactivate();

            Helper.Instance.WaitAndDo(4f, () => 
            {
                Manager.Light.Activate();
                Manager.TextRenderer.sprite = Manager.TextsToShow[5];
                Manager.FadeInText();
                Manager.ReturnLevelToNormal();
                Helper.Instance.WaitAndDo(4f, () => Manager.FadeOutText());
            });
           
            Manager.PathA.CreateCar();
        }

        public void OnAccident() { }

        public void OnCarAngry() { }

        public void OnCarFinish() { }

        public void OnTrafficLightDoubleTap() { }

        public void OnTrafficLightTap() { }

    }
}
