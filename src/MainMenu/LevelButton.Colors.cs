using UnityEngine;

namespace TapTraffic.MainMenu
{
    public partial class LevelButton
    {
        /// <summary>
        /// City name colours for the other levels and the selected one, set by LevelSelectScreen.
        /// </summary>
        public static Color Dull, Bright;
    }
}
