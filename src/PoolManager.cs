/*
 * A lazily created holder for car object pools. CreateCarPool registers a pool and stores its id
 * in creation order. CreateCar spawns from the pool at that list position.
 */
using System.Collections.Generic;
using UnityEngine;
using GameHelper.Pooling;

namespace TapTraffic
{
    public class PoolManager : MonoBehaviour
    {
        private static PoolManager _instance;


        List<int> CarsID;
        public static PoolManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    // First access without an instance builds a new GameObject carrying this
                    // component.
                    _instance = new GameObject("TapTraffic.GamePool").AddComponent<PoolManager>();
                }

                return _instance;
            }
            private set
            {
                _instance = value;
            }
        }

        private void OnEnable()
        {
            // A second PoolManager destroys only its own component, not its GameObject.
            if (_instance != null && _instance != this)
                Destroy(this);
        }

        private void Start()
        {
            // Passing the component keeps its whole GameObject across scene loads.
            DontDestroyOnLoad(this);
        }
        public void CreateCarPool(Cars car, int size)
        {
            if (CarsID == null)
                CarsID = new List<int>();

            CarsID.Add(ObjectPool.CreatePool(car, size));
        }

        public Cars CreateCar(int index, Vector3 position, Quaternion rotation)
        {
            // Index 0 is the first pool created.
            return ObjectPool.CreateObject<Cars>(CarsID[index], position, rotation);
        }

        public void DestoryCar(Cars car)
        {
        }
    }
}
