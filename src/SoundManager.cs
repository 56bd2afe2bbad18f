/*
 * Routes game events to sounds through a scene singleton that wraps the GameHelper sound manager.
 * One-shot effects go through the static PlaySound overloads. Two looping tracks, background music
 * and ambiance, are tracked by integer handles in the static fields _bg and _ambiance, where -1
 * means no track is held. Start methods play a track on first use and otherwise resume it and
 * raise its volume, while stop methods reset the handle to -1, and the private id-based helpers
 * log and return when handed -1. Fades are handed to FadeSound components that are added to this
 * GameObject on first need, one per track, with an optional stop or pause callback.
 */
using System;
using GameHelper.Sound;
using UnityEngine;
using AudioType = GameHelper.Sound.GameSoundType;
using GameSoundManager = GameHelper.Sound.SoundManager;
using GameHelper;

namespace TapTraffic {
    public class SoundManager : GameHelper.Singleton<SoundManager> {
        [SerializeField, Header("Music Setting")]
        private AudioClip Music;
        /// <summary>
        /// Maximum is the level the music starts at and fades in to, and Minimum is the target of
        /// every music fade-out.
        /// </summary>
        [MinMax(0f, 1f), SerializeField]
        private GameHelper.Helper.Range MusicVolume;
        [Header("Ambiance Settings"), SerializeField]
        private AudioClip AmbianceMusic;
        /// <summary>
        /// Played through the same _ambiance handle as AmbianceMusic, so the two share one slot and
        /// one fader.
        /// </summary>
        [SerializeField]
        private AudioClip ChaosModeMusic;
        /// <summary>
        /// Maximum is the ambiance start and fade-in level, and Minimum is its fade-out target.
        /// </summary>
        [MinMax(0f, 1f), SerializeField]
        private GameHelper.Helper.Range AmbianceVolume;
        [SerializeField, Header("Status")]
        private AudioClip Status_Timer;
        [SerializeField]
        private AudioClip Status_Complete;
        [SerializeField]
        private AudioClip Status_Crash_Clean;
        /// <summary>
        /// One clip is picked from this array on each crash, and from Status_Angry on each angry
        /// event.
        /// </summary>
        [SerializeField]
        private AudioClip[] Status_Crash;
        [SerializeField]
        private AudioClip[] Status_Angry;
        [SerializeField, Header("Traffic Light")]
        private AudioClip TrafficLight_Green;
        [SerializeField]
        private AudioClip TrafficLight_Yellow;
        [SerializeField]
        private AudioClip TrafficLight_Red;
        [SerializeField, Header("Vehicle")]
        private AudioClip Car_White_Enter;
        [SerializeField]
        private AudioClip Car_Black_Enter;
        [SerializeField]
        private AudioClip Car_White_Move;
        [SerializeField]
        private AudioClip Car_Police;
        [SerializeField]
        private AudioClip Car_Police_Crash;
        [SerializeField]
        private AudioClip Vehicle_Train;
        [SerializeField]
        private AudioClip Vehicle_Train_Hit;
        [SerializeField]
        private AudioClip Vehicle_Long_Train;
        [SerializeField]
        private AudioClip Vehicle_Tram;
        [SerializeField]
        private AudioClip Vehicle_Tram_Hit;
        [SerializeField]
        private AudioClip Vehicle_Plane;
        [SerializeField]
        private AudioClip Vehicle_Plane_Hit;
        [SerializeField, Header("UI")]
        private AudioClip UIForward;
        [SerializeField]
        private AudioClip UIBackward;
        [SerializeField, Header("End Screen")]
        private AudioClip Success;
        [SerializeField]
        private AudioClip Failure;
        [SerializeField]
        private AudioClip StarYes;
        [SerializeField]
        private AudioClip StarRHYes;
        [SerializeField]
        private AudioClip StarNo;
        [SerializeField]
        private AudioClip RushHourUnlocked;
        [SerializeField]
        private AudioClip GameComplete;

        /// <summary>
        /// Created by FadeMusic the first time a music fade is needed and reused after that.
        /// </summary>
        [HideInInspector]
        private FadeSound _bgFader;
        [HideInInspector]
        private FadeSound _ambianceFader;
        /// <summary>
        /// Duration in seconds used by every ambiance fade, since the ambiance fade methods take no
        /// duration argument.
        /// </summary>
        [SerializeField]
        private float AmbianceFadeDuration = 1f;
        
        /// <summary>
        /// Handle returned by PlayMusic for the background music, or -1 when none is held. Because
        /// it is static, it is shared by any SoundManager instance and outlives a single one.
        /// </summary>
        private static int _bg = -1;
        /// <summary>
        /// Handle for the ambiance slot, used by both StartAmbiance and StartChaosMusic, or -1 when
        /// nothing is held.
        /// </summary>
        private static int _ambiance = -1;

        #region HELPERS
        /// <summary>
        /// Reads as muted only when GlobalVolume is exactly 0, which is the value Mute sets.
        /// Assigning it switches between 0 and 1 and then calls SavedData.GameSettings.Save on
        /// every assignment.
        /// </summary>
        public static bool Muted {
            get {
                return GameSoundManager.Instance.GlobalVolume == 0;
            }
            set {
                if (value) {
                    SoundManager.Mute();
                }
                else {
                    SoundManager.UnMute();
                }
                SavedData.GameSettings.Save();
            }
        }

        #region Play Sound Onto AudioSource.
        /// <summary>
        /// Plays a one-shot effect at volume 1.
        /// </summary>
        public static void PlaySound (AudioClip clip) {
            GameSoundManager.Instance.PlaySound(clip, 1f);
        }
        public static void PlaySound (AudioClip clip, float volume) {
            GameSoundManager.Instance.PlaySound(clip, volume);
        }

        /// <summary>
        /// Plays the clip on the given GameObject with the given volume and loop flag. The police
        /// car uses this with loop set to true.
        /// </summary>
        public static void PlaySound(GameObject attachTo, AudioClip clip, float volume, bool loop) {
            GameSoundManager.Instance.PlaySound(attachTo, clip, volume, loop);
        }
        #endregion


        #region Mute / Unmute

        /// <summary>
        /// UnMute always restores 1, not any level that was set before muting.
        /// </summary>
        public static void Mute() {
            GameSoundManager.Instance.GlobalVolume = 0f;
        }

        public static void UnMute() {
            GameSoundManager.Instance.GlobalVolume = 1f;
        }
        #endregion
        #endregion

        //################################# BACKGROUND MUSIC
        #region BACKGROUND MUSIC

        private void StartMusic() {
            // On first use, plays Music at MusicVolume.Maximum and keeps the returned handle. The
            // two true arguments are passed straight to PlayMusic.
            if (_bg == -1) {
                _bg = GameSoundManager.Instance.PlayMusic(Music, MusicVolume.Maximum, true, true);
            }
            else {
                // With a handle already held, a paused track is resumed, and its volume is raised
                // to Maximum only when it is lower. For example, a track faded to 0.1 with Maximum
                // 0.8 jumps straight back to 0.8, with no fade.
                if (GameSoundManager.Instance.IsPaused(_bg, AudioType.Music))
                    ResumeMusic();

                if (GameSoundManager.Instance.GetVolume(_bg, AudioType.Music) < MusicVolume.Maximum)
                    GameSoundManager.Instance.SetVolume(MusicVolume.Maximum, _bg, AudioType.Music);
            }
        }

        /// <summary>
        /// These parameterless wrappers pass _bg to the static id-based helpers, so the -1 guard
        /// and its log live in one place.
        /// </summary>
        private void PauseMusic() {
            PauseMusic(_bg);
        }
        private void ResumeMusic() {
            ResumeMusic(_bg);
        }
        private void RestartMusic() {
            RestartMusic(_bg);
        }
        private void StopMusic() {
            // Passes _bg by reference so the helper can reset it to -1 after stopping.
            StopMusic(ref _bg);
        }

        private bool IsMusicPaused() {
            return IsPaused(_bg);
        }
        private bool IsMusicPlaying() {
            // The -1 check short-circuits, so IsPaused and its log are skipped when no track is
            // held. A paused track counts as not playing.
            return (_bg != -1) && !IsPaused(_bg);
        }

        private void SetMusicVolume(float volume) {
            SetMusicVolume(_bg, volume);
        }
        private float GetMusicVolume() {
            return GetMusicVolume(_bg);
        }

        /// <summary>
        /// Fades toward MusicVolume.Maximum. FadeMusic does nothing while _bg is -1, so the music
        /// must be started first.
        /// </summary>
        private void FadeInMusic(float duration, bool ignoreTimeScale = false) {
            FadeMusic(MusicVolume.Maximum, duration, ignoreTimeScale: ignoreTimeScale);
        }

        private void FadeOutMusic(float duration, bool ignoreTimeScale = false) {
            FadeMusic(MusicVolume.Minimum, duration, ignoreTimeScale: ignoreTimeScale);
        }
        private void FadeOutAndStopMusic(float duration, bool ignoreTimeScale = false) {
            // StopMusic is passed as the fade's completion callback, which clears _bg through the
            // ref helper.
            FadeMusic(MusicVolume.Minimum, duration, StopMusic, ignoreTimeScale: ignoreTimeScale);
        }
        private void FadeOutAndPauseMusic(float duration, bool ignoreTimeScale = false) {
            // PauseMusic is passed as the completion callback, so the handle survives and a later
            // StartMusic or ResumeMusic continues the same track.
            FadeMusic(MusicVolume.Minimum, duration, PauseMusic, ignoreTimeScale: ignoreTimeScale);
        }

        /// <summary>
        /// Follows the same pattern as StartMusic, using the _ambiance handle with AmbianceMusic
        /// and AmbianceVolume.
        /// </summary>
        private void StartAmbiance() {
            if (_ambiance == -1) {
                _ambiance = GameSoundManager.Instance.PlayMusic(AmbianceMusic, AmbianceVolume.Maximum, true, true);
            }
            else {
                if (GameSoundManager.Instance.IsPaused(_ambiance, AudioType.Music))
                    ResumeAmbiance();

                if (GameSoundManager.Instance.GetVolume(_ambiance, AudioType.Music) < AmbianceVolume.Maximum)
                    GameSoundManager.Instance.SetVolume(AmbianceVolume.Maximum, _ambiance, AudioType.Music);
            }
        }
        private void PauseAmbiance() {
            PauseMusic(_ambiance);
        }

        private void ResumeAmbiance() {
            ResumeMusic(_ambiance);
        }
        private void StopAmbiance() {
            StopMusic(ref _ambiance);
        }

        /// <summary>
        /// All ambiance fades use AmbianceFadeDuration and do not ignore time scale.
        /// </summary>
        private void FadeInAmbiance() {
            FadeAmbiance(AmbianceVolume.Maximum, AmbianceFadeDuration);
        }

        private void FadeOutAmbiance() {
            FadeAmbiance(AmbianceVolume.Minimum, AmbianceFadeDuration);
        }
        private void FadeOutAndStopAmbiance() {
            FadeAmbiance(AmbianceVolume.Minimum, AmbianceFadeDuration, StopAmbiance);
        }

        /// <summary>
        /// Because it shares the _ambiance slot, ChaosModeMusic is played only when no ambiance
        /// handle is held. Otherwise the held track is resumed if paused and raised to
        /// AmbianceVolume.Maximum.
        /// </summary>
        private void StartChaosMusic() {
            if (_ambiance == -1) {
                _ambiance = GameSoundManager.Instance.PlayMusic(ChaosModeMusic, AmbianceVolume.Maximum, true, true);
            }
            else {
                if (GameSoundManager.Instance.IsPaused(_ambiance, AudioType.Music))
                    ResumeAmbiance();

                if (GameSoundManager.Instance.GetVolume(_ambiance, AudioType.Music) < AmbianceVolume.Maximum)
                    GameSoundManager.Instance.SetVolume(AmbianceVolume.Maximum, _ambiance, AudioType.Music);
            }
        }


        #region Low Level Music Things
        /// <summary>
        /// Each id-based helper logs and returns a neutral result when the handle is -1, and
        /// otherwise forwards to GameSoundManager with AudioType.Music. Ambiance goes through the
        /// Music type as well.
        /// </summary>
        private static void SetMusicVolume(int id, float volume) {
            if (id == -1) {
                Debug.LogFormat("Sound Manager:: Music has not been played yet. Cannot SetVolume");
                return;
            }
            GameSoundManager.Instance.SetVolume(volume, id, AudioType.Music);
        }
        private static float GetMusicVolume(int id) {
            if (id == -1) {
                Debug.LogFormat("Sound Manager:: Music has not been played yet. Thus cannot GetVolume, returning 0.");
                // Returns 0 for a missing track, so OnMainMenuStart's comparison against 0.95
                // treats such a track as quiet.
                return 0f;
            }
            return GameSoundManager.Instance.GetVolume(id, AudioType.Music);
        }

        private static void PauseMusic(int id) {
            if (id == -1) {
                Debug.LogFormat("Sound Manager:: Music tring to pause has not been played yet.");
                return;
            }
            GameSoundManager.Instance.PauseMusic(id);
        }
        private static void ResumeMusic(int id) {
            if (id == -1) {
                Debug.LogFormat("Sound Manager:: Music tring to resume has not been played yet.");
                return;
            }
            GameSoundManager.Instance.ResumeMusic(id);
        }
        private static void RestartMusic(int id) {
            if (id == -1) {
                Debug.LogFormat("Sound Manager:: Music tring to restart has not been played yet.");
                return;
            }
            GameSoundManager.Instance.RestartMusic(id);
        }
        private static void StopMusic(ref int id) {
            if (id == -1) {
                Debug.LogFormat("Sound Manager:: Music tring to pause has not been played yet.");
                return;
            }
            GameSoundManager.Instance.StopMusic(id);
            // Resetting the handle to -1 is what makes the next StartMusic or StartAmbiance play a
            // fresh track instead of acting on a stopped handle.
            id = -1;
        }

        private static bool IsPaused(int id) {
            if (id == -1) {
                Debug.LogFormat("Sound Manager:: Music has not been played yet.\nReturning False");
                return false;
            }
            return GameSoundManager.Instance.IsPaused(id, AudioType.Music);
        }
        #endregion
        #endregion


        //################################# SoundStuff
        #region SOUND

        private void StopAllSounds() {
            GameSoundManager.Instance.StopAllSounds();
        }

        /// <summary>
        /// Used by OnGamePause and OnGameUnPause alongside the ambiance pause and resume.
        /// </summary>
        private void PauseAllSounds() {
            GameSoundManager.Instance.PauseAllSounds();
        }
        private void ResumeAllSounds() {
            GameSoundManager.Instance.ResumeAllSounds();
        }

        #endregion

        //################################# Game PUBLIC EVENT CALLS
        #region Game Responsees
        public void OnGoalScreen(bool startMusic) {
            // startMusic lets the caller begin the music when none is held. In either case the
            // music is then faded to MusicVolume.Minimum over 5 seconds with ignoreTimeScale true,
            // and paused by the completion callback.
            if (startMusic)
                StartMusic();
            FadeOutAndPauseMusic(5f, true);
        }

        public void OnEndScreen() {
            // A paused track is resumed rather than replayed. Otherwise StartMusic plays a new
            // track or raises a held one to Maximum, and then the 3 second fade-in runs.
            if (IsMusicPaused())
                ResumeMusic();
            else
                StartMusic();

            FadeInMusic(3f, false);
            // Ambiance fades to its Minimum over AmbianceFadeDuration, and StopAmbiance then
            // clears the handle, so the next OnLevelStart plays it anew.
            FadeOutAndStopAmbiance();
        }

        public void OnLevelStart() {
            StartAmbiance();
        }

        public void OnChaosMode() {
            StartChaosMusic();
        }

        /// <summary>
        /// Ambiance is paused by its handle and the other sounds through PauseAllSounds.
        /// OnGameUnPause resumes them in the same order.
        /// </summary>
        public void OnGamePause() {
            PauseAmbiance();
            PauseAllSounds();
        }
        public void OnGameUnPause() {
            ResumeAmbiance();
            ResumeAllSounds();
        }

        public void OnCarReachedEnd() {
            PlaySound(Status_Complete);
        }

        public void OnMainMenuStart() {
            // Ambiance is stopped first, then one of three cases applies. A paused track is
            // restarted and faded in over 4 seconds. With no track held, the music is started, set
            // to volume 0 to undo StartMusic's jump to Maximum, and faded in. A playing track
            // below 0.95 is faded in, while one at or above 0.95 is left as it is.
            StopAmbiance();
            if (IsMusicPaused()) {
                RestartMusic();
                FadeInMusic(4f);
            }
            else if (!IsMusicPlaying()) {
                StartMusic();
                SetMusicVolume(0);
                FadeInMusic(4f);
            }
            else if (GetMusicVolume() < .95f)
                FadeInMusic(4f);
        }

        public void OnGameCompletePage(){
            // Music is silenced while the completion jingle plays, then set back to
            // MusicVolume.Maximum after the clip's length.
            SetMusicVolume(0);
            PlaySound(GameComplete);
            // The callback runs after the clip's length in seconds. If no music handle is held by
            // then, SetMusicVolume only logs.
            Helper.Instance.WaitAndDo(GameComplete.length, () =>{
                this.SetMusicVolume(MusicVolume.Maximum);
            });
        }

        public void OnTutorial() {
            // Fades the music out over 2 seconds and pauses it, without ignoring time scale.
            FadeOutAndPauseMusic(2f);
        }
        #endregion
        //################################# Game PUBLIC EVENT CALLS
        #region PUBLIC EVENT CALLS
        #region Job Status
        public void OnTimer() {
            PlaySound(Status_Timer);
        }
        public void OnCrashClean() {
            PlaySound(Status_Crash_Clean);
        }
        public void OnCrash() {
            // Helper.SelectRandom picks one clip from Status_Crash on each call.
            PlaySound(Helper.SelectRandom(Status_Crash));
        }
        public void OnAngry() {
            PlaySound(Helper.SelectRandom(Status_Angry));
        }

        #endregion

        #region Traffic Light
        public void OnGreenLight() {
            PlaySound(TrafficLight_Green);
        }

        public void OnYellowLight() {
            PlaySound(TrafficLight_Yellow);
        }

        public void OnRedLight() {
            PlaySound(TrafficLight_Red);
        }
        #endregion

        #region Vehicles
        /// <summary>
        /// Only a true argument leads to a sound from this method.
        /// </summary>
        public void OnCarEnter(bool white) {
            if (white)
                OnCarWhiteEnter();
        }
        public void OnCarWhiteEnter() {
            PlaySound(Car_White_Enter);
        }
        public void OnCarBlackEnter() {
        }

        public void OnCarWhiteMove() {
            PlaySound(Car_White_Move);
        }

        public void OnPoliceCarMove(Cars policeCar) {
            // Loops on the police car's GameObject at volume 1.
            PlaySound(policeCar.gameObject, Car_Police, 1f, true);
        }
        public void OnPoliceCarHit() {
            PlaySound(Car_Police_Crash);
        }

        public void OnTrainMove() {
            PlaySound(Vehicle_Train);
        }
        public void OnTrainHit() {
            PlaySound(Vehicle_Train_Hit);
        }

        public void OnLongTrainMove() {
            PlaySound(Vehicle_Long_Train);
        }

        public void OnTramMove() {
            PlaySound(Vehicle_Tram);
        }
        public void OnTramHit() {
            PlaySound(Vehicle_Tram_Hit);
        }

        public void OnPlaneMove() {
            PlaySound(Vehicle_Plane);
        }
        public void OnPlaneHit() {
            PlaySound(Vehicle_Plane_Hit);
        }
        #endregion

        #region SCENE COMPONENTS

        public void PlayUIForward() {
            PlaySound(UIForward);
        }

        public void PlayUIBackward() {
            PlaySound(UIBackward);
        }

        public void PlayAtLevelEnd(EndGameInfo.EndGameStatus s) {
            // Sounds still playing are stopped before the success or failure clip is played.
            StopAllSounds();
            if (s == EndGameInfo.EndGameStatus.Success)
                PlayLevelSuccess();
            else
                PlayLevelFail();
        }
        public void PlayStar(bool yes) {
            if (yes)
                PlayStarYes();
            else
                PlayStarNo();
        }
        /// <summary>
        /// An earned rush-hour star uses StarRHYes, and a missed one shares StarNo with the normal
        /// star.
        /// </summary>
        public void PlayRHStar(bool yes) {
            if (yes)
                PlayStarRHYes();
            else
                PlayStarNo();
        }

        public void PlayRushHourUnlocked() {
            PlaySound(RushHourUnlocked);
        }

        #region Low Level Calls

        private void PlayStarYes() {
            PlaySound(StarYes);
        }
        private void PlayStarRHYes() {
            PlaySound(StarRHYes);
        }
        private void PlayStarNo() {
            PlaySound(StarNo);
        }

        private void PlayLevelSuccess() {
            PlaySound(Success);
        }
        private void PlayLevelFail() {
            PlaySound(Failure);
        }
        #endregion

        #endregion

        #endregion

        #region FADING
        /// <summary>
        /// Returns silently while _bg is -1, so fades are skipped for music that was never started
        /// or has been stopped. A single FadeSound component is added once and reused for every
        /// music fade.
        /// </summary>
        private void FadeMusic(float finalVolume, float duration, System.Action onCompletedCallback = null, bool ignoreTimeScale = false) {
            if (_bg == -1)
                return;

            if (_bgFader == null) {
                _bgFader = gameObject.AddComponent<FadeSound>();
            }

            _bgFader.StartFade(_bg, finalVolume, duration, onCompletedCallback, ignoreTimeScale: ignoreTimeScale);
        }

        private void FadeAmbiance(float finalVolume, float duration, Action onCompletedCallback = null) {
            if (_ambiance == -1)
                return;

            if (_ambianceFader == null) {
                _ambianceFader = gameObject.AddComponent<FadeSound>();
            }

            // Works like FadeMusic for the ambiance handle, using its own FadeSound component
            // separate from the music one, and passes false for the time-scale flag.
            _ambianceFader.StartFade(_ambiance, finalVolume, duration, onCompletedCallback, false);
        }
        #endregion    
    }
}
