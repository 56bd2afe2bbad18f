// Stand-in for Unity's API (UnityEngine): rendering, animation and audio that keep their state and
// draw or play nothing. Sounds advance with real time so that a clip ends after its length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Material : Object
    {
        [NonSerialized] readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public Color color = Color.white;

        public Material(string name) { this.name = name; }

        public Material(Material source) : this(source.name)
        {
            color = source.color;
            foreach (var f in source._floats) _floats[f.Key] = f.Value;
        }

        public float GetFloat(string property) { float v; return _floats.TryGetValue(property, out v) ? v : 0; }
        public void SetFloat(string property, float value) { _floats[property] = value; }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices, normals;
        public Vector2[] uv;
        public int[] triangles;

        /// <summary>
        /// Does nothing, whereas Unity computes the mesh's bounding box from its vertices.
        /// </summary>
        public void RecalculateBounds() { }
    }

    public class Renderer : Component
    {
        public Material material;
        public int sortingOrder;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public sealed class AnimationCurve { }

    public class RuntimeAnimatorController : Object
    {
        public RuntimeAnimatorController(string name) { this.name = name; }
    }

    /// <summary>Remembers the state played and the triggers set; runs no state machine.</summary>
    public sealed class Animator : Behaviour
    {
        static readonly Dictionary<int, string> _names = new Dictionary<int, string>();
        [NonSerialized] readonly List<int> _triggers = new List<int>();

        public RuntimeAnimatorController runtimeAnimatorController;

        /// <summary>The state last played, or the trigger last set; null before either.</summary>
        public string State { get; private set; }

        public static int StringToHash(string name)
        {
            int hash = 17;
            foreach (char c in name) hash = hash * 31 + c;
            _names[hash] = name;
            return hash;
        }

        public void SetTrigger(int id)
        {
            if (!_triggers.Contains(id)) _triggers.Add(id);
            // An id that StringToHash has not produced throws KeyNotFoundException here (in Play
            // as well), where Unity only logs a warning.
            State = _names[id];
        }

        public void ResetTrigger(int id) { _triggers.Remove(id); }

        public void Play(int stateNameHash)
        {
            State = _names[stateNameHash];
        }

        /// <summary>Nothing plays here, so there is nothing to stop.</summary>
        public void StopPlayback() { }
    }

    public sealed class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; private set; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;

        public float time { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() { time = 0; isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = clip != null; }
        public void Stop() { time = 0; isPlaying = false; }

        void Update()
        {
            if (!isPlaying || clip == null) return;
            time += Time.unscaledDeltaTime;
            if (time < clip.length) return;
            if (loop) time -= clip.length;
            else Stop();
        }
    }
}
