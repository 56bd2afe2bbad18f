/*
 * Keeps one LevelState per level in a static array and saves it to a file after every change.
 * Load, Reset or ResetAfterTutorial must run before SetStar or LevelUnlocked, since the array is
 * null until one of them fills it. A level's state holds both whether it is open and its best star
 * count, converted by ToStarCount and ToLevelState; earning at least one star opens a locked next
 * level.
 */
using UnityEngine;
using GameHelper.FileUtils;

namespace TapTraffic.SavedData
{
    public static class GameProgress
    {
        private static LevelState[] starsForLevels;
        private static string FileName = "progress.ank";
        public static LevelState[] StarsRecevied { get { return starsForLevels; } }
        public static void Save()
        {
            GameSaveFile.Save(FileName, new GameSaveArray(starsForLevels));
        }

        public static void Load(int totalLevels)
        {
            GameSaveFile.Load(FileName, out GameSaveArray array);

            // A null array means no save could be read, so Reset builds a fresh set and writes it
            // at once.
            if (array != null)
            {
                LevelState[] levels = (LevelState[])array[0];

                // When the saved file holds more levels than totalLevels, the array keeps the
                // longer length so no saved entry is dropped; with fewer saved entries, the tail
                // stays at its default, Locked.
                int size = Mathf.Max(totalLevels, levels.Length);

                starsForLevels = new LevelState[size];

                for (int i = 0; i < levels.Length; ++i)
                {
                    starsForLevels[i] = levels[i];
                }
            }
            else
            {
                Reset(totalLevels);
            }
        }

        public static void Reset(int levelCount)
        {
            starsForLevels = new LevelState[levelCount];
            for (int i = 0; i < starsForLevels.Length; ++i)
                starsForLevels[i] = LevelState.ZeroStar;

            Save();
        }

        public static void ResetAfterTutorial(int levelCount)
        {
            starsForLevels = new LevelState[levelCount];
            // SetStar stores three stars on level 0, opens level 1 and saves; the loop then locks
            // everything from index 2 and saves again.
            SetStar(0, 3);
            for (int i = 2; i < starsForLevels.Length; ++i)
                starsForLevels[i] = LevelState.Locked;

            Save();
        }


        public static void SetStar(int index, int star)
        {
            // Only a better result is kept: replaying a three-star level for one star leaves the
            // stored three in place, though the save still runs.
            if (ToStarCount(StarsRecevied[index]) < star)
            {
                StarsRecevied[index] = ToLevelState(star);
                Debug.Log("Saved : " + StarsRecevied[index] + " for Level " + index);
            }
            if (star > 0)
                if (index + 1 < StarsRecevied.Length)
                    if (StarsRecevied[index + 1] == LevelState.Locked)
                        StarsRecevied[index + 1] = LevelState.ZeroStar;
            Save();
        }

        public static bool LevelUnlocked(int level)
        {
            return StarsRecevied[level] != LevelState.Locked;
        }

        /// <summary>
        /// Inverse of ToLevelState: ToLevelState(3) gives state value 4, and ToStarCount turns 4
        /// back into 3.
        /// </summary>
        public static int ToStarCount(LevelState state)
        {
            return ((int)state - 1);
        }

        public static LevelState ToLevelState(int stars)
        {
            return (LevelState)stars + 1;
        }
    }
}
