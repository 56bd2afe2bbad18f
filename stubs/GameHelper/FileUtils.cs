// Stand-in for the GameHelper library's save files (GameHelper.FileUtils), written from the game's
// calls: each value is written with its type under Application.persistentDataPath and read back as
// the same type.
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace GameHelper.FileUtils
{
    public class GameSaveArray
    {
        readonly object[] _values;

        public GameSaveArray(params object[] values) { _values = values; }

        public object this[int index] { get { return _values[index]; } }

        public object Get(int index) { return _values[index]; }

        internal int Length { get { return _values.Length; } }
    }

    public static class GameSaveFile
    {
        static string PathOf(string fileName) { return Path.Combine(Application.persistentDataPath, fileName); }

        /// <summary>One line per value: its type, a tab, then the value as JSON.</summary>
        public static void Save(string fileName, GameSaveArray array)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            var lines = new string[array.Length];
            for (int i = 0; i < lines.Length; i++)
            {
                var value = array[i];
                lines[i] = value.GetType().AssemblyQualifiedName + "\t" + JsonSerializer.Serialize(value, value.GetType());
            }
            File.WriteAllLines(PathOf(fileName), lines);
        }

        /// <summary>Gives null when there is no such file.</summary>
        public static void Load(string fileName, out GameSaveArray array)
        {
            array = null;
            if (!File.Exists(PathOf(fileName))) return;
            var lines = File.ReadAllLines(PathOf(fileName));
            var values = new object[lines.Length];
            for (int i = 0; i < lines.Length; i++)
            {
                var parts = lines[i].Split('\t');
                values[i] = JsonSerializer.Deserialize(parts[1], Type.GetType(parts[0], true));
            }
            array = new GameSaveArray(values);
        }
    }
}
