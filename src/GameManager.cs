/*
 * Runs one level. It spawns cars onto paths and counts delivered cars toward the level's target,
 * as well as collisions and angry cars. It turns taps into traffic-light and car actions, then
 * ends the level with a saved star rating. A full score, a VIP crash and AllDiamondCrossed all end
 * in LevelCompleted, which clears LevelActive so OnCarFinish, OnCarHit and OnCarAngry stop
 * counting. Input needs ProcessInput and LevelActive set and GamePaused clear, so after
 * GameOnGoalScreen, GameStarted must run before taps work again. Scene changes go through
 * SceneLoader and LoadAsynced, which holds scene activation until the fade-in is done.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameHelper;
using GameHelper.Sound;
using GameHelper.Pooling;
using Lean;
using TapTraffic.MainMenu;
using TapTraffic.SavedData;
using UnityEngine.SceneManagement;

namespace TapTraffic
{
    using static Constant;
    using static Constant.Tags;
    using static CarStatus;


    public class GameManager : Singleton<GameManager>
    {
        [SerializeField]
        Transform ScreenFaderPrefab;

        public LayerMask VehicleMask, TrafficLightMask;

        [Expandable, Header("Level Settings")]
        [SerializeField]
        LevelData levelData;
        CarsSpawnData CarsData;

        #region Private Data

        int MaxPoints;

        int _score, _angry, _collision;

        bool _vipCrashed;

        bool ProcessInput;
        #endregion
        #region Tap Detectable Object
        TrafficLight _tl;
        List<MonoBehaviour> allInteractables;
        #endregion

        #region Game Parameter
        [Header("Game Settings"), SerializeField, Range(0, 1f)]
        float TapRadius = 0.5f;
        #endregion


        #region Unity Methods
        private void Awake()
        {
            Init();

            if (levelData == null)
            {
                Debug.LogError("LevelData not assigned. Cannot Run The Game!");
                Debug.DebugBreak();
            }

            // MaxPoints must be set before Start assigns Score, because the Score setter clamps to
            // it and divides by it.
            MaxPoints = levelData.CarNeeded;
            CarsData = levelData.SpawnData;

            LevelActive = true;
            ProcessInput = true;
            ChaosMode = false;
            // Failures count by default until LevelIsTutorail clears CanFail.
            CanFail = true;

            // A fader is created only when none exists, since the load methods call ScreenFader.
            if (ScreenFader.Instance == null)
                Instantiate(ScreenFaderPrefab);

            LoadDataIfNeccesary();

        }

        private void Start()
        {
            // Going through the property pushes zero progress to the UI. If MaxPoints were 0, then
            // 0 >= 0 would call LevelCompleted straight away.
            Score = 0;
        }

        void Update()
        {

            ManageInput();

        }

        #endregion

        #region Game Event
        public void ResetProgress()
        {
            // Clears score and failure counters, but leaves _vipCrashed and ChaosMode as they are.
            Score = 0;
            _collision = 0;
            _angry = 0;
        }
        /// <summary>
        /// Handle Car Creation;
        /// </summary>
        public Cars CreateCar(Path p, Vector3 position)
        {
            // In chaos mode, scoring paths get only VIP main cars, while non-scoring paths still
            // use the random pick below.
            if (ChaosMode && p.CountPoint)
                return CreateCarForExpertMode(p, position);

            // With N other cars, the int Range has an exclusive upper bound and yields 1 to
            // 100*(N+1). The first 100 values choose the main car, and each further block of 100
            // belongs to one other car.
            var num = UnityEngine.Random.Range(1, 1 + 100 + (100 * CarsData.otherCars.Length));
            int index = 0;

            if (num <= 100)
                index = 0;
            else
            {
                // With two other cars, num 150 gives batch ceil(1.5)-2 = 0 and val 0.5, so
                // otherCars[0] spawns only if its Probabilty is at least 0.5. Num 250 tests
                // otherCars[1], and a failed test falls back to the main car.
                var batch = Mathf.Ceil(num / 100f) - 2;
                var val = (num % 100) / 100f;
                if (val <= CarsData.otherCars[(int)batch].Probabilty)
                    index = (int)batch + 1;
                else
                    index = 0;
            }

            Cars c = CreateCarGameObject(index, p, position);

            // Only cars on scoring paths go to RandomiseCarType.TestCar, which must be a component
            // on this same GameObject.
            if (p.CountPoint)
                GetComponent<RandomiseCarType>().TestCar(c);

            return c;
        }

        /// <summary>
        /// This functions spawns only the main car, as VIP, for the expert Mode
        /// </summary>
        Cars CreateCarForExpertMode(Path p, Vector3 position)
        {
            // Index 0 also sets CanBeVIP, so SetVIP runs on a main car that already has its path.
            Cars c = CreateCarGameObject(0, p, position);
           
            c.SetVIP();

            return c;
        }
        /// <summary>
        /// Create Car Gameobject and sets basic parameter in it
        /// </summary>
        /// <param name="index"> Index==0 meaning create Main Car</param>
        /// <param name="p"> Path on which car will follow</param>
        /// <param name="position"> Spawn Position</param>
        Cars CreateCarGameObject(int index, Path p, Vector3 position)
        {
            // CorrectDirection supplies the travel direction. Atan2 turns it into a z rotation in
            // degrees, so (0,1) gives 90 and (-1,0) gives 180.
            p.CorrectDirection(out Vector2 v);

            var rot = Quaternion.Euler(0, 0, Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg);

            // Index 0 spawns Main, and index k spawns otherCars[k-1].Prefab.
            Cars c = LeanPool.Spawn((index == 0 ? CarsData.Main : CarsData.otherCars[index - 1].Prefab), position, rot);

            c.CurrentPath = p;
            // Re-enabled here because DestroyCar disables the component before pooling it.
            c.enabled = true;
            // Only the main prefab may become VIP.
            c.CanBeVIP = index == 0;
            c.SetCountPoint(p.CountPoint);

            return c;
        }

        public void DestroyCar(Cars c)
        {
            // Disabling first makes ManageInput skip this car even if a collider hit still returns
            // it.
            c.enabled = false;

            LeanPool.Despawn(c, 0);
        }

        public void OnCarHit()
        {
            // Ignored in tutorial levels, where CanFail is false, and after the level has ended.
            if (!CanFail || !LevelActive)
                return;

            _collision++;

            Singleton<InGameUIManager>.Instance.IncreaseCross();
        }

        public void OnCarAngry()
        {
            if (!CanFail || !LevelActive)
                return;
            // Angry cars are counted apart from collisions so that LevelCompleted can take a star
            // for each kind.
            _angry++;

            Singleton<InGameUIManager>.Instance.IncreaseCross();
        }

        public void OnCarFinish(Cars car)
        {
            if (!LevelActive)
                return;

            // A point is added only when the car's status is Normal or VIP by InArray and its path
            // counts points.
            if (car.CurrentCarStatus.InArray(CarStatus.Normal, CarStatus.VIP) && car.CurrentPath.CountPoint)
                Score++;
        }

        public void GameOnGoalScreen()
        {
            // Stops scoring and input while the goal screen is shown; GameStarted turns both back
            // on.
            LevelActive = false;

            ProcessInput = false;
        }

        public void GameStarted()
        {
            Singleton<SoundManager>.Instance.OnLevelStart();
            LevelActive = true;
            // Input returns half a second after the level becomes active, so taps in that window
            // are ignored.
            Helper.Instance.WaitAndDo(0.5f, () => ProcessInput = true);
        }

        public void ActivateChaosMode()
        {
            ChaosMode = true;
            Singleton<SoundManager>.Instance.OnChaosMode();
        }


        void LevelCompleted()
        {
            // The guard makes completion run once, even when a full score and a VIP crash both
            // reach it.
            if (!LevelActive)
                return;

            LevelActive = false;

            Time.timeScale = 1f;

            // A VIP crash or a missed target gives 0 stars. Otherwise it is 1, plus 1 with no
            // angry cars and 1 with no collisions; a full score with one crash and no angry cars
            // gives 2.
            int starCount = _vipCrashed ? 0 : (Score == MaxPoints ? ((_angry == 0 ? 1 : 0) + (_collision == 0 ? 1 : 0) + 1) : 0);

            // Computed before the chaos bonus, against the stored rating for this level.
            var isNewStar = (starCount == 3 && GetStarForCurrentLevel() < 3);

            // Chaos mode adds 3, so chaos runs save values from 3 to 6.
            starCount += ChaosMode ? 3 : 0;

            Singleton<InGameUIManager>.Instance.DeactivateUI();

            EndGameInfo endInfo = new EndGameInfo(Score, MaxPoints, _angry, _collision, _vipCrashed, isNewStar);

            Singleton<InGameMenu>.Instance.ShowEndScreen(endInfo);

            DeactivateAllTrafficLights();

            // After 1.5 seconds, all cars are turned off and the interactables hidden, while the
            // end screen is already showing.
            Helper.Instance.WaitAndDo(1.5f, () =>
            {
                var cars = FindObjectsOfType<Cars>();

                foreach (var c in cars)
                    c.TurnOff();

                ToggleInteractables(false);
            });

            // Stars are saved at once, not after the delay.
            SaveLevelStar(starCount);
        }

        public void VIPCrashed()
        {
            // The flag is set before LevelCompleted so the star count sees it; if the level
            // already ended, it changes nothing.
            _vipCrashed = true;

            LevelCompleted();
        }

        public void AllDiamondCrossed()
        {
            LevelCompleted();
        }
        #endregion

        #region In-Game Control

        public void PauseGame()
        {
            // Works as a toggle: a running game (timeScale above 0) pauses, and a stopped one
            // resumes at 1. GamePaused also blocks ManageInput.
            bool p = Time.timeScale > 0;
            Singleton<InGameMenu>.Instance.TogglePauseUI(p);
            Time.timeScale = p ? 0 : 1;
            GamePaused = p;

            if (p)
                Singleton<SoundManager>.Instance.OnGamePause();
            else
                Singleton<SoundManager>.Instance.OnGameUnPause();
        }
        #endregion


        #region Input Methods

        void ManageInput()
        {
            if (!ProcessInput || !LevelActive || GamePaused)
                return;

            // The press frame only looks for a traffic light. Later held frames look for cars, so
            // one frame never handles both.
            if (Input.GetMouseButtonDown(0))
            {
                _tl = RaycastTrafficLight();
                if (_tl != null)
                    _tl.OnTapDown();
            }
            else if (Input.GetMouseButton(0))
            {
                // The cast repeats on every held frame, so dragging calls TapDown on each damaged
                // or broken-down car under the finger, frame after frame.
                var cars = RaycastAllCars();

                if (cars.Length == 0)
                    return;

                for (int i = 0; i < cars.Length; i++)
                {
                    // Null slots are hits with no Cars component; disabled cars, as after
                    // DestroyCar, are skipped.
                    if (cars[i] && cars[i].enabled)
                    {
                        if (cars[i].CurrentCarStatus == Damaged || cars[i].CurrentCarStatus == Brokedown)
                        {
                            cars[i].TapDown();
                        }
                    }
                }
            }
        }



        TrafficLight RaycastTrafficLight()
        {
            // The screen point is moved to world space with z flattened to 0. A zero-direction
            // CircleCastAll works as an overlap test of radius TapRadius.
            var p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            p.z = 0;
            var hits = Physics2D.CircleCastAll(p, TapRadius, Vector2.zero, 1, TrafficLightMask);

            TrafficLight t;

            // Returns the first hit carrying a TrafficLight, in the order physics reports the
            // hits.
            for (int i = 0; i < hits.Length; i++)
            {
                t = hits[i].collider.GetComponent<TrafficLight>();
                if (t != null)
                    return t;
            }

            return null;
        }


        Cars[] RaycastAllCars()
        {
            var p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            p.z = 0;
            var hits = Physics2D.CircleCastAll(p, TapRadius, Vector2.zero, 1, VehicleMask);

            // Slots stay null for hits without a Cars component.
            var cars = new Cars[hits.Length];

            for (int i = 0; i < cars.Length; i++)
                cars[i] = hits[i].collider.GetComponent<Cars>();

            return cars;
        }


        #endregion

        #region Helper Method

        /// <summary>
        /// Methods that toggles all car,paths,control spawn object. Useful for pause and level completion
        /// </summary>
        public void ToggleInteractables(bool toggleVal)
        {
            // The list is gathered on the first call and reused. FindObjectsOfType misses inactive
            // objects, so the cached list is what lets a later call turn them back on. Objects
            // spawned after the first call are not included.
            if (allInteractables == null)
            {
                allInteractables = new List<MonoBehaviour>();

                allInteractables.AddRange(FindObjectsOfType<Path>());
                allInteractables.AddRange(FindObjectsOfType<PathGroup>());
                allInteractables.AddRange(FindObjectsOfType<Cars>());
                allInteractables.AddRange(FindObjectsOfType<ExtraVehicle>());
                allInteractables.AddRange(FindObjectsOfType<TrafficLight>());
                allInteractables.AddRange(FindObjectsOfType<ControlVehicleSpawn>());
            }

            for (int i = 0; i < allInteractables.Count; i++)
                allInteractables[i].gameObject.SetActive(toggleVal);
        }

        public void DeactivateAllTrafficLights()
        {
            foreach (var tl in FindObjectsOfType<TrafficLight>())
                tl.Deactivate();
        }

        #endregion

        #region In-Game UI

        public void ToggleSound(bool value)
        {
            // True means sound on.
            SoundManager.Muted = !value;
        }
        #endregion


        #region Scene Management
        public void LevelIsTutorail()
        {
            // Tutorial levels never count failures and unlock the first two level slots.
            CanFail = false;
            UnlockLevel1();
        }

        public AsyncOperation NextLevel()
        {
            return SceneLoader.NextLevelAsync();
        }

        public AsyncOperation RestartLevel()
        {
            return SceneLoader.RestartLevelAsync();

        }
        public AsyncOperation LoadLevelSelect()
        {
            LevelSelectScreen.ShowUI();

            return SceneLoader.LoadSceneAsync(SceneLoader.MainMenuIndex);
        }
        public AsyncOperation LoadMainMenu()
        {
            MainMenu.MainMenu.ShowUI();
            return SceneLoader.LoadSceneAsync(SceneLoader.MainMenuIndex);
        }

        #region Load Level

        static AsyncOperation LoadLevel(int levelIndex)
        {
            return SceneLoader.LoadLevelAsync(levelIndex);
        }

        static AsyncOperation LoadScene(int levelIndex)
        {
            return SceneLoader.LoadSceneAsync(levelIndex);
        }

        static void LoadAsynced(AsyncOperation op, int fadeImgIndex = Constant.FadeImages.White)
        {
            // Time scale is reset to 1 before fading, so a paused game still fades and loads.
            Time.timeScale = 1;
            ChangeLevelFadingImage(fadeImgIndex);
            // Activation is held so the new scene cannot appear before the fade-in has covered the
            // screen.
            op.allowSceneActivation = false;

            // When the load finishes and the scene activates, the fader fades out over 0.5
            // seconds.
            op.completed += (AsyncOperation a) => ScreenFader.StartFade(ScreenFader.FadeType.FadeOut, 0.5f);

            ScreenFader.StartFade(ScreenFader.FadeType.FadeIn, 1f);

            // When the 1-second fade-in completes, activation is allowed once progress reaches
            // 0.9, where Unity holds progress while activation is off.
            ScreenFader.OnCompleted += () =>
            {
                Helper.Instance.WaitUntil(() => op.progress >= 0.9f, () => op.allowSceneActivation = true);
            };

        }


        #region LoadScene

        public void NextLevelAsynced()
        {
            LoadAsynced(NextLevel());
        }
        public void RestartLevelAsynced()
        {
            LoadAsynced(RestartLevel());
        }
        public void LoadMainMenuAsynced()
        {
            LoadAsynced(LoadMainMenu());
        }
        public void LoadLevelSelectAsynced(bool selectCurrentLevel)
        {
            // Level select uses the Purple fade image. The level to select comes from the current
            // scene index before the new scene loads.
            LoadAsynced(LoadLevelSelect(), Constant.FadeImages.Purple);

            if (selectCurrentLevel)
                LevelSelectScreen.SelectLevel(SceneLoader.CurrentSceneIndex);
        }

        #endregion

        #region Static Method

        public static void LoadLevelAsynced(int levelIndex)
        {
            LoadAsynced(LoadLevel(levelIndex));
        }

        public static void LoadSceneAsynced(int sceneIndex)
        {
            LoadAsynced(LoadScene(sceneIndex));
        }
        #endregion
        #endregion

        #region Basic Methods

        public static void ChangeLevelFadingImage(int index)
        {
            ScreenFader.Instance.ChangeFadeImage(index);
        }

        public static void LoadData()
        {
            // The last build-settings scene index is passed to GameProgress.Load, and the saved
            // muted setting is copied into SoundManager.
            var lastIndex = SceneManager.sceneCountInBuildSettings - 1;

            GameProgress.Load(lastIndex);
            GameSettings.Load();
            SoundManager.Muted = GameSettings.Muted;
        }

        public void LoadDataIfNeccesary()
        {
            // StarsRecevied stays null until LoadData has run, so this loads only when nothing is
            // loaded yet.
            if (GameProgress.StarsRecevied == null)
            {
                LoadData();
            }
        }

        public int GetStarForCurrentLevel()
        {
            LoadDataIfNeccesary();

            // Returns the stored entry for the current level, cast to int, minus 1.
            return ((int)GameProgress.StarsRecevied[SceneLoader.CurrentLevelIndex]) - 1;
        }

        public bool IsNextLevelUnlocked()
        {
            // The last level reports true without reading saved data.
            if (SceneLoader.IsLastLevel())
                return true;

            LoadDataIfNeccesary();

            return GameProgress.StarsRecevied[SceneLoader.CurrentLevelIndex + 1] != LevelState.Locked;
        }

        void UnlockLevel1()
        {
            // Sets star value 0 on slots 0 and 1. IsNextLevelUnlocked treats any value other than
            // LevelState.Locked as unlocked.
            GameProgress.SetStar(0, 0);
            GameProgress.SetStar(1, 0);
        }

        static void SaveLevelStar(int starCount)
        {
            GameProgress.SetStar(ResolvedLevelIndex(), starCount);
        }

        static int ResolvedLevelIndex()
        {
            // The slot comes from converting the current scene index, whereas
            // GetStarForCurrentLevel reads SceneLoader.CurrentLevelIndex.
            return SceneLoader.FromSceneToLevel(SceneLoader.CurrentSceneIndex);
        }
        #endregion

        #endregion

        #region Getter Setter
        public Vector3 LightSourcePosition { get { return new Vector3(-25, -21.9f, 0); } }

        public int Score
        {
            get { return _score; }
            set
            {
                // Clamped to 0..MaxPoints: with MaxPoints 20, setting 25 stores 20.
                value = Mathf.Clamp(value, 0, MaxPoints);

                // UI progress is the fraction of the target, so 5 of 20 gives 0.25; it is sent
                // only when an InGameMenu exists.
                if (InGameMenu.Instance)
                    Singleton<InGameUIManager>.Instance.ChangeScore((float)value / MaxPoints);

                _score = value;
                // Reaching the target ends the level, and LevelCompleted's LevelActive guard stops
                // repeat calls.
                if (value >= MaxPoints)
                    LevelCompleted();
            }
        }

        public int GetAccidentCount { get { return _collision; } }

        public LevelData CurrentLevelData { get { return levelData; } }

        public bool CanFail { get; private set; }

        public bool LevelActive { get; private set; }

        public bool GamePaused { get; private set; }

        public bool ChaosMode { get; private set; }
        #endregion


    }
}
