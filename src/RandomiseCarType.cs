using GameHelper;
using UnityEngine;

namespace TapTraffic
{
    /// <summary>
    /// Sits beside GameManager and decides by chance, for each car on a counting path, whether it
    /// is a VIP or will break down on the road.
    /// </summary>
    public class RandomiseCarType : MonoBehaviour
    {
        [SerializeField, Range(0, 1f)]
        float VIPChance = .1f;
        [SerializeField, Range(0, 1f)]
        float BreakdownChance = .1f;
        /// <summary>
        /// Seconds of driving before a chosen car breaks down.
        /// </summary>
        [SerializeField, MinMax(0f, 10f)]
        Helper.Range BreakdownDelay = new Helper.Range(1f, 3f);

        public void TestCar(Cars c)
        {
            if (c.CanBeVIP && Random.value < VIPChance)
                c.SetVIP();
            else if (Random.value < BreakdownChance)
                c.BreakDownAfter(Random.Range(BreakdownDelay.Minimum, BreakdownDelay.Maximum));
        }
    }
}
