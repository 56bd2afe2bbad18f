/*
 * Runs the main menu scene. Awake loads saved data and registers the instance, and Start makes
 * sure a ScreenFader exists. Play goes to the tutorial while its star count is zero, and to the
 * level select screen otherwise. The sound button's interactable state mirrors "not muted". Show
 * covers the screen with a white sprite and then fades it away.
 */
using GameHelper;
using TapTraffic.SavedData;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TapTraffic.MainMenu
{
    public class MainMenu : MonoBehaviour
    {
        #region GLOBAL_INFO

        public static MainMenu Instance { get; private set; }

        static bool? ToShowUI = null;

        #endregion

        [SerializeField] private GraphicRaycaster ParentRaycaster;
        [SerializeField] private Transform ScreenFaderPrefab;

        [Header("Fade Settings")]
        [SerializeField] private         SpriteRenderer Cover;
        [SerializeField]                 float          FadeDuration = .5f;
        [SerializeField] Button                         SoundBtn;

        [Header("Sounds")]
        public AudioClip Forward;
        public AudioClip Backward, ScrollValueChangeSFX;

        private void Awake()
        {
            GameManager.LoadData();
            // Overwritten on every load, so Instance always points at the current scene's menu.
            Instance = this;
            Singleton<SoundManager>.Instance.OnMainMenuStart();
        }

        void Start()
        {
            if (Singleton<ScreenFader>.Instance == null)
                Instantiate(ScreenFaderPrefab);
            SoundBtn.interactable = !SoundManager.Muted;
        }

        public void OnPlayDown()
        {
            SoundManager.PlaySound(Forward);

            // While the tutorial entry has zero stars, Play loads the tutorial directly and skips
            // level select.
            if (GameProgress.StarsRecevied[0] == 0)
            {
                LoadTutorail();
                ParentRaycaster.enabled = false;
            }
            else LevelSelectScreen.ShowUI();
        }

        public void OnSoundDown()
        {
            bool wasMuted = SoundManager.Muted;
            // After the toggle, the button is interactable exactly when sound is on.
            SoundBtn.interactable = wasMuted;
            SoundManager.Muted    = !wasMuted;
        }

        public void QuitGame()
        {
            Application.Quit();
        }

        void LoadTutorail()
        {
            GameManager.LoadLevelAsynced(0);
        }

        /// <summary>
        /// Records a request and tells LevelSelectScreen to stay hidden on its next Start.
        /// </summary>
        public static void ShowUI()
        {
            ToShowUI = true;
            LevelSelectScreen.HideUI();
        }

        public void Show()
        {
            Cover.gameObject.SetActive(true);
            Cover.color = Color.white;
            // The cover stays opaque for 0.5 seconds, fades to clear over FadeDuration, and is
            // disabled 0.01 seconds after the fade ends.
            Helper.Instance.WaitAndDo(.5f, () =>
                                              {
                                                  Helper.ChangeSpriteColor(Cover, Color.clear, FadeDuration);
                                                  Helper.Instance.WaitAndDo(FadeDuration + .01f, () => Cover.gameObject.SetActive(false));
                                              });
        }
    }

}
