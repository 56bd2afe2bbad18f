using System;
using GameHelper;
using UnityEngine;
using UnityEngine.UI;

namespace TapTraffic
{
    /// <summary>
    /// A full-screen image kept across scenes. Every scene change fades it in, switches the scene
    /// under it, then fades it out.
    /// </summary>
    public class ScreenFader : Singleton<ScreenFader>
    {
        public enum FadeType
        {
            FadeIn,
            FadeOut
        }

        [SerializeField] private Image FadeImage;

        /// <summary>
        /// Indexed by Constant.FadeImages: white, purple, green, orange.
        /// </summary>
        [SerializeField] private Color[] FadeColors =
        {
            Color.white, new Color(.4f, .2f, .6f), new Color(.3f, .7f, .3f), new Color(1f, .6f, .2f)
        };

        /// <summary>
        /// Fires once when the running fade ends, and is then cleared.
        /// </summary>
        public static event Action OnCompleted;

        private void Awake()
        {
            Init();
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// FadeIn covers the screen, FadeOut clears it.
        /// </summary>
        public static void StartFade(FadeType type, float duration)
        {
            Image image = Instance.FadeImage;
            Helper.ChangeUIColor(image, Helper.ChangeColorAlpha(image.color, type == FadeType.FadeIn ? 1f : 0f), duration);
            Helper.Instance.WaitAndDo(duration, () =>
            {
                Action completed = OnCompleted;
                OnCompleted = null;
                if (completed != null)
                    completed();
            });
        }

        public void ChangeFadeImage(int index)
        {
            FadeImage.color = Helper.ChangeColorAlpha(FadeColors[index], FadeImage.color.a);
        }
    }
}
