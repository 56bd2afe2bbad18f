/*
 * Pause menu button handlers that forward to the GameManager and SoundManager singletons. Handlers
 * that change scene first disable the raycaster so no further taps register during loading. The
 * sound button's interactable state stands for "sound on".
 */
using GameHelper;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace TapTraffic
{
    public class PauseMenuUI : MonoBehaviour
    {
        [SerializeField] private GraphicRaycaster ParentRaycaster;
        [SerializeField] Button                   SoundButton;

        void Start()
        {
            SoundButton.interactable = !SoundManager.Muted;
        }

        public void OnContinue()
        {
            Singleton<SoundManager>.Instance.PlayUIBackward();
            Singleton<GameManager>.Instance.PauseGame();
        }

        public void OnLevelSelect()
        {
            ParentRaycaster.enabled = false;
            Singleton<GameManager>.Instance.LoadLevelSelectAsynced(true);
            Singleton<SoundManager>.Instance.PlayUIBackward();
        }

        public void OnMainMenu()
        {
            ParentRaycaster.enabled = false;
            Singleton<GameManager>.Instance.LoadMainMenuAsynced();
            Singleton<SoundManager>.Instance.PlayUIBackward();
        }

        public void OnRestart()
        {
            ParentRaycaster.enabled = false;
            Singleton<GameManager>.Instance.RestartLevelAsynced();
            Singleton<SoundManager>.Instance.PlayUIBackward();
        }

        public void OnSound()
        {
            // Reads the button state inverted as the new sound setting, then stores it back, so
            // each press flips both.
            bool soundOn = !SoundButton.interactable;
            Singleton<GameManager>.Instance.ToggleSound(soundOn);
            SoundButton.interactable = soundOn;
        }
    }
}
