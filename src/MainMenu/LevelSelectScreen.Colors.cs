/*
 * Inspector colours for the level buttons: by default white at 40% alpha for dull, opaque white
 * for bright.
 */
using UnityEngine;

namespace TapTraffic.MainMenu
{
    public partial class LevelSelectScreen
    {
        [SerializeField, Header("Level Button Colors")] Color DullLevelButton = new Color(1, 1, 1, .4f);
        [SerializeField]                                 Color BrightLevelButton = Color.white;
    }
}
