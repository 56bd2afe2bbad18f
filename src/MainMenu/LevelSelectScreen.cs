/*
 * Builds a scrolling list with one LevelButton per level scene in the build, cloned from
 * FirstButton in Awake, and hands the buttons to the vertical scroller in Start. Start must come
 * after Awake because it reads the filled allButton array. The list opens on the level requested
 * through SelectLevel, or otherwise on the highest non-locked level. While visible, Update
 * brightens the selected button, dulls the rest, plays a sound when the selection changes and
 * shows Play only for non-locked levels. Static ToShowUI and SelectLevelIndex hold requests made
 * before an instance exists.
 */
using GameHelper;
using TapTraffic.SavedData;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.SceneManagement;
using System.IO;
using SceneManager = UnityEngine.SceneManagement.SceneManager;

namespace TapTraffic.MainMenu
{
    public partial class LevelSelectScreen : MonoBehaviour
    {
        #region GLOBAL_INFO
        /// <summary>
        /// Null means no request, so Start keeps the inspector's VisibleOnStart. True or false
        /// overrides it: ShowUI sets true, and HideUI and Hide set false.
        /// </summary>
        static bool? ToShowUI = null;

        /// <summary>
        /// Turns a build index into a list index. For example, if ExtraLevel were 2, build index 5
        /// would select list entry 3. Start uses the value once and then resets it to -1.
        /// </summary>
        public static void SelectLevel(int buildIndex) { SelectLevelIndex = buildIndex - SceneLoader.ExtraLevel; }

        public static LevelSelectScreen Instance { get; private set; }
        #endregion

        [SerializeField] private GraphicRaycaster ParentRaycaster;
        [SerializeField] bool VisibleOnStart;

        #region BUTTON_REFERNCE
        public Button PlayButton;
        public Button HomeButton;
        #endregion

        [Header("Level List Settings")]
        public LevelButton FirstButton;
        public RectTransform LevelListBox;
        public UIVerticalScroller ScrollObject;
        public Sprite[] StarsSprites;

        [SerializeField, Header("Fade Setting")] Image Background;
        [SerializeField]         private float   BGFadeDuration = 1;
        [SerializeField]         Image Line;
        [SerializeField] private float           TextFadeInWait = 1.5f;
        [SerializeField] private float           TextFadeInTime = 1;

        private LevelButton[] allButton;
        [SerializeField] MainMenu MainScreen;

        /// <summary>
        /// Prefix of a path passed to Resources.Load. GetMapName appends "Level" and a scene number
        /// to it.
        /// </summary>
        static string LeveDataFolderPath = "Data/LevelData/";
        /// <summary>
        /// -1 means no pending selection.
        /// </summary>
        static int    SelectLevelIndex   = -1;
        private int LastUnlockedLevel;

        bool Visible;

        #region UNITY_METHODS

        private void Awake()
        {

            // The first instance becomes Instance, and any later instance has its GameObject
            // destroyed.
            if (Instance == null)
            {
                Instance = this;
            } else
            {
                Destroy(gameObject);
            }

            // Build scenes below SceneLoader.ExtraLevel are not levels. The list has one entry per
            // remaining scene, and list index 0 is the tutorial.
            int totalLevelCount = SceneManager.sceneCountInBuildSettings - SceneLoader.ExtraLevel;
            allButton = new LevelButton[totalLevelCount];

            // Every levelbutton is a clone of FirstButton,
            // copy all its properties and set when we need it.
            ConfigureLevelButton(FirstButton, 0);
            for (int i = 1; i < totalLevelCount; i++)
            {
                // Clones are parented under LevelListBox. ConfigureLevelButton stores each one at
                // its index in allButton.
                LevelButton button = Instantiate(FirstButton, LevelListBox);
                ConfigureLevelButton(button, i);

            }
        }

        private void Start()
        {

            int highestUnlocked = 0;

            // Elements are given in list order, so the scroller's SelectedIndex matches the
            // allButton index.
            ScrollObject._arrayOfElements = new GameObject[allButton.Length];
            for (int i = 0; i < allButton.Length; i++)
            {
                ScrollObject._arrayOfElements[i] = allButton[i].gameObject;
                // This ends as the highest non-locked index. It stays 0 if every level is locked.
                if (allButton[i].CurrentLevelState != LevelState.Locked)
                    highestUnlocked = i;
            }

            if (SelectLevelIndex == -1)
                LastUnlockedLevel = highestUnlocked;
            else
            {
                LastUnlockedLevel = SelectLevelIndex;
                SelectLevelIndex  = -1;
            }

            ScrollObject.enabled             = false;
            // Set while the scroller is disabled; Show enables it.
            ScrollObject.StartingIndex       = LastUnlockedLevel;

            LevelButton.Dull                  = DullLevelButton;
            LevelButton.Bright                = BrightLevelButton;

            VisibleOnStart = ToShowUI ?? VisibleOnStart;
            Visible = false;
            if (!VisibleOnStart)
            {
                Hide();
                return;
            }

            // Show then sets the background opaque with duration 0, and SetAllToTransparent leaves
            // it alone, so only the other elements fade in.
            _preloadBackground = true;
            SetAllToTransparent();
            Helper.Instance.WaitAndDo(0.01f,() =>
                                                  {
                                                      Show();
                                                  });

        }

        private void Update()
        {
            // Nothing runs until Show's text fade-in has finished and set Visible.
            if(!Visible) return;
            int currentSelected = ScrollObject.SelectedIndex;

            for (int i = 0; i < allButton.Length; i++)
            {
                LevelButton button = allButton[i];
                if (i == currentSelected)
                    button.MakeBright();
                else
                    button.MakeDull();
            }

            // _lastSelected starts at 0, so a first selection other than 0 also plays the scroll
            // sound once.
            if (_lastSelected != currentSelected)
            {
                ScrollValueChanged();
                _lastSelected = currentSelected;
            }

            PlayButton.gameObject.SetActive(allButton[currentSelected].CurrentLevelState != LevelState.Locked);
        }

        #endregion

        #region GLOBAL_METHODS

        public static void ShowUI()
        {
            // The request is recorded even with no instance, so that instance's next Start shows
            // the screen.
            ToShowUI = true;
            if (Instance == null) return;
            Instance.gameObject.SetActive(true);
            Instance.Show();
        }

        /// <summary>
        /// Only records the request; an instance that already exists is not hidden.
        /// </summary>
        public static void HideUI()                 { ToShowUI = false; }

        private int _lastSelected;

        #region SHOW / HIDE / Animaton

        bool                  _preloadBackground;

        /// <summary>
        /// The background fades in over BGFadeDuration, or instantly when preloaded. After
        /// TextFadeInWait, the other elements fade in over TextFadeInTime. Visible, and so Update,
        /// turns on only after both waits: 1.5 + 1 = 2.5 seconds with the defaults.
        /// </summary>
        public void Show()
        {
            Helper.ChangeUIColor(Background, Color.white, _preloadBackground ? 0 : BGFadeDuration);
            ScrollObject.enabled = true;
            ScrollObject.GetComponent<ScrollRect>().enabled = true;

            Helper.Instance.WaitAndDo(TextFadeInWait,() =>
                                                  {
                                                      Helper.ChangeUIColor(Line, Color.white, TextFadeInTime);
                                                      Helper.ChangeUIColor(PlayButton.image, Color.white, TextFadeInTime);
                                                      Helper.ChangeUIColor(HomeButton.image, Color.white, TextFadeInTime);
                                                      foreach (LevelButton lb in allButton)
                                                          lb.FadeIn(TextFadeInTime);
                                                      Helper.Instance.WaitAndDo(TextFadeInTime,() => Visible = true);

                                                  });


            // Cleared so that later Show calls fade the background again.
            _preloadBackground = false;
        }


        /// <summary>
        /// Disables scroll input and fades everything to clear over duration, with the line taking
        /// at most 0.1 seconds. The GameObject is deactivated 0.01 seconds after the fades end.
        /// </summary>
        public void Hide(float duration = 0)
        {
            ScrollObject.enabled = false;
            ScrollObject.GetComponent<ScrollRect>     ().enabled = false;

            Helper.Instance.WaitAndDo(duration + .01f, () => gameObject.SetActive(false));

            Color clear = new Color(1, 1, 1, 0);
            Helper.ChangeUIColor(Background, clear, duration);
            Helper.ChangeUIColor(Line, clear, Mathf.Min(.1f, duration));
            Helper.ChangeUIColor(PlayButton.image, clear, duration);
            Helper.ChangeUIColor(HomeButton.image, clear, duration);
            foreach (LevelButton lb in allButton)
                lb.FadeOut(duration);

            // Only overrides an existing request; a null request stays null.
            if(ToShowUI != null) ToShowUI = false;

            Visible = false;
        }

        private void SetAllToTransparent()
        {
            System.Action<MaskableGraphic> ToTransparent = (g)=>g.color = Helper.ChangeColorAlpha(g.color,0);

            if (!_preloadBackground)
                ToTransparent(Background);
            ToTransparent(Line);
            ToTransparent(PlayButton.image);
            ToTransparent(HomeButton.image);

            foreach (LevelButton lb in allButton)
                lb.SetAllElementColor(new Color(1, 1, 1, 0));
        }

        #endregion

        #region BUTTON_EVENT
        public void PlayButtonDown()
        {
            SoundManager.PlaySound(MainMenu.Instance.Forward);
            int Index = ScrollObject.SelectedIndex;
            // Rechecks the lock in GameProgress. If the level is locked, Play is hidden instead of
            // loading.
            if (GameProgress.LevelUnlocked(Index))
            {
                GameManager.LoadLevelAsynced(Index);
                // Blocks further taps while the level loads.
                ParentRaycaster.enabled = false;
            }
            else
                PlayButton.gameObject.SetActive(false);
        }

        public void OnHomeDown()
        {
            SoundManager.PlaySound(MainMenu.Instance.Backward);
            Hide(.5f);
            MainScreen.Show();
        }

        void ScrollValueChanged()
        {
            SoundManager.PlaySound(MainMenu.Instance.ScrollValueChangeSFX);
        }

        #endregion

        void ConfigureLevelButton(LevelButton lb, int index)
        {
            lb.gameObject.name = "Level " + index;
            lb.CityName        = GetMapName(index);
            lb.ChangeLevelState(GameProgress.StarsRecevied[index], StarsSprites);
            allButton[index]   = lb;
        }

        /// <summary>
        /// Index 0 is always "Tutorial". Any other index is converted back to a build index, the
        /// numeric file name of that scene is read, and the Location of the LevelData asset
        /// "Data/LevelData/Level{n}" is returned.
        /// </summary>
        string GetMapName(int index)
        {
            if (index == 0)
                return "Tutorial";
            index += SceneLoader.ExtraLevel;
            LevelData data = Resources.Load<LevelData>($"{LeveDataFolderPath}Level{GetSceneNumber(index)}");
            return data.Location;
        }

        int GetSceneNumber(int buildIndex)
        {
            string Scenepath = SceneUtility.GetScenePathByBuildIndex(buildIndex);
            // For example, a path ending in "12.unity" gives "12". int.Parse throws if the name is
            // not a number.
            Scenepath        = System.IO.Path.GetFileName(Scenepath).Split('.')[0];
            return int.Parse(Scenepath);
        }
        #endregion
    }

}
