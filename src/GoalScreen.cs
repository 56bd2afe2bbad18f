/*
 * Shows the goal panel when a level loads. It turns off play input, hides the in-game HUD behind
 * an instant blur, and fills in the level's location and goal from GameManager. StartGame undoes
 * that setup, starts play and hides the panel. StartRushMode starts a Rush Hour run when the
 * button is unlocked, and otherwise opens the Chaos page.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using GameHelper;

namespace TapTraffic
{
    public class GoalScreen : MonoBehaviour, IGameUI
    {
        [SerializeField]
        private TextMeshProUGUI CountryName;
        [SerializeField]
        private TextMeshProUGUI Goal;
        [SerializeField]
        private RectTransform Line;
        [SerializeField]
        private Button RushHourButton;
        [SerializeField]
        private float LineToCharRatio = 35f;

        /// <summary>
        /// Static, so it outlives this component when the scene reloads. A value of -1 means no
        /// goal screen has been shown yet.
        /// </summary>
        private static int _lastLevel = -1;

        private void Awake()
        {
            Singleton<GameManager>.Instance.ToggleInteractables(false);
        }

        private void Start()
        {
            Singleton<InGameUIManager>.Instance.DeactivateUI();
            Singleton<InGameMenu>.Instance.ActivateBlur(true);

            Singleton<GameManager>.Instance.GameOnGoalScreen();

            // True the first time and whenever the level index differs from the last one shown;
            // restarting the same level gives false.
            bool isNewLevel = (_lastLevel == -1 || SceneLoader.CurrentLevelIndex != _lastLevel);

            Singleton<SoundManager>.Instance.OnGoalScreen(isNewLevel);

            _lastLevel = SceneLoader.CurrentLevelIndex;

            // Apply Data
            Goal.text = Singleton<GameManager>.Instance.CurrentLevelData.Goal;
            CountryName.text = Singleton<GameManager>.Instance.CurrentLevelData.Location;
            // Scales the underline by the goal's length. For example, a 12-character goal with the
            // default ratio of 35 gives an x-scale of 420.
            Line.localScale = new Vector3(LineToCharRatio * Goal.text.Length, 1, 1);
            // Rush Hour unlocks only once this level has three or more stars.
            RushHourButton.interactable = Singleton<GameManager>.Instance.GetStarForCurrentLevel() >= 3;
        }

        public void StartGame()
        {
            Singleton<SoundManager>.Instance.PlayUIForward();
            Singleton<GameManager>.Instance.ToggleInteractables(true);
            Singleton<GameManager>.Instance.GameStarted();
            Singleton<InGameMenu>.Instance.DeactivateBlur(false);
            Singleton<InGameUIManager>.Instance.ActivateUI();
            // The blur gets false here, so it fades out over ToBlurDuration instead of snapping
            // off.
            this.gameObject.SetActive(false);
        }

        public void StartRushMode()
        {
            if (RushHourButton.interactable)
            {
                Singleton<GameManager>.Instance.ActivateChaosMode();
                StartGame();
            }
            else
            {
                Singleton<InGameMenu>.Instance.ShowChaosPage();
            }
            Singleton<SoundManager>.Instance.PlayUIForward();
        }

        public void ActivateUI()
        {
        }

        public void DeactivateUI()
        {
        }
    }
}
