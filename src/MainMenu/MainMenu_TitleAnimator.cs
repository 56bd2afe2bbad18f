/*
 * Plays the title intro once per run. On the first load every animator object starts hidden, and
 * LoopAnimation activates them one at a time, waitTime apart. It then swaps the road to a static
 * sprite, reveals ActivateAtEnd after a delay and starts cycling the road colour. The static
 * AnimationPlayed flag makes later loads disable the animators and jump straight to that final
 * state.
 */
using GameHelper;
using TapTraffic.SavedData;
using UnityEngine;

namespace TapTraffic.MainMenu
{
    public partial class MainMenu_TitleAnimator : MonoBehaviour
    {
        [SerializeField] private                   Animator[]     AllAnimators;
        [SerializeField] GameObject                ActivateAtEnd;

        [Header("Road Settings")]
        [SerializeField] SpriteRenderer            RoadRenderer;
        [SerializeField] float                     waitTime = .3f;
        [SerializeField] Sprite                    RoadSprite;
        [SerializeField] float                     RoadColorDuration = 3;

        /// <summary>
        /// Static, so it stays set across later loads of the menu scene.
        /// </summary>
        private static bool AnimationPlayed = false;

        private void Awake()
        {
            if (!AnimationPlayed)
            {
                ActivateAtEnd.SetActive(false);
                foreach (Animator an in AllAnimators)
                    an.gameObject.SetActive(false);
            }
            else
            {
                foreach (Animator an in AllAnimators)
                    an.enabled = false;
            }
        }

        void Start()
        {
            if (!AnimationPlayed)
                LoopAnimation(0);
            else // Later loads go straight to the final state: the road sprite and its colour cycle.
                LoopAnimation(AllAnimators.Length);
        }

        void LoopAnimation(int i)
        {
            if (i >= AllAnimators.Length)
            {
                AnimationPlayed = true;
                // ActivateAtEnd appears waitTime + 0.5 seconds after the last animator, or after
                // the skip.
                Helper.Instance.WaitAndDo(waitTime + .5f, () => ActivateAtEnd.SetActive(true));
                RoadRenderer.GetComponent<Animator>().enabled = false;
                RoadRenderer.sprite = RoadSprite;
                RoadRenderer.color  = RoadColors[0];
                // Starts at 1 because colour 0 was just applied directly.
                LoopRoadColor(1);
            }
            else
            {
                AllAnimators[i].gameObject.SetActive(true);
                Helper.Instance.WaitAndDo(waitTime, () => LoopAnimation(i + 1));
            }
        }

        void LoopRoadColor(int i)
        {
            Helper.ChangeSpriteColor(RoadRenderer, RoadColors[i], RoadColorDuration);
            // Wraps around: with three colours the order is 1, 2, 0, 1 and so on. Each step waits
            // RoadColorDuration + 0.01 so fades do not overlap.
            i = i == RoadColors.Length - 1 ? 0 : i + 1;
            Helper.Instance.WaitAndDo(RoadColorDuration + .01f, () => LoopRoadColor(i));
        }
    }
}
