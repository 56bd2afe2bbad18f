// Stand-in for the GameHelper library's sound manager (GameHelper.Sound), written from the game's
// calls: one instance kept across scenes plays sounds and music on AudioSources, by id.
using System.Collections.Generic;
using UnityEngine;

namespace GameHelper.Sound
{
    public enum GameSoundType { Sound, Music }

    public class SoundManager : MonoBehaviour
    {
        class Playing
        {
            public AudioSource Source;
            public float Volume;
            public GameSoundType Type;
            public bool Paused;
        }

        static SoundManager _instance;
        static int _lastId;
        readonly Dictionary<int, Playing> _playing = new Dictionary<int, Playing>();
        float _globalVolume = 1;

        public static SoundManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    var go = new GameObject("GameHelper.SoundManager");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<SoundManager>();
                }
                return _instance;
            }
        }

        /// <summary>Scales the volume of everything that plays.</summary>
        public float GlobalVolume
        {
            get { return _globalVolume; }
            set
            {
                _globalVolume = value;
                foreach (var p in _playing.Values) Apply(p);
            }
        }

        void Apply(Playing p)
        {
            if (p.Source) p.Source.volume = p.Volume * _globalVolume;
        }

        public int PlaySound(AudioClip clip, float volume) { return Play(gameObject, clip, volume, false, GameSoundType.Sound); }

        public int PlaySound(GameObject attachTo, AudioClip clip, float volume, bool loop) { return Play(attachTo, clip, volume, loop, GameSoundType.Sound); }

        /// <summary>Music that persists plays on this object, kept across scenes; other music on an
        /// object of the active scene.</summary>
        public int PlayMusic(AudioClip clip, float volume, bool loop, bool persist)
        {
            return Play(persist ? gameObject : new GameObject("Music"), clip, volume, loop, GameSoundType.Music);
        }

        int Play(GameObject on, AudioClip clip, float volume, bool loop, GameSoundType type)
        {
            if (clip == null) return -1;
            var p = new Playing { Source = on.AddComponent<AudioSource>(), Volume = volume, Type = type };
            p.Source.clip = clip;
            p.Source.loop = loop;
            Apply(p);
            p.Source.Play();
            _playing[++_lastId] = p;
            return _lastId;
        }

        Playing Find(int id)
        {
            Playing p;
            return _playing.TryGetValue(id, out p) && p.Source ? p : null;
        }

        public bool IsPaused(int id, GameSoundType type) { var p = Find(id); return p != null && p.Paused; }

        public float GetVolume(int id, GameSoundType type) { var p = Find(id); return p == null ? 0 : p.Volume; }

        public void SetVolume(float volume, int id, GameSoundType type)
        {
            var p = Find(id);
            if (p == null) return;
            p.Volume = volume;
            Apply(p);
        }

        public void PauseMusic(int id) { Pause(Find(id), true); }
        public void ResumeMusic(int id) { Pause(Find(id), false); }

        public void RestartMusic(int id)
        {
            var p = Find(id);
            if (p == null) return;
            p.Paused = false;
            p.Source.Play();
        }

        public void StopMusic(int id) { Stop(id); }

        public void StopAllSounds() { foreach (var id in Sounds()) Stop(id); }
        public void PauseAllSounds() { foreach (var id in Sounds()) Pause(Find(id), true); }
        public void ResumeAllSounds() { foreach (var id in Sounds()) Pause(Find(id), false); }

        List<int> Sounds()
        {
            var ids = new List<int>();
            foreach (var p in _playing)
                if (p.Value.Type == GameSoundType.Sound) ids.Add(p.Key);
            return ids;
        }

        void Pause(Playing p, bool pause)
        {
            if (p == null || p.Paused == pause) return;
            p.Paused = pause;
            if (pause) p.Source.Pause();
            else p.Source.UnPause();
        }

        void Stop(int id)
        {
            var p = Find(id);
            _playing.Remove(id);
            if (p != null) Destroy(p.Source);
        }

        /// <summary>Forgets sounds that ended or whose object is gone.</summary>
        void Update()
        {
            foreach (var id in new List<int>(_playing.Keys))
            {
                var p = Find(id);
                if (p == null || (!p.Paused && !p.Source.isPlaying)) Stop(id);
            }
        }
    }
}
