/*
 * Singleton for the in-game HUD: the city name, a progress bar that animates gains and losses, and
 * a row of diamonds crossed off one by one. Start caches one Animator per child of DiamondsParent,
 * in child order. IncreaseCross walks that array and tells GameManager when the last diamond is
 * crossed. Hiding disables the Canvas, not the GameObject.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using GameHelper;

namespace TapTraffic
{
    public class InGameUIManager : Singleton<InGameUIManager>, IGameUI
    {

        public TextMeshProUGUI CityName;
        public Animator ProgressBar;

        public Transform MainUIParent;
        public Transform DiamondsParent;
        private Animator[] _diamonds;
        private int _crossIndex;
        private bool isActive = true;


        private void Start()
        {
            ProgressBar.GetComponent<Image>().fillAmount = 0f;
            int numOfDiamonds = 0;
            _diamonds = new Animator[DiamondsParent.childCount];
            foreach (Transform child in DiamondsParent)
            {
                _diamonds[numOfDiamonds++ ] = child.GetComponent<Animator>();
            }
            _crossIndex = 0;
            isActive = true;
            CityName.text = Singleton<GameManager>.Instance.CurrentLevelData.Location;
        }

        public void ChangeScore(float value)
        {
            Image fill = ProgressBar.GetComponent<Image>();
            // The sign of the change picks the clip. For example, going from 0.4 to 0.6 gives +0.2
            // and plays the gain clip; an unchanged value (diff 0) also plays gain.
            float diff = value - fill.fillAmount;
            fill.fillAmount = value;
            if (diff >= 0)
            {
                ProgressBar.Play(Constant.Animations.UI.Progress_Gain);
            }else
            {
                ProgressBar.Play(Constant.Animations.UI.Progress_Lose);
            }
        }

        public void IncreaseCross()
        {
            // Calls past the last diamond do nothing, so AllDiamondCrossed fires once. With three
            // diamonds, the third call reports it and a fourth call returns here.
            if (_crossIndex >= _diamonds.Length)
                return;

            _diamonds[_crossIndex++].SetTrigger(Constant.Animations.UI.UI_Cross);
            if (_crossIndex == _diamonds.Length)
                Singleton<GameManager>.Instance.AllDiamondCrossed();
        }

        public void OnPauseClick()
        {
            Singleton<GameManager>.Instance.PauseGame();
            Singleton<SoundManager>.Instance.PlayUIForward();
        }

        #region Interface Codes 

        public void ActivateUI()
        {
            Toggle(true);
        }

        public void DeactivateUI()
        {
            Toggle(false);
        }

        private void Toggle(bool val)
        {
            // Turning off only the Canvas hides the HUD while this component keeps running and
            // keeps its diamond index.
            GetComponent<Canvas>().enabled = val;
        }
        #endregion
    }
}
