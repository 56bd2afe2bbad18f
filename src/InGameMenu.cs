/*
 * Singleton for the overlay pages shown during play: the pause menu, the end screen, the blur, and
 * the Chaos and Game Complete pages. The blur is a shader float named _Size on the BlurTexture
 * material, tweened up to BlurValue or back to zero. The texture is switched on before the value
 * rises and switched off only after the tween down finishes. The interface toggles switch every
 * direct child of this object on or off.
 */
using UnityEngine;
using UnityEngine.UI;
using GameHelper;
using Tween = Pixelplacement.Tween;

namespace TapTraffic
{
    public class InGameMenu : Singleton<InGameMenu>, IGameUI
    {
        [SerializeField]
        private Transform PauseMenuParent;
        [SerializeField]
        private LevelEndScreen EndScreen;

        [Header("Blur Properties")]
        [SerializeField]
        private Image BlurTexture;
        [SerializeField]
        private float BlurValue = 3f;
        [SerializeField]
        private float ToBlurDuration = 0.5f;
        private Material _blurMat;
        /// <summary>
        /// Shader property the blur tweens drive; the material must expose a float with this name.
        /// </summary>
        private string _blurProperty = "_Size";

        [Header("Extra Pages")]
        [SerializeField]
        private FadeUIInGroup ChaosMode;
        [SerializeField]
        private FadeUIInGroup GameComplete;

        private bool isActive;


        private void Awake()
        {
            // The blur material is read in Awake, so ActivateBlur works from any other Start.
            _blurMat = BlurTexture.material;
        }

        /// <summary>
        /// Pausing hides the HUD canvas and blurs at once; unpausing restores the HUD and clears
        /// the blur at once.
        /// </summary>
        public void TogglePauseUI(bool val)
        {
            if(val)
            {
                Singleton<InGameUIManager>.Instance.DeactivateUI(); //Directly Deactive
                ActivateBlur(true);
            }else
            {
                Singleton<InGameUIManager>.Instance.ActivateUI();
                DeactivateBlur(true);
            }
            PauseMenuParent.gameObject.SetActive(val);
        }

        public void ShowEndScreen(EndGameInfo info)
        {
            EndScreen.ShowEndScreen(info);
        }

        public void ActivateBlur(bool immediately)
        {
            BlurTexture.gameObject.SetActive(true);
            // A duration of 0 snaps to the value; otherwise the tween runs over ToBlurDuration
            // with no delay.
            Tween.ShaderFloat(_blurMat, _blurProperty, BlurValue, immediately ? 0f : ToBlurDuration, 0f);
        }

        public void DeactivateBlur(bool immediately)
        {
            // The completion callback turns the texture off only after the value reaches 0, so the
            // fade-out stays visible.
            Tween.ShaderFloat(_blurMat, _blurProperty, 0f, immediately ? 0f : ToBlurDuration, 0f, null, Tween.LoopType.None, null, () =>
            {
                BlurTexture.gameObject.SetActive(false);
            });
        }

        #region UI Pages
        //Chaos Page
        public void ShowChaosPage()
        {
            ChaosMode.gameObject.SetActive(true);
            // Clearing the group first makes the fade-in start from fully transparent each time
            // the page opens.
            ChaosMode.SetGroupColor(0, Color.clear);
            ChaosMode.FadeIn(0);
        }

        public void HideChaosPage()
        {
            ChaosMode.FadeOut(0);
            // The page stays active for 1.01 seconds, so the fade-out started above can play
            // before the object is switched off.
            Helper.Instance.WaitAndDo(1.01f, () => ChaosMode.gameObject.SetActive(false));
        }


        //Game Complete Page

        public void ShowGameCompletePage()
        {
            Singleton<SoundManager>.Instance.OnGameCompletePage();
            GameComplete.gameObject.SetActive(true);
            GameComplete.SetGroupColor(0, new Color(1, 1, 1, 0));
            GameComplete.FadeIn(0);
            // Re-enables the GraphicRaycaster on this object after one second, so clicks reach the
            // page only after that delay.
            Helper.Instance.WaitAndDo(1f, () => GetComponent<GraphicRaycaster>().enabled = true);
        }

        public void HideGameCompletePage()
        {
            Singleton<GameManager>.Instance.LoadMainMenuAsynced();
        }

        #endregion

        #region Interface Codes
        public void ActivateUI()
        {
            Toggle(true);
        }

        public void DeactivateUI()
        {
            Toggle(false);
        }

        /// <summary>
        /// Acts on direct children only, so this object and its own components stay enabled.
        /// </summary>
        private void Toggle(bool val)
        {
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(val);
            }

            isActive = val;
        }
        #endregion
    }

}
