/*
 * Reads and writes the mute flag in its own save file; a missing or unreadable file leaves Muted
 * false.
 */
using UnityEngine;
using GameHelper.FileUtils;

namespace TapTraffic.SavedData
{
    public class GameSettings
    {
        private static string FileName = "setting.ank";
        public static bool Muted { get; private set; }

        public static void Save()
        {
            // Save writes SoundManager.Muted rather than this class's Muted, which only Load sets.
            GameSaveFile.Save(FileName, new GameSaveArray(SoundManager.Muted));
        }

        public static void Load()
        {
            GameSaveFile.Load(FileName, out GameSaveArray array);

            if (array != null)
            {
                Muted = (bool)array.Get(0);
            }
            else
            {
                Muted = false;
            }
        }
    }
}
