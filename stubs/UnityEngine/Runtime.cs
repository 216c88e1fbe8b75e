// Stand-in for Unity's time, input, logging, PlayerPrefs, IMGUI and inspector attributes (written for
// this project, not Unity's code). The start feeds Input before each frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        /// <summary>
        /// In Unity this is a read-only property measured each frame; here it is a plain settable
        /// field that starts at 0.02 s.
        /// </summary>
        public static float deltaTime = 0.02f;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        static bool held, wasHeld, key, hadKey;

        /// <summary>The pointer and keys for the coming frame.</summary>
        public static void Set(Vector3 pointer, bool button, bool anyKeyHeld)
        {
            mousePosition = pointer;
            wasHeld = held;
            hadKey = key;
            held = button;
            key = anyKeyHeld;
        }

        /// <summary>
        /// Only button 0 is ever reported here, whereas Unity also reports the right and middle
        /// buttons (1 and 2).
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;
        public static bool anyKey => held || key;
        public static bool anyKeyDown => (held && !wasHeld) || (key && !hadKey);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Kept in PlayerPrefs.txt in the working directory: read at first use, written on quit.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, object> prefs;

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(FileName))
                    foreach (var parts in File.ReadAllLines(FileName).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                        prefs[parts[0]] = parts[1] == "int" ? int.Parse(parts[2], CultureInfo.InvariantCulture) : (object)float.Parse(parts[2], CultureInfo.InvariantCulture);
                return prefs;
            }
        }

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static int GetInt(string key, int fallback = 0) => Prefs.TryGetValue(key, out var v) && v is int i ? i : fallback;
        public static float GetFloat(string key, float fallback = 0) => Prefs.TryGetValue(key, out var v) && v is float f ? f : fallback;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static void DeleteAll() => Prefs.Clear();

        public static void Save() => File.WriteAllLines(FileName, Prefs.Select(p =>
            p.Key + "\t" + (p.Value is int ? "int" : "float") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));

        internal static void Forget() => prefs = null;
    }

    /// <summary>IMGUI: a button is true in the OnGUI after the user clicked its text.</summary>
    public static class GUILayout
    {
        static string clicked;
        static List<string> drawing = new List<string>();
        public static List<string> shown = new List<string>();

        public static void Click(string text) => clicked = text;

        /// <summary>
        /// Nothing is drawn and nothing is hit-tested: any button whose text equals the clicked
        /// text returns true, where Unity returns true only for the button that was actually
        /// clicked.
        /// </summary>
        public static bool Button(string text)
        {
            drawing.Add("[" + text + "]");
            return text == clicked;
        }

        public static void Label(string text) => drawing.Add(text);

        internal static void Begin() => drawing = new List<string>();

        internal static void End()
        {
            shown = drawing;
            clicked = null;
        }

        internal static void Reset()
        {
            clicked = null;
            shown = new List<string>();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspectorAttribute : Attribute { }
}
