using UnityEngine;

namespace TapTraffic.MainMenu
{
    public partial class MainMenu_TitleAnimator
    {
        /// <summary>
        /// The road cycles through these after the intro; two or more are needed.
        /// </summary>
        [SerializeField] Color[]                   RoadColors = { Color.white, Color.yellow };
    }
}
