// A stand-in for the Unity engine: input that the example sets, and PlayerPrefs kept in a file.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum KeyCode
    {
        D, Escape, LeftShift, LeftControl,
        Joystick1Button0, Joystick1Button1, Joystick2Button0, Joystick2Button1
    }

    public static class Input
    {
        public static readonly List<string> m_pads = new List<string>();
        public static readonly Dictionary<string, float> m_axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> m_held = new HashSet<KeyCode>(), m_down = new HashSet<KeyCode>(), m_up = new HashSet<KeyCode>();

        public static void Press(KeyCode key)
        {
            m_held.Add(key);
            m_down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            m_held.Remove(key);
            m_up.Add(key);
        }

        // Down and Up are true for one frame only.
        internal static void EndFrame()
        {
            m_down.Clear();
            m_up.Clear();
        }

        public static string[] GetJoystickNames() { return m_pads.ToArray(); }

        public static float GetAxis(string axisName)
        {
            // An axis that was never set gives 0 here, unlike Unity, which throws an
            // ArgumentException for an axis not set up in its input settings.
            return m_axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        public static bool GetKey(KeyCode key) { return m_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return m_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return m_up.Contains(key); }
        /// <summary>
        /// Only KeyCode member names parse here, in any case, and any other name throws; Unity's
        /// string form takes its own key names, such as "left shift".
        /// </summary>
        public static bool GetKeyUp(string name) { return GetKeyUp(Enum.Parse<KeyCode>(name, true)); }
    }

    // Kept in the file that PLAYERPREFS names, read at first use, written by Save and at exit.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> m_values;

        static Dictionary<string, string> Values()
        {
            if (m_values == null)
            {
                m_values = new Dictionary<string, string>();
                if (File.Exists(FilePath()))
                {
                    foreach (string line in File.ReadAllLines(FilePath()))
                    {
                        string[] parts = line.Split('\t', 2);
                        m_values[parts[0]] = parts[1];
                    }
                }
                AppDomain.CurrentDomain.ProcessExit += (sender, e) => Save();
            }
            return m_values;
        }

        static string FilePath() { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt"; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values().TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values().TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { Values()[key] = value.ToString(); }
        public static void SetString(string key, string value) { Values()[key] = value; }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Values())
            {
                lines.Add(pair.Key + "\t" + pair.Value);
            }
            File.WriteAllLines(FilePath(), lines);
        }
    }
}
