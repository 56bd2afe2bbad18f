/*
 * Coordinates spawning across the Path components on its direct children, marking each one
 * controlled in Awake so the paths do not spawn cars themselves. From Start, a single timer chain
 * creates one car at a time. A free path gets a car, and the next attempt goes to a random path
 * after a random delay. A full path makes the chain try another index immediately. After as many
 * full paths in a row as there are paths, it waits a random delay instead.
 */
using System;
using GameHelper;
using UnityEngine;

namespace TapTraffic
{
    public class PathGroup : MonoBehaviour
    {
        private Path[] childs;

        [SerializeField][MinMax(0f, 20f)] private Helper.Range SpawnDelay;
        /// <summary>
        /// Full paths met in a row; reset when a car is created or the retries run out.
        /// </summary>
        private int _pathTestCount;

        private void Awake()
        {
            childs = new Path[transform.childCount];
            for (int x = 0; x < childs.Length; ++x)
            {
                childs[x] = transform.GetChild(x).GetComponent<Path>();
                childs[x].IsControlled = true;
            }
        }

        private void Start()
        {
            CreateCar(0, 0);
        }

        // Create a car after delay seconds
        private void CreateCar(int pathIndex, float waitTime)
        {
            Helper.Instance.WaitAndDo(waitTime, () =>
            {
                if (!GameManager.Instance.LevelActive)
                {
                    return;
                }

                if (!childs[pathIndex].IsFull)
                {
                    childs[pathIndex].CreateCar();
                    CreateCar(RandomPath(), RandomTime());
                    _pathTestCount = 0;
                }
                else
                {
                    if (_pathTestCount < childs.Length)
                    {
                        _pathTestCount++;
                        CreateCar(Helper.CycleNumber(pathIndex + 1, 0, childs.Length - 1), 0);
                    }
                    else
                    {
                        CreateCar(RandomPath(), RandomTime());
                        _pathTestCount = 0;
                    }
                }
            });
        }

        //Returns an index from 0 to max child amount.
        public int RandomPath()
        {
            return UnityEngine.Random.Range(0, childs.Length);
        }

        //Returns seconds to start next car from SpawnDelay minimum to maximum.
        public float RandomTime()
        {
            return UnityEngine.Random.Range(SpawnDelay.Minimum, SpawnDelay.Maximum);
        }
    }
}
