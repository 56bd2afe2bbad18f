// Stand-in for Lean's pool (Lean.LeanPool), written from the game's calls: Spawn reuses a despawned
// copy of the same prefab or instantiates one; Despawn deactivates a copy for reuse.
using System.Collections.Generic;
using GameHelper;
using UnityEngine;

namespace Lean
{
    public static class LeanPool
    {
        static readonly Dictionary<Object, List<Object>> _despawned = new Dictionary<Object, List<Object>>();
        static readonly Dictionary<Object, Object> _prefabOf = new Dictionary<Object, Object>();

        public static T Spawn<T>(T prefab, Vector3 position, Quaternion rotation) where T : Object
        {
            List<Object> free;
            if (_despawned.TryGetValue(prefab, out free))
            {
                // A copy destroyed with its scene is never handed out again.
                free.RemoveAll(o => o == null);
                if (free.Count > 0)
                {
                    var clone = (T)free[0];
                    free.RemoveAt(0);
                    var go = GameObjectOf(clone);
                    go.transform.position = position;
                    go.transform.rotation = rotation;
                    go.SetActive(true);
                    return clone;
                }
            }
            var made = Object.Instantiate(prefab, position, rotation);
            _prefabOf[made] = prefab;
            return made;
        }

        public static void Despawn(Object clone, float delay = 0)
        {
            if (delay > 0)
            {
                Helper.Instance.WaitAndDo(delay, () => Despawn(clone));
                return;
            }
            Object prefab;
            if (clone == null || !_prefabOf.TryGetValue(clone, out prefab)) return;
            GameObjectOf(clone).SetActive(false);
            if (!_despawned.ContainsKey(prefab)) _despawned[prefab] = new List<Object>();
            if (!_despawned[prefab].Contains(clone)) _despawned[prefab].Add(clone);
        }

        static GameObject GameObjectOf(Object o) { return o as GameObject ?? ((Component)o).gameObject; }
    }
}
