// Stand-in for Unity's API (UnityEngine, UnityEngine.SceneManagement): time, input set by the host,
// the log, the application, resources, layers, the camera and scene loading over the host's build list.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    /// <summary>The finger's screen position and whether it is down, set by the host before each frame.</summary>
    public static class Input
    {
        static bool _held, _wasHeld, _down;

        public static Vector3 mousePosition { get; private set; }

        public static void Set(Vector3 screenPosition, bool held)
        {
            mousePosition = screenPosition;
            _held = held;
        }

        internal static void NextFrame()
        {
            _down = _held && !_wasHeld;
            _wasHeld = _held;
        }

        public static bool GetMouseButtonDown(int button) { return button == 0 && _down; }
        public static bool GetMouseButton(int button) { return button == 0 && _held; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void DebugBreak() { }
    }

    public static class Application
    {
        /// <summary>Set by the host: the folder that saved files go to.</summary>
        public static string persistentDataPath { get; set; } = ".";

        public static void Quit() { Host.QuitRequested = true; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            return Host.Assets.TryGetValue(path, out asset) ? asset as T : null;
        }
    }

    [Serializable]
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        public static int NameToLayer(string name) { return Host.LayerNames.IndexOf(name); }

        public static int GetMask(params string[] names)
        {
            int mask = 0;
            foreach (var n in names)
                if (NameToLayer(n) >= 0) mask |= 1 << NameToLayer(n);
            return mask;
        }
    }

    /// <summary>An orthographic camera over a portrait screen of 1080 x 1920 pixels.</summary>
    public sealed class Camera : Behaviour
    {
        public const float ScreenWidth = 1080, ScreenHeight = 1920;
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                foreach (var c in Object.FindObjectsOfType<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        float PixelsPerUnit { get { return ScreenHeight / (2 * orthographicSize); } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - ScreenWidth / 2) / PixelsPerUnit, c.y + (p.y - ScreenHeight / 2) / PixelsPerUnit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) * PixelsPerUnit + ScreenWidth / 2, (p.y - c.y) * PixelsPerUnit + ScreenHeight / 2, p.z - c.z);
        }
    }

    /// <summary>Editor drawing: does nothing here.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public class AsyncOperation
    {
        internal int buildIndex;

        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;

        internal void OnCompleted() { if (completed != null) completed(this); }
    }

    public static class SceneUtility
    {
        public static string GetScenePathByBuildIndex(int buildIndex)
        {
            return buildIndex >= 0 && buildIndex < Host.BuildList.Count ? Host.BuildList[buildIndex].path : string.Empty;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string path { get { return SceneUtility.GetScenePathByBuildIndex(buildIndex); } }
    }

    /// <summary>Loads are queued: the first one holds the rest while its activation is held back.</summary>
    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCountInBuildSettings { get { return Host.BuildList.Count; } }

        public static Scene GetActiveScene() { return new Scene { buildIndex = Host.ActiveBuildIndex }; }

        /// <summary>The scene is switched at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadSceneAsync(sceneBuildIndex, mode);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation { buildIndex = sceneBuildIndex };
            Host.Loads.Add(op);
            return op;
        }

        internal static void OnLoaded()
        {
            if (sceneLoaded != null) sceneLoaded(GetActiveScene(), LoadSceneMode.Single);
        }
    }
}
