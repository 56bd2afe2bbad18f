/*
 * Small shared helpers: WaitingClass is a timer that is advanced by calling Update every frame,
 * and the extension methods test array membership, replace a colour's alpha and compute a vector's
 * angle.
 */
using System;
using UnityEngine;

namespace TapTraffic
{
    public static class UtilityMethods
    {
        [Serializable] public class WaitingClass
        {
            public WaitingClass(float time)
            {
                FinishTime = time;
            }

            /// <summary>
            /// time and Done already start at 0 and false, so Reset here only makes that explicit.
            /// </summary>
            public WaitingClass(float time, Action task)
            {
                FinishTime = time;
                OnFinish   = task;
                Reset();
            }

            float time;

            public float FinishTime { get; private set; }
            public bool Done { get; private set; }

            public Action OnFinish { get; set; }

            /// <summary>
            /// The check comes before deltaTime is added, so with FinishTime 0 the OnFinish
            /// callback fires on the first call. Done blocks repeats until Reset.
            /// </summary>
            public void Update()
            {
                if(Done)return;
                if (!Done && time >= FinishTime)
                {
                    Done = time >= FinishTime;
                    if (OnFinish != null)
                        OnFinish();
                }

                time += Time.deltaTime;
            }

            public void Reset()
            {
                time = 0;
                Done = false;
            }

            /// <summary>
            /// The callback fires on the next Update, not here.
            /// </summary>
            public void FinishNow()
            {
                time = FinishTime;
            }
        }

        #region Global Methods

        /// <summary>
        /// Calls Equals on each element, so a null element throws.
        /// </summary>
        public static bool InArray <T>(this T main, params T[] array)
        {
            for (int i = 0; i < array.Length; i++)
                if (array[i].Equals(main)) return true;

            return false;
        }

        public static Color SetAlpha(this Color c, float a)
        {
            c.a = a;
            return c;
        }

        /// <summary>
        /// Returns radians unless inDegree is set. For example, (0, 1) gives π/2, or 90 in degrees.
        /// </summary>
        public static float CalculateAngle(Vector2 dir, bool inDegree = false) { return Mathf.Atan2(dir.y, dir.x) * (inDegree ? Mathf.Rad2Deg : 1); }

        #endregion

    }

}
