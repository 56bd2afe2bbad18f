/*
 * Plays the tutorial step by step from a save that knows only the tutorial, checking which text
 * sprite each step shows.
 */
using System.Linq;
using Example;
using GameHelper.FileUtils;
using TapTraffic;
using TapTraffic.SavedData;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TutorialTests : GameTest
    {
        /// <summary>
        /// The shown sprite's name tells which tutorial step is active.
        /// </summary>
        static string Text { get { return Find<SpriteRenderer>("TutorialText").sprite.name; } }

        [Fact]
        public void TutorialRunsItsFiveStepsToNormalPlayAndUnlocksLevel1()
        {
            // An older save that knows the tutorial only: the levels after it are locked.
            GameSaveFile.Save("progress.ank", new GameSaveArray(new[] { LevelState.ZeroStar }));
            // Loads the one-entry save just written, in which Level1 is locked.
            GameManager.LoadData();
            Assert.False(GameProgress.LevelUnlocked(1));

            Load(Scenes.Tutorial);
            // Loading the tutorial scene unlocks Level1 before any play.
            Assert.True(GameProgress.LevelUnlocked(1));
            Player.Wait(6);
            TapLight("Light");
            WaitFor(() => Text == "TutorialText1", 10);

            Player.Wait(5.5f);
            TapLight("Light");
            TapLight("Light");
            WaitFor(() => Text == "TutorialText2", 15);

            TapLight("Light");
            // The light is tapped again only after some car has turned angry.
            WaitFor(() => Object.FindObjectsOfType<Cars>().Any(c => c.CurrentCarStatus == CarStatus.Angry), 15);
            Player.Wait(.5f);
            TapLight("Light");
            WaitFor(() => Text == "TutorialText4", 15);
            // The progress bar is hidden at step four and shown at step five.
            Assert.DoesNotContain("ProgressBar", Player.Show());

            // Every damaged car is tapped to move the tutorial on to its last step.
            foreach (var car in Object.FindObjectsOfType<Cars>().Where(c => c.CurrentCarStatus == CarStatus.Damaged).ToArray())
                TapCar(car);
            WaitFor(() => Text == "TutorialText5", 10);
            Assert.Contains("ProgressBar", Player.Show());
            // The tutorial ends with a score of 0.
            Assert.Equal(0, Object.FindObjectOfType<GameManager>().Score);
        }
    }
}
