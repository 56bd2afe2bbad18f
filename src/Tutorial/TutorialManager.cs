/*
 * Sets up and drives the tutorial scene. Start marks the level as a tutorial, fades the music out
 * through SoundManager, hides the light, text and circle, puts both paths under control and hides
 * the progress bar, then enters State1 after half a second. The states call back into it for
 * fades, car spawning and the diamonds, and SetState makes each new state current.
 * ReturnLevelToNormal reverses the setup and disables the event generator.
 */
using BGOverlaps;
using GameHelper;
using UnityEngine;

namespace TapTraffic.Tutorial {

    public class TutorialManager : MonoBehaviour {
        [SerializeField, Header("Level Parts")]
        LevelEndScreen EndScreenInstance;
        [SerializeField]
        internal TrafficLight Light;
        [SerializeField]
        internal Path PathA, PathB;
        [SerializeField]
        internal SpriteRenderer TutorialCircle;
        [SerializeField]
        internal Transform AllDiamonds;
        [SerializeField]
        Transform ProgressBar;
        [SerializeField, Header("Text")]
        internal SpriteRenderer TextRenderer;
        [SerializeField]
        internal Sprite[] TextsToShow;

        /// <summary>
        /// Duration in seconds shared by the text, circle and diamond fades.
        /// </summary>
        internal float TextFadeDuration = 0.5f;


        /// <summary>
        /// Read by TutorialEventGenerator on each event. It stays null until the first SetState,
        /// half a second after Start.
        /// </summary>
        internal ITutorialState CurrentState {
            get;
            set;
        }

        /// <summary>
        /// Set by CreateAndStoreCar and replaced on each call, so the states and the event
        /// generator always see the latest car.
        /// </summary>
        internal Cars CarSpawned {
            get;
            set;
        }

        private void Start() {
            GameManager.Instance.LevelIsTutorail();
            SoundManager.Instance.OnTutorial();
            Light.Deactivate();
            TextRenderer.color = Helper.ChangeColorAlpha(TextRenderer.color, 0f);
            TutorialCircle.color = Helper.ChangeColorAlpha(TutorialCircle.color, 0f);
            PathA.IsControlled = true;
            PathB.IsControlled = true;
            ProgressBar.gameObject.SetActive(false);
            Helper.Instance.WaitAndDo(.5f, () => SetState(new State1(this)));
        }

        private void Update() {
            if (TutorialCircle.gameObject.activeInHierarchy) {
                // Spins at 40 degrees per second about the z axis, about 0.67 degrees a frame at
                // 60 fps. It spins even while faded to clear, because fading only changes the
                // colour.
                TutorialCircle.transform.Rotate(Vector3.forward, 40f * Time.deltaTime);
            }
        }

        public void SetState(ITutorialState state) {
            // The state is assigned before Init, so any event routed through CurrentState from
            // then on reaches the new state.
            this.CurrentState = state;
            CurrentState.Init();
        }

        public void CreateAndStoreCar() {
            CarSpawned = PathA.CreateCar();
        }

        internal void FadeInText() {
            Helper.ChangeSpriteColor(TextRenderer, Color.white, TextFadeDuration);
        }
        internal void FadeOutText() {
            Helper.ChangeSpriteColor(TextRenderer, Color.clear, TextFadeDuration);
        }
        internal void FadeInCircle() {
            Helper.ChangeSpriteColor(TutorialCircle, Color.white, TextFadeDuration);
        }
        internal void FadeOutCircle() {
            Helper.ChangeSpriteColor(TutorialCircle, Color.clear, TextFadeDuration);
        }

        internal void FadeInDiamonds() {
            ChangeDiamondsColor(Color.white, Color.clear);
        }

        internal void FadeOutDiamonds() {
            ChangeDiamondsColor(Color.clear, Color.white);
        }

        private void ChangeDiamondsColor(Color c, Color init) {
            // Each direct child of AllDiamonds must carry an Image. Its colour is set to init
            // first so the fade starts from a known value.
            foreach (Transform t in AllDiamonds) {
                var image = t.GetComponent<UnityEngine.UI.Image>();
                image.color = init;
                Helper.ChangeUIColor(image, c, TextFadeDuration);
            }
        }

        internal void SetDiamondCross(int index) {
            // index must be a valid child index of AllDiamonds.
            AllDiamonds.GetChild(index).GetComponent<Animator>().SetTrigger(Constant.Animations.UI.UI_Cross);
        }

        internal void ReturnLevelToNormal() {
            PathA.IsControlled = false;
            PathB.IsControlled = false;
            GetComponent<TutorialEventGenerator>().enabled = false;
            GameManager.Instance.ResetProgress();
            ProgressBar.gameObject.SetActive(true);
            EndScreenInstance.MuteStarsSound();
        }
    }
}
