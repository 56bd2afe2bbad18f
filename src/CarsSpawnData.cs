/*
 * Asset naming the main car prefab plus extra car prefabs, each with a 0..1 chance that
 * GameManager.CreateCar rolls against.
 */
using UnityEngine;

namespace TapTraffic
{
    [CreateAssetMenu(fileName = "CarSpawnData1", menuName = "TapTraffic/Create Spawn Data")]
    public class CarsSpawnData : ScriptableObject
    {

        public Cars Main;

        [System.Serializable]
        public struct Other
        {
            public Cars Prefab;
            [Range(0, 1f)]
            public float Probabilty;

            /// <summary>
            /// Inspector label is prefab name and chance; without a prefab the default struct name
            /// is used.
            /// </summary>
            public override string ToString()
            {
                if (Prefab != null)
                    return string.Format("{0}({1})", Prefab.name, Probabilty);
                else
                    return base.ToString();
            }
        };
        public Other[] otherCars;
    }
}
