// Stand-in for Pixelplacement's Tween, written from the game's calls: a colour and a shader float,
// tweened after a delay on GameHelper's Helper, with the callbacks the game passes.
using System;
using GameHelper;
using UnityEngine;
using UnityEngine.UI;

namespace Pixelplacement
{
    public static class Tween
    {
        public enum LoopType { None, Loop, PingPong }

        public static void Color(Graphic target, UnityEngine.Color endValue, float duration, float delay)
        {
            UnityEngine.Color from = target.color;
            Helper.Tween(target, delay, duration, t => target.color = UnityEngine.Color.Lerp(from, endValue, t));
        }

        /// <summary>Only LoopType.None is played.</summary>
        public static void ShaderFloat(Material target, string propertyName, float endValue, float duration, float delay,
            AnimationCurve easeCurve = null, LoopType loop = LoopType.None, Action startCallback = null, Action completeCallback = null)
        {
            float from = target.GetFloat(propertyName);
            bool started = false;
            Helper.Tween(target, delay, duration, t =>
            {
                if (!started && startCallback != null) startCallback();
                started = true;
                target.SetFloat(propertyName, Mathf.Lerp(from, endValue, t));
            }, completeCallback);
        }
    }
}
