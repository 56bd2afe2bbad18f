// Stand-in for the GameHelper library's object pool (GameHelper.Pooling), written from the game's
// calls: a pool of inactive copies of a prefab in the active scene, grown on demand.
using System.Collections.Generic;
using UnityEngine;

namespace GameHelper.Pooling
{
    public static class ObjectPool
    {
        static readonly List<(Component prefab, List<Component> copies)> _pools = new List<(Component, List<Component>)>();

        public static int CreatePool(Component prefab, int size)
        {
            var copies = new List<Component>();
            for (int i = 0; i < size; i++)
            {
                var copy = Object.Instantiate(prefab);
                copy.gameObject.SetActive(false);
                copies.Add(copy);
            }
            _pools.Add((prefab, copies));
            return _pools.Count - 1;
        }

        /// <summary>Hands out an inactive copy, or makes a new one when every copy is in use.</summary>
        public static T CreateObject<T>(int id, Vector3 position, Quaternion rotation) where T : Component
        {
            var pool = _pools[id];
            pool.copies.RemoveAll(c => c == null);
            foreach (var c in pool.copies)
                if (!c.gameObject.activeSelf)
                {
                    c.transform.position = position;
                    c.transform.rotation = rotation;
                    c.gameObject.SetActive(true);
                    return (T)c;
                }
            var made = Object.Instantiate(pool.prefab, position, rotation);
            pool.copies.Add(made);
            return (T)made;
        }
    }
}
