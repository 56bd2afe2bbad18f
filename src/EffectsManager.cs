/*
 * Spawns a pooled green pulse for positive events or a red one otherwise, and despawns it one
 * second later.
 */
using Lean;
using GameHelper;
using UnityEngine;

namespace TapTraffic
{
    public class EffectsManager : Singleton<EffectsManager>
    {
        public Transform PulseRed, PulseGreen;

        public void CreatePulse(Vector3 position,bool positive)
        {
            var t = LeanPool.Spawn(positive ? PulseGreen : PulseRed, position, Quaternion.identity);

            Helper.Instance.WaitAndDo(1, () => LeanPool.Despawn(t, 0));
        }


    }
}
