/*
 * Maps level numbers to build scene indices and wraps SceneManager loads in single mode, which
 * replaces the current scene. Levels begin right after the main menu, so level n sits at scene n +
 * ExtraLevel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TapTraffic
{
    public static class SceneLoader
    {
        public static readonly int MainMenuIndex = 1;
        /// <summary>
        /// With MainMenuIndex 1 this is 2: level 0 loads scene 2, and FromSceneToLevel on the menu
        /// scene gives -1.
        /// </summary>
        public static readonly int ExtraLevel = MainMenuIndex + 1;

        public static int LoadedSceneIndex = -1;
        /// <summary>
        /// Loads a scene in a non-additive manner.
        /// </summary>
        public static void LoadSceneNonAdditive(int sceneIndex)
        {
            SceneManager.LoadScene(sceneIndex);
        }

        public static void LoadScene(int sceneIndex)
        {
            SceneManager.LoadScene(sceneIndex, LoadSceneMode.Single);
        }

        public static void LoadLevel(int levelIndex)
        {
            LoadScene(FromLevelToScene(levelIndex));
        }

        public static AsyncOperation LoadSceneAsync(int sceneIndex)
        {
            return SceneManager.LoadSceneAsync(sceneIndex, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadLevelAsync(int levelIndex)
        {
            return LoadSceneAsync(FromLevelToScene(levelIndex));
        }

        public static int CurrentSceneIndex { get { return SceneManager.GetActiveScene().buildIndex; } }
        public static int CurrentLevelIndex { get { return FromSceneToLevel(CurrentSceneIndex); } }
        public static int TotalScenes { get { return SceneManager.sceneCountInBuildSettings; } }

        public static int FromSceneToLevel(int sceneIndex)
        {
            return sceneIndex - ExtraLevel;
        }

        public static int FromLevelToScene(int levelIndex)
        {
            return levelIndex + ExtraLevel;
        }

        public static bool IsLastLevel()
        {
            // True when the active scene is the last one in build settings, whatever kind of scene
            // that is.
            return CurrentSceneIndex == SceneManager.sceneCountInBuildSettings - 1;
        }

        public static AsyncOperation NextLevelAsync()
        {
            var nextScene = CurrentSceneIndex + 1;
            // Past the last build scene the index wraps to 0, so finishing the final level loads
            // the build's first scene again.
            nextScene = nextScene >= SceneManager.sceneCountInBuildSettings ? 0 : nextScene;
            return LoadSceneAsync(nextScene);
        }

        /// <summary>
        /// Reloads the active scene by its own build index.
        /// </summary>
        public static AsyncOperation RestartLevelAsync()
        {
            return LoadSceneAsync(CurrentSceneIndex);
        }
    }
}
