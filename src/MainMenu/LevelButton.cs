/*
 * One entry on the level-select screen: a city name plus either a lock image or a star image,
 * chosen by the level's LevelState. ChangeLevelState decides which image shows and picks the star
 * sprite. The colour methods act on the name text and on whichever image the current state makes
 * visible, so the state must be set before fading.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using GameHelper;
using TapTraffic.SavedData;


namespace TapTraffic.MainMenu
{
    public partial class LevelButton : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI CityNameText;
        [SerializeField]
        private Image LockedImageComponent;
        [SerializeField]
        private Image StarImageComponent;

        private LevelState levelState;

        public string CityName
        {
            get { return CityNameText.text; }
            set { CityNameText.text = value; }
        }

        public LevelState CurrentLevelState { get { return levelState; } }

        public void ChangeCityName(string newName)
        {
            CityNameText.text = newName;
        }

        public void ChangeLevelState(LevelState newState, Sprite[] starsImages)
        {
            levelState = newState;
            // Both images are hidden first, so only one is active afterwards.
            LockedImageComponent.gameObject.SetActive(false);
            StarImageComponent.gameObject.SetActive(false);
            if (newState == LevelState.Locked)
            {
                LockedImageComponent.gameObject.SetActive(true);
            }else
            {
                StarImageComponent.gameObject.SetActive(true);
                // The result of GameProgress.ToStarCount is used directly as the index, so
                // starsImages needs an entry for each count it can return.
                StarImageComponent.sprite = starsImages[StateToStarIndex()];
            }
        }

        public void MakeDull()
        {
            CityNameText.color = Dull;
        }

        public void MakeBright()
        {
            CityNameText.color = Bright;
        }

        public void SetAllElementColor(Color c)
        {
            foreach (var mg in GetAllElementsGraphic())
            {
                mg.color = c;
            }
        }

        public void FadeIn(float duration)
        {
            MaskableGraphic[] mgs = GetAllElementsGraphic();
            // Index 0 is the name text, which fades to Dull instead of full white; index 1 is the
            // visible image, which fades to white.
            Helper.ChangeUIColor(mgs[0], Dull, duration);
            Helper.ChangeUIColor(mgs[1], Color.white, duration);
        }

        public void FadeOut(float duration)
        {
            MaskableGraphic[] mgs = GetAllElementsGraphic();
            Color fadeToColor = new Color(1f, 1f, 1f, 0f);
            Helper.ChangeUIColor(mgs[0], fadeToColor, duration);
            Helper.ChangeUIColor(mgs[1], fadeToColor, duration);
        }

        private MaskableGraphic[] GetAllElementsGraphic()
        {
            // Only the image matching the current state is returned, so the hidden image is never
            // recoloured.
            return new MaskableGraphic[] { CityNameText, (levelState == LevelState.Locked ? LockedImageComponent : StarImageComponent) };
        }

        private int StateToStarIndex()
        {
            return GameProgress.ToStarCount(levelState);
        }

    }
}
