/*
 * Checks GameProgress's saved star list and EndGameInfo's result without loading a scene, each
 * test starting from GameTest's new save folder.
 */
using TapTraffic;
using TapTraffic.SavedData;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ProgressTests : GameTest
    {
        [Fact]
        public void StarsSurviveASaveAndLoad()
        {
            GameProgress.Reset(4);
            GameProgress.SetStar(1, 2);

            // With no save in this folder, Load(4) gives four ZeroStar entries.
            Application.persistentDataPath = SaveFolder + "-empty";
            GameProgress.Load(4);
            Assert.Equal(new[] { LevelState.ZeroStar, LevelState.ZeroStar, LevelState.ZeroStar, LevelState.ZeroStar }, GameProgress.StarsRecevied);

            Application.persistentDataPath = SaveFolder;
            // Loading 6 from the real folder keeps the four saved entries and fills the two extra
            // levels as Locked.
            GameProgress.Load(6);
            Assert.Equal(new[] { LevelState.ZeroStar, LevelState.TwoStar, LevelState.ZeroStar, LevelState.ZeroStar, LevelState.Locked, LevelState.Locked },
                GameProgress.StarsRecevied);
            // Dispose deletes only SaveFolder, so the second folder is removed here.
            System.IO.Directory.Delete(SaveFolder + "-empty", true);
        }

        [Fact]
        public void SetStarOnlyRaisesAndUnlocksTheNextLevel()
        {
            GameProgress.ResetAfterTutorial(4);
            Assert.Equal(new[] { LevelState.ThreeStar, LevelState.ZeroStar, LevelState.Locked, LevelState.Locked }, GameProgress.StarsRecevied);

            GameProgress.SetStar(1, 0);
            // Zero stars on Level1 do not unlock Level2.
            Assert.False(GameProgress.LevelUnlocked(2));

            GameProgress.SetStar(1, 3);
            // A lower star count after three leaves three, and only the next level, Level2, is
            // unlocked.
            GameProgress.SetStar(1, 1);
            Assert.Equal(LevelState.ThreeStar, GameProgress.StarsRecevied[1]);
            Assert.True(GameProgress.LevelUnlocked(2));
            Assert.False(GameProgress.LevelUnlocked(3));
        }

        [Fact]
        public void EndStatusFollowsTargetThenCrossesThenVip()
        {
            // The same 2 of 5 crossed gives Failure with 4 and 6 but VIPCrashed with 1 and 0, and
            // GetCarCrossed shows the first two numbers as "2 / 5".
            Assert.Equal(EndGameInfo.EndGameStatus.Success, new EndGameInfo(5, 5, 0, 1, true, false).Status);
            Assert.Equal(EndGameInfo.EndGameStatus.Failure, new EndGameInfo(2, 5, 4, 6, true, false).Status);
            Assert.Equal(EndGameInfo.EndGameStatus.VIPCrashed, new EndGameInfo(2, 5, 1, 0, true, false).Status);
            Assert.Equal("2 / 5", new EndGameInfo(2, 5, 1, 0, true, false).GetCarCrossed());
        }
    }
}
