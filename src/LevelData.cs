/*
 * Per-level asset holding a location label, its car spawn data and how many delivered cars
 * complete it (default 20).
 */
using UnityEngine;

namespace TapTraffic
{
    [CreateAssetMenu(fileName = "LevelData", menuName = "TapTraffic/Create Level Data")]
    public class LevelData : ScriptableObject
    {
        public string Location;

        public CarsSpawnData SpawnData;

        public int CarNeeded = 20;





        public string Goal { get { return string.Format("Safely guide {0} cars to their destination.", CarNeeded); } }
    }
}
