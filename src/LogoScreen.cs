/*
 * Starts loading the main menu scene in the background with activation held off, then shows each
 * image in Logos in turn. Each logo waits, fades in, holds, fades out and is hidden before
 * ShowLogo calls itself with the next index. After the last logo, the loading image fades in, and
 * only then is the scene allowed to activate. ShowLogo starts at index 0 and reads Logos[0]
 * unguarded, so Logos needs at least one element.
 */
using System.Collections;
using GameHelper;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TapTraffic
{
    public class LogoScreen : MonoBehaviour
    {
        [SerializeField] private float   FadeTime = .5f, WaitTime = .5f;
        [SerializeField] private Image[] Logos;
        [SerializeField] Image           Loading;

        AsyncOperation loadLevel;
        /// <summary>
        /// White with zero alpha. Each image is set to this before it is enabled, so its fade
        /// starts fully transparent.
        /// </summary>
        Color          _clear = new Color(1, 1, 1, 0);

        void Start()
        {
            // The main menu loads while the logos play. Activation is held back until the loading
            // image has faded in.
            loadLevel      = SceneManager.LoadSceneAsync(SceneLoader.MainMenuIndex);
            loadLevel.allowSceneActivation = false;
            Loading.gameObject.SetActive(false);
            StartCoroutine(ShowLogo(0));
        }

        void CheckIfLevelLoaded()
        {
            Loading.color = _clear;
            Loading.gameObject.SetActive(true);
            Helper.ChangeUIColor(Loading, Color.white, FadeTime);
            // Waits one FadeTime so the loading image has finished fading in before the scene is
            // allowed to switch.
            Helper.Instance.WaitAndDo(FadeTime, () => loadLevel.allowSceneActivation = true);
        }

        IEnumerator ShowLogo(int index)
        {
            yield return new WaitForSeconds(WaitTime);

            Logos[index].color = _clear;
            Logos[index].gameObject.SetActive(true);
            Helper.ChangeUIColor(Logos[index], Color.white, FadeTime);
            // With the defaults, each logo takes WaitTime + 2 × (FadeTime + WaitTime) = 0.5 + 1 +
            // 1 = 2.5 seconds before the next one starts.
            yield return new WaitForSeconds(FadeTime + WaitTime);

            Helper.ChangeUIColor(Logos[index], _clear, FadeTime);
            yield return new WaitForSeconds(FadeTime + WaitTime);

            Logos[index].gameObject.SetActive(false);

            if (index < Logos.Length - 1)
                StartCoroutine(ShowLogo(index + 1));
            else CheckIfLevelLoaded();

        }
    }

}
