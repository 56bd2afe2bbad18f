using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// Starts the game as Unity would, from scene 0 of the build list, and plays it from the
    /// commands typed on standard input, one a line. The first argument is the save folder.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Scenes.Setup(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("TAPTRAFFIC_SAVE") ?? "save");
            SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("Loaded scene " + scene.buildIndex + ": " + scene.path);
            SceneManager.LoadScene(Scenes.Logo);
            var player = new Player();
            player.Wait(Player.Frame);
            Console.WriteLine("Commands: wait S, tap X Y, click NAME, scroll N, show");
            string line;
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                player.Run(line);
            }
        }
    }
}
