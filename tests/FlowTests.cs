/*
 * Drives the example game through its menus and levels as a player would, checking the result of
 * each step. Each test loads a scene with the GameTest helpers, clicks named UI objects or taps
 * lights, then asserts on the scene index, GameManager state or the text that Player.Show returns.
 * OpenLevelList and CompleteLevel are the shared routes to the level list and to the end screen.
 * The fixed waits between steps give transitions time to finish, so a following Click or Show
 * finds its objects.
 */
using Example;
using GameHelper;
using TapTraffic;
using TapTraffic.SavedData;
using TMPro;
using UnityEngine;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The player's way through the menus and levels, one job a test.
    /// </summary>
    public class FlowTests : GameTest
    {
        /// <summary>
        /// Read again on every use rather than cached, so a test can keep the value from before a
        /// scene reload and compare it with the value after.
        /// </summary>
        static GameManager Game { get { return Singleton<GameManager>.Instance; } }

        /// <summary>
        /// Find returns null when no component has this name, so a missing object throws here
        /// instead of failing an assert.
        /// </summary>
        static string Text(string name)
        {
            return Find<TextMeshProUGUI>(name).text;
        }

        /// <summary>
        /// The main menu after its intro, with the level list shown.
        /// </summary>
        void OpenLevelList()
        {
            Load(Scenes.Menu);
            // The menu intro needs about 2.5 seconds; Click's result is asserted so a click that
            // found nothing fails at this step.
            Player.Wait(2.5f);
            Assert.True(Player.Click("Play"));
            // Gives the list time to appear before callers read Show or click LevelPlay.
            Player.Wait(3);
        }

        /// <summary>
        /// Plays a level through with its first light held green.
        /// </summary>
        void CompleteLevel(int scene, string light)
        {
            Play(scene);
            // The first tap opens the light and the second holds it green, so every car can cross
            // and the level can end.
            TapLight(light);
            TapLight(light);
            // Allows up to 60 seconds for the level to end, then 4 more seconds for the end screen
            // to appear.
            WaitFor(() => !Game.LevelActive, 60);
            Player.Wait(4);
        }

        [Fact]
        public void LogosPlayThenTheMainMenuOpens()
        {
            Load(Scenes.Logo);
            Player.Wait(1.5f);
            // After 1.5 seconds the first logo is expected among the shown objects.
            Assert.Contains("Logo1", Player.Show());
            // The logo scene moves on to the menu without input; this waits for it for up to 10
            // seconds.
            WaitFor(() => ActiveScene == Scenes.Menu, 10);
            Player.Wait(2.5f);
            // The string includes its two leading spaces, which must match Show's output exactly.
            Assert.Contains("  Play sprite", Player.Show());
        }

        [Fact]
        public void PlayLeadsToTheLevelList()
        {
            OpenLevelList();
            var shown = Player.Show();
            // The list shows the tutorial and both levels by name.
            Assert.Contains("CityName text \"Tutorial\"", shown);
            Assert.Contains("CityName text \"Tokyo\"", shown);
            Assert.Contains("CityName text \"Paris\"", shown);
            Assert.Contains("LevelPlay", shown);
        }

        [Fact]
        public void GoalScreenShowsTheLevelsLocationAndGoal()
        {
            OpenLevelList();
            // Scrolling one entry moves from the tutorial to Tokyo, so LevelPlay opens Level1.
            Player.Scroll(1);
            Assert.True(Player.Click("LevelPlay"));
            WaitFor(() => ActiveScene == Scenes.Level1, 5);
            Player.Wait(1);
            Assert.Equal("Tokyo", Text("Country"));
            // Level1's goal asks for 3 cars.
            Assert.Equal("Safely guide 3 cars to their destination.", Text("Goal"));
            Assert.Contains("Start", Player.Show());
        }

        [Fact]
        public void GoalScreenBlursTheLevelBeforeTheMenusStart()
        {
            // Unity may run the goal screen's Start first: it blurs right after the scene's Awake.
            UnityEngine.SceneManagement.SceneManager.LoadScene(Scenes.Level1);
            // Runs a single frame so the blur is requested before the rest of the scene has run.
            Player.Wait(Player.Frame);
            Singleton<InGameMenu>.Instance.ActivateBlur(true);
            // The blur material's size is expected to be 3 once blurring is on.
            Assert.Equal(3f, Find<UnityEngine.UI.Image>("Blur").material.GetFloat("_Size"));
        }

        [Fact]
        public void StartBeginsPlay()
        {
            Load(Scenes.Level1);
            var goal = Object.FindObjectOfType<GoalScreen>();
            // No paths exist before Start, and cars exist once play has run for a second.
            Assert.Empty(Object.FindObjectsOfType<Path>());
            Assert.True(Player.Click("Start"));
            // The goal screen is hidden by the click itself, before any frame runs.
            Assert.False(goal.gameObject.activeSelf);
            Player.Wait(1);
            Assert.True(Game.LevelActive);
            Assert.NotEmpty(Object.FindObjectsOfType<Cars>());
            Assert.Contains("City text \"Tokyo\"", Player.Show());
        }

        [Fact]
        public void PauseStopsTheGameAndContinueResumesIt()
        {
            Play(Scenes.Level1);
            Assert.True(Player.Click("Pause"));
            var car = Object.FindObjectOfType<Cars>();
            // While paused, a car's position must stay the same over one second; half a second
            // after Continue it must have moved.
            var at = car.transform.position;
            Player.Wait(1);
            Assert.Equal(at, car.transform.position);
            Assert.Contains("Continue", Player.Show());

            Assert.True(Player.Click("Continue"));
            Player.Wait(.5f);
            Assert.NotEqual(at, car.transform.position);
            Assert.DoesNotContain("Continue", Player.Show());
        }

        [Fact]
        public void RestartFromThePauseMenuReloadsTheLevel()
        {
            Play(Scenes.Level1);
            var before = Game;
            Player.Click("Pause");
            Assert.True(Player.Click("Restart"));
            // A new, non-null GameManager shows the scene was reloaded; the null check covers the
            // frames between unloading and the new scene's objects.
            WaitFor(() => Game != before && Game != null, 5);
            Player.Wait(1);
            Assert.Equal(Scenes.Level1, ActiveScene);
            // Restart was clicked from the pause menu, yet the reloaded level must run at normal
            // speed.
            Assert.Equal(1f, Time.timeScale);
            Assert.Contains("Start", Player.Show());
        }

        [Fact]
        public void LevelSelectFromThePauseMenuOpensTheListOnThisLevel()
        {
            Play(Scenes.Level1);
            Player.Click("Pause");
            Assert.True(Player.Click("LevelSelect"));
            WaitFor(() => ActiveScene == Scenes.Menu, 5);
            Player.Wait(3);
            // Index 1 is the Tokyo entry, the level just left.
            Assert.Equal(1, Object.FindObjectOfType<UIVerticalScroller>().SelectedIndex);
            Assert.True(Player.Click("LevelPlay"));
            WaitFor(() => ActiveScene == Scenes.Level1, 5);
        }

        [Fact]
        public void MainMenuFromThePauseMenuOpensTheMenuWithoutTheList()
        {
            Play(Scenes.Level1);
            Player.Click("Pause");
            Assert.True(Player.Click("MainMenu"));
            WaitFor(() => ActiveScene == Scenes.Menu, 5);
            Player.Wait(3);
            var shown = Player.Show();
            Assert.Contains("  Play sprite", shown);
            // The main menu is expected without the level list.
            Assert.DoesNotContain("LevelPlay", shown);
        }

        [Fact]
        public void EndScreenShowsStarsAndCounts()
        {
            CompleteLevel(Scenes.Level2, "LightLanes");
            var shown = Player.Show();
            Assert.Contains("EndTitle text \"Completed!\"", shown);
            // All 3 drivers cross with no angry cars and no accidents, which earns three stars.
            Assert.Contains("Drivers text \"Drivers : 3 / 3\"", shown);
            Assert.Contains("Angry text \"Angry : 0\"", shown);
            Assert.Contains("Accidents text \"Accident : 0\"", shown);
            Assert.Contains("Star3 sprite Star3 alpha 1 [StarSuccess]", shown);
            // StarsRecevied is indexed by level number, so index 2 is Level2.
            Assert.Equal(LevelState.ThreeStar, GameProgress.StarsRecevied[2]);
        }

        [Fact]
        public void PlayAgainReloadsTheLevel()
        {
            CompleteLevel(Scenes.Level1, "LightA");
            var before = Game;
            Assert.True(Player.Click("PlayAgain"));
            WaitFor(() => Game != before && Game != null, 5);
            Assert.Equal(Scenes.Level1, ActiveScene);
        }

        [Fact]
        public void NextOpensTheNextLevel()
        {
            CompleteLevel(Scenes.Level1, "LightA");
            Assert.True(Player.Click("Next"));
            WaitFor(() => ActiveScene == Scenes.Level2, 5);
            Player.Wait(1);
            Assert.Equal("Paris", Text("Country"));
        }

        [Fact]
        public void LevelSelectFromTheEndScreenOpensTheList()
        {
            CompleteLevel(Scenes.Level1, "LightA");
            Assert.True(Player.Click("EndLevelSelect"));
            WaitFor(() => ActiveScene == Scenes.Menu, 5);
            Player.Wait(3);
            Assert.Contains("LevelPlay", Player.Show());
        }

        [Fact]
        public void NextOnTheLastLevelShowsGameCompleteThenTheMainMenu()
        {
            CompleteLevel(Scenes.Level2, "LightLanes");
            Assert.True(Player.Click("Next"));
            // The game complete page cannot be closed at once; 1.5 seconds later it is shown and
            // its close button works.
            Assert.False(Player.Click("GameCompletePageClose"));
            Player.Wait(1.5f);
            Assert.Contains("GameCompletePageImage", Player.Show());
            Assert.True(Player.Click("GameCompletePageClose"));
            WaitFor(() => ActiveScene == Scenes.Menu, 5);
        }

        [Fact]
        public void RushHourShowsItsPageWhileLockedAndStartsExpertModeAfterThreeStars()
        {
            Load(Scenes.Level1);
            // With Level1 below three stars, Rush Hour only opens its page, and ChaosMode stays
            // off.
            Assert.True(Player.Click("RushHour"));
            Player.Wait(1.5f);
            Assert.Contains("RushHourPageImage", Player.Show());
            Assert.True(Player.Click("RushHourPageClose"));
            Player.Wait(1.5f);
            Assert.DoesNotContain("RushHourPageImage", Player.Show());
            Assert.False(Game.ChaosMode);

            // Giving Level1 three stars and reloading lets Rush Hour start chaos mode, with every
            // car a VIP.
            GameProgress.SetStar(1, 3);
            Load(Scenes.Level1);
            Assert.True(Player.Click("RushHour"));
            Player.Wait(1);
            Assert.True(Game.ChaosMode);
            Assert.All(Object.FindObjectsOfType<Cars>(), c => Assert.Equal(CarStatus.VIP, c.CurrentCarStatus));
        }

        [Fact]
        public void QuitEndsTheRun()
        {
            Load(Scenes.Menu);
            Player.Wait(2.5f);
            // Run returning false is taken as the program ending after the Quit click.
            Assert.False(Player.Run("click Quit"));
        }
    }
}
