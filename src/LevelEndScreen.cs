/*
 * Builds and animates the level result panel from an EndGameInfo. ShowEndScreen picks the tick,
 * background sprite, title, counts and star animators, and zeroes the alpha of the texts that will
 * fade. It then schedules a timeline with Helper.Instance.WaitAndDo: the panel and background at
 * EndBGFadeWait, the texts at TextFadeWait, and the stars one after another after the texts. The
 * button methods turn off the parent raycaster before loading, so a second tap cannot start
 * another load. EndGameInfo, declared below, carries the run's counts and sets its status in the
 * constructor.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using GameHelper;
using Tween = Pixelplacement.Tween;

namespace TapTraffic
{
    public class LevelEndScreen : MonoBehaviour, IGameUI
    {
        [SerializeField]
        private GraphicRaycaster ParentRaycaster;

        [Header("End Menu")]
        [SerializeField]
        private GameObject Main;
        [SerializeField]
        private Image EndBG;
        [SerializeField]
        private TextMeshProUGUI EndTitleText;
        [SerializeField]
        private TextMeshProUGUI InformationText;
        [SerializeField]
        private TextMeshProUGUI EndLine1;
        [SerializeField]
        private TextMeshProUGUI EndLine2;
        [SerializeField]
        private TextMeshProUGUI EndLine3;
        public Animator EndTick;
        [SerializeField]
        private Animator Star1;
        [SerializeField]
        private Animator Star2;
        [SerializeField]
        private Animator Star3;
        [SerializeField]
        private Animator RushHourUnlocked;
        [SerializeField]
        private Button PlayNextButton;

        [Header("Attributes")]
        [SerializeField]
        private float EndBGFadeDuration = 0.5f;
        [SerializeField]
        private float EndBGFadeWait = 1f;
        [SerializeField]
        private float TextFadeDuration = 0.5f;
        [SerializeField]
        private float TextFadeWait = 1.5f;
        [SerializeField]
        private float RHUnlockedWait = 1.5f;
        [SerializeField]
        private string SuccessText = "Completed!";
        [SerializeField]
        private string RH_SuccessText = "Rush Hour Completed!";
        [SerializeField]
        private string VIPCrashText = "VIP Crashed!";
        [SerializeField]
        private string FailedText  = "Failed!";
        [SerializeField]
        private string EndLine1Text = "Drivers";
        [SerializeField]
        private string EndLine2Text = "Angry";
        [SerializeField]
        private string EndLine3Text = "Accident";
        [SerializeField]
        private string VIPInformationText = string.Empty;
        [SerializeField]
        private Sprite SuccessBG;
        [SerializeField]
        private Sprite VIPCrashedBG;
        [SerializeField]
        private Sprite FailureBG;
        [SerializeField]
        private RuntimeAnimatorController TickSuccessController;
        [SerializeField]
        private RuntimeAnimatorController TickFailController;
        [SerializeField]
        private RuntimeAnimatorController StarSuccessController;
        [SerializeField]
        private RuntimeAnimatorController RH_StarSuccessController;
        [SerializeField]
        private RuntimeAnimatorController StarNullController;
        /// <summary>
        /// Controller for a star that was reachable but not earned.
        /// </summary>
        [SerializeField]
        private RuntimeAnimatorController StarFailController;
        /// <summary>
        /// Extra graphics that fade in with the texts; their alpha is also zeroed first.
        /// </summary>
        [SerializeField]
        private MaskableGraphic[] EndToFadeImages;

        /// <summary>
        /// Once set, ShowStar skips star sounds for the rest of this component's life; nothing here
        /// resets it.
        /// </summary>
        private bool starMuted;

        public void MuteStarsSound()
        {
            starMuted = true;
        }

        public void ShowEndScreen(EndGameInfo info)
        {
            EndTick.gameObject.SetActive(true);
            EndTick.runtimeAnimatorController = GetCorrectTickAnimator(info.Status);
            // With the default wait of 1 s, the main panel appears just as the background starts
            // its colour tween.
            Helper.Instance.WaitAndDo(EndBGFadeWait, () => Main.gameObject.SetActive(true));
  
            // Success and VIP crash each have their own background; every other status uses
            // FailureBG.
            EndBG.sprite = info.Status == EndGameInfo.EndGameStatus.Success ? SuccessBG : (info.Status == EndGameInfo.EndGameStatus.VIPCrashed ? VIPCrashedBG : FailureBG);

            Singleton<SoundManager>.Instance.PlayAtLevelEnd(info.Status);
            Singleton<SoundManager>.Instance.OnEndScreen();

            // Pixelplacement tween to opaque white over EndBGFadeDuration, starting after a delay
            // of EndBGFadeWait.
            Tween.Color(EndBG, Color.white, EndBGFadeDuration, EndBGFadeWait);

            SetEndText(info);
            SetEndStars(info);
            // Must run before the delayed TextFade calls so the texts start invisible and fade up
            // to white.
            SetAllFadeAlpha();
            // A successful run enables Play Next even if GameManager does not yet report the next
            // level as unlocked.
            PlayNextButton.interactable = Singleton<GameManager>.Instance.IsNextLevelUnlocked() || info.Status == EndGameInfo.EndGameStatus.Success;
            
            if (info.ChaosModeUnlocked)
            {
                Helper.Instance.WaitAndDo(RHUnlockedWait, () => 
                {
                    RushHourUnlocked.gameObject.SetActive(true);
                    Singleton<SoundManager>.Instance.PlayRushHourUnlocked();
                });
            }

            // At TextFadeWait (1.5 s by default) the title fades in. Then come either the three
            // count lines or, after a VIP crash, the information text, followed by the extra
            // graphics.
            Helper.Instance.WaitAndDo(TextFadeWait, () => 
            {
                TextFade(EndTitleText);
                if (!info.VIPCrashed)
                {
                    TextFade(EndLine1);
                    TextFade(EndLine2);
                    TextFade(EndLine3);
                }
                else
                    TextFade(InformationText);

                for (int i = 0; i < EndToFadeImages.Length; i++)
                {
                    TextFade(EndToFadeImages[i]);
                }
            });
            // No stars are shown after a VIP crash.
            if(!info.VIPCrashed)
            {
                ShowStar(Star1, 0);
                ShowStar(Star2, 1);
                ShowStar(Star3, 2);
            }
        }

        private void SetEndText(EndGameInfo info)
        {
            // Stays empty if the status matches none of the cases.
            string endString = string.Empty;
            switch (info.Status)
            {
                case EndGameInfo.EndGameStatus.Success:
                    endString = Singleton<GameManager>.Instance.ChaosMode ? RH_SuccessText : SuccessText;
                    break;
                case EndGameInfo.EndGameStatus.VIPCrashed:
                    endString = VIPCrashText;
                    break;
                case EndGameInfo.EndGameStatus.Failure:
                    endString = FailedText;
                    break;
            }

            EndTitleText.text = endString;
            InformationText.text = info.VIPCrashed ? VIPInformationText : string.Empty;
            // Gives, for example, "Drivers : 12 / 20" through GetCarCrossed.
            EndLine1.text = string.Format("{0} : {1}", EndLine1Text, info.GetCarCrossed());
            EndLine2.text = string.Format("{0} : {1}", EndLine2Text, info.TotalAngryDriver);
            EndLine3.text = string.Format("{0} : {1}", EndLine3Text, info.TotalAccident);
        }

        private void SetEndStars(EndGameInfo info)
        {
            // Unreachable stars get the null controller. Reachable ones get either the success or
            // the fail controller, and in chaos mode success uses the Rush Hour controller.
            Func<bool, bool, RuntimeAnimatorController> condition = (reachable, earned) => 
            {
                if (!reachable)
                    return StarNullController;
                if(earned)
                {
                    return Singleton<GameManager>.Instance.ChaosMode ? RH_StarSuccessController : StarSuccessController;
                }
                return StarFailController;
            };

            // Stars 2 and 3 count only when the car target is met. For example, 20 of 20 cars with
            // 1 angry driver and 0 accidents gives star 1 success, star 2 fail and star 3 success.
            // With 15 of 20 cars, star 1 fails and stars 2 and 3 get the null controller.
            bool carTargetReached = info.CarNeeded == info.TotalCarsCrossed;

            Star1.runtimeAnimatorController = condition(true, info.CarNeeded == info.TotalCarsCrossed);
            Star2.runtimeAnimatorController = condition(carTargetReached, info.TotalAngryDriver == 0);
            Star3.runtimeAnimatorController = condition(carTargetReached, info.TotalAccident == 0);

            // Stops each Animator after its controller is swapped. ShowStar sets enabled to true
            // when that star's turn comes.
            Star1.StopPlayback();
            Star2.StopPlayback();
            Star3.StopPlayback();
        }

        private void SetAllFadeAlpha()
        {
            EndLine1.color = Helper.ChangeColorAlpha(EndLine1.color, 0);
            EndLine2.color = Helper.ChangeColorAlpha(EndLine2.color, 0);
            EndLine3.color = Helper.ChangeColorAlpha(EndLine3.color, 0);
            EndTitleText.color = Helper.ChangeColorAlpha(EndTitleText.color, 0);
            for (int i = 0; i < EndToFadeImages.Length; i++)
            {
                EndToFadeImages[i].color = Helper.ChangeColorAlpha(EndToFadeImages[i].color, 0);
            }
        }

        private void TextFade(MaskableGraphic g)
        {
            Helper.ChangeUIColor(g, Color.white, TextFadeDuration);
        }

        private void ShowStar(Animator star, int index)
        {
            
            // The delay is TextFadeWait + TextFadeDuration + 0.5 s per index. With the defaults
            // this is 2.0, 2.5 and 3.0 s, so the stars follow the texts one by one.
            Helper.Instance.WaitAndDo(TextFadeWait + TextFadeDuration + (0.5f* index), () => 
            {
                star.enabled = true;
                if(!starMuted)
                {
                    if(Singleton<GameManager>.Instance.ChaosMode)
                    {
                        // The success sound is chosen by comparing against the controller set in
                        // SetEndStars, so the success controllers must be different assets from
                        // the fail and null ones.
                        Singleton<SoundManager>.Instance.PlayRHStar(star.runtimeAnimatorController == RH_StarSuccessController);
                    }else
                    {
                        Singleton<SoundManager>.Instance.PlayStar(star.runtimeAnimatorController == StarSuccessController);
                    }
                }
            });
        }

        private RuntimeAnimatorController GetCorrectTickAnimator(EndGameInfo.EndGameStatus Status)
        {
            // Only Success gets the success tick; VIP crash and failure share the fail tick.
            return Status == EndGameInfo.EndGameStatus.Success ? TickSuccessController : TickFailController;
        }

        #region Button Methods
        public void PlayAgain()
        {
            // Turning off the raycaster blocks further clicks on this screen while the async load
            // runs.
            ParentRaycaster.enabled = false;
            Singleton<GameManager>.Instance.RestartLevelAsynced();
            Singleton<SoundManager>.Instance.PlayUIBackward();
        }

        public void PlayNext()
        {
            ParentRaycaster.enabled = false;
            Singleton<SoundManager>.Instance.PlayUIForward();
            // After the last level, Play Next opens the Game Complete page instead of loading a
            // level.
            if(SceneLoader.IsLastLevel())
            {
                Singleton<InGameMenu>.Instance.ShowGameCompletePage();
            }else
            {
                Singleton<GameManager>.Instance.NextLevelAsynced();
            }
        }

        public void OnLevelSelect()
        {
            ParentRaycaster.enabled = false;
            Singleton<GameManager>.Instance.LoadLevelSelectAsynced(true);
            Singleton<SoundManager>.Instance.PlayUIBackward();
        }

        public void OnRushHourClick()
        {
            Singleton<InGameMenu>.Instance.ShowChaosPage();
        }
        #endregion

        #region Interface Contract
        public void ActivateUI()
        {
        }

        public void DeactivateUI()
        {
        }
        #endregion
    }

    public class EndGameInfo
    {
        public enum EndGameStatus { Success, VIPCrashed, Failure }
        /// <summary>
        /// Set by the constructor from the counts, not passed in.
        /// </summary>
        public EndGameStatus Status;
        public int TotalCarsCrossed;
        public int CarNeeded;
        public int TotalAngryDriver;
        public int TotalAccident;
        public bool ChaosModeUnlocked;
        public bool VIPCrashed;


        /// <summary>
        /// Status is decided in this order. Crossed equal to needed gives Success, even if the VIP
        /// crashed. Otherwise, angry plus accidents equal to 10 gives Failure, for example 4
        /// accidents and 6 angry drivers. Otherwise, a VIP crash gives VIPCrashed.
        /// </summary>
        public EndGameInfo(int crossed, int needed, int angry, int accident, bool vipCrashed, bool chaosUnlocked)
        {
            TotalCarsCrossed = crossed;
            CarNeeded = needed;
            TotalAngryDriver = angry;
            TotalAccident = accident;
            VIPCrashed = vipCrashed;
            ChaosModeUnlocked = chaosUnlocked;

            if (crossed == needed)
            {
                Status = EndGameStatus.Success;
            }
            else if (accident + angry == 10)
            {
                Status = EndGameStatus.Failure;
            }else if(vipCrashed)
            {
                Status = EndGameStatus.VIPCrashed;
            }
        }

        public string GetCarCrossed()
        {
            // Formats as crossed / needed, for example "12 / 20".
            return TotalCarsCrossed.ToString() + " / " + CarNeeded;
        }

    }
}
