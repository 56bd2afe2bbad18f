using System;
using System.Linq;
using Example;
using TapTraffic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test plays the example's scenes from a new save folder, with a fixed random seed.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly Player Player = new Player();
        protected readonly string SaveFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "traffic-game-" + Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            Scenes.Setup(SaveFolder);
            Host.Reset();
            UnityEngine.Random.InitState(1);
            GameManager.LoadData();
        }

        public void Dispose()
        {
            var errors = Host.Errors.ToArray();
            Host.Reset();
            if (System.IO.Directory.Exists(SaveFolder))
                System.IO.Directory.Delete(SaveFolder, true);
            Assert.Empty(errors);
        }

        protected static int ActiveScene { get { return SceneManager.GetActiveScene().buildIndex; } }

        /// <summary>
        /// Loads a scene as the editor's play button does, and runs its first frame.
        /// </summary>
        protected void Load(int scene)
        {
            SceneManager.LoadScene(scene);
            Player.Wait(2 * Player.Frame);
        }

        /// <summary>
        /// Loads a level and presses Start on its goal screen.
        /// </summary>
        protected void Play(int scene)
        {
            Load(scene);
            Assert.True(Player.Click("Start"));
            Player.Wait(.6f);
        }

        /// <summary>
        /// Runs frames until the condition holds; fails after max seconds.
        /// </summary>
        protected void WaitFor(Func<bool> condition, float max = 30)
        {
            for (float t = 0; !condition(); t += Player.Frame)
            {
                Assert.True(t < max, "timed out");
                Player.Wait(Player.Frame);
            }
        }

        protected static T Find<T>(string name) where T : Component
        {
            return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);
        }

        protected static Cars[] CarsOn(string path)
        {
            return UnityEngine.Object.FindObjectsOfType<Cars>().Where(c => c.CurrentPath != null && c.CurrentPath.name == path).ToArray();
        }

        protected static string AnimState(string name)
        {
            return Find<Animator>(name).State;
        }

        protected void TapLight(string name)
        {
            var at = Find<TrafficLight>(name).transform.position;
            Player.Tap(at.x, at.y);
        }

        protected void TapCar(Cars car)
        {
            Player.Tap(car.transform.position.x, car.transform.position.y);
        }
    }
}
