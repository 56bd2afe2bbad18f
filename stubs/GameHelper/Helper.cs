// Stand-in for the GameHelper library: Singleton, Helper (waits, colour tweens and small helpers)
// and the MinMax attribute, written from the game's calls to them.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameHelper
{
    /// <summary>Instance is the one that Init() registered while it lives, else the one found in the
    /// loaded scenes, else null.</summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null) _instance = FindObjectOfType<T>();
                return _instance;
            }
        }

        protected void Init() { _instance = this as T; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MinMaxAttribute : PropertyAttribute
    {
        public MinMaxAttribute(float min, float max) { }
    }

    /// <summary>Runs waits and tweens on an object made in the active scene, gone with it.</summary>
    public class Helper : MonoBehaviour
    {
        [Serializable]
        public struct Range
        {
            public float Minimum, Maximum;

            public Range(float minimum, float maximum) { Minimum = minimum; Maximum = maximum; }
        }

        static Helper _instance;
        readonly Dictionary<object, Coroutine> _tweens = new Dictionary<object, Coroutine>();

        public static Helper Instance
        {
            get
            {
                if (_instance == null) _instance = new GameObject("GameHelper.Helper").AddComponent<Helper>();
                return _instance;
            }
        }

        /// <summary>Runs action after seconds of scaled time; 0 means the next frame.</summary>
        public void WaitAndDo(float seconds, Action action) { StartCoroutine(Wait(new WaitForSeconds(seconds), action)); }

        public void WaitUntil(Func<bool> condition, Action action) { StartCoroutine(Wait(new UnityEngine.WaitUntil(condition), action)); }

        /// <summary>Runs action once condition turns false.</summary>
        public void WaitWhile(Func<bool> condition, Action action) { StartCoroutine(Wait(new UnityEngine.WaitWhile(condition), action)); }

        IEnumerator Wait(object instruction, Action action)
        {
            yield return instruction;
            action();
        }

        /// <summary>Moves apply from 0 to 1 over duration of scaled time after delay, then calls done.
        /// A new tween on the same target replaces the old one; with no time at all it runs at once.</summary>
        internal static void Tween(object target, float delay, float duration, Action<float> apply, Action done = null)
        {
            Coroutine running;
            if (Instance._tweens.TryGetValue(target, out running)) Instance.StopCoroutine(running);
            if (delay <= 0 && duration <= 0)
            {
                apply(1);
                if (done != null) done();
                return;
            }
            Instance._tweens[target] = Instance.StartCoroutine(Instance.Run(target, delay, duration, apply, done));
        }

        IEnumerator Run(object target, float delay, float duration, Action<float> apply, Action done)
        {
            if (delay > 0) yield return new WaitForSeconds(delay);
            for (float t = 0; t < duration; t += Time.deltaTime)
            {
                if (target is UnityEngine.Object o && o == null) yield break;
                apply(t / duration);
                yield return null;
            }
            _tweens.Remove(target);
            apply(1);
            if (done != null) done();
        }

        public static void ChangeUIColor(Graphic graphic, Color color, float duration)
        {
            Color from = graphic.color;
            Tween(graphic, 0, duration, t => graphic.color = Color.Lerp(from, color, t));
        }

        public static void ChangeSpriteColor(SpriteRenderer renderer, Color color, float duration)
        {
            Color from = renderer.color;
            Tween(renderer, 0, duration, t => renderer.color = Color.Lerp(from, color, t));
        }

        public static Color ChangeColorAlpha(Color color, float alpha)
        {
            color.a = alpha;
            return color;
        }

        /// <summary>Wraps value into min..max: one past max gives min, one below min gives max.</summary>
        public static int CycleNumber(int value, int min, int max)
        {
            if (value > max) return min;
            if (value < min) return max;
            return value;
        }

        public static T SelectRandom<T>(T[] array)
        {
            return array == null || array.Length == 0 ? default(T) : array[UnityEngine.Random.Range(0, array.Length)];
        }
    }
}

// The game imports these two namespaces and uses nothing in them; a namespace exists only through a type.
namespace GameHelper.Extra
{
    internal static class Placeholder { }
}

namespace BGOverlaps
{
    internal static class Placeholder { }
}
