/*
 * Fades one music track's volume from its current level to a target over a duration, then calls an
 * optional callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameHelper.Sound;

namespace TapTraffic
{
    public class FadeSound : MonoBehaviour
    {


        public void StartFade(int id, float finalVolume, float duration, Action onCompletedCallback = null, bool ignoreTimeScale = false)
        {
            // An id of -1 starts nothing and never invokes the callback.
            if (id == -1)
                return;

            // Stopping earlier coroutines lets a new fade replace one still running.
            StopAllCoroutines();
            StartCoroutine(Fade(id, finalVolume, duration, onCompletedCallback, ignoreTimeScale));
        }


        IEnumerator Fade(int id, float finalVolume, float duration, Action onCompletedCallback = null, bool ignoreTimeScale = false)
        {
            float time = 0;
            float start = GameHelper.Sound.SoundManager.Instance.GetVolume(id, GameSoundType.Music);

            // WaitWhile runs this each frame. It sets the volume first, then advances time as a
            // 0..1 fraction; for example, duration 2 at 60 fps adds about 0.008 per frame.
            System.Func<bool> test = () =>
            {
                GameHelper.Sound.SoundManager.Instance.SetVolume(Mathf.Lerp(start, finalVolume, time), id, GameSoundType.Music);


                time += (ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) / duration;


                return time < 1;
            };

            yield return new WaitWhile(test);


            // The last lerp ran with time below 1, so the exact target is set here.
            GameHelper.Sound.SoundManager.Instance.SetVolume(finalVolume, id, GameSoundType.Music);

            if (onCompletedCallback != null)
                onCompletedCallback();

        }

    }
}
