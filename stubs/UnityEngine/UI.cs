// Stand-in for Unity's UI, events, scene management and the namespaces that the scripts only name
// (written for this project, not Unity's code).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(l => l());
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    /// <summary>The start's list of scenes. A load happens at the end of the frame: every root object not
    /// kept by DontDestroyOnLoad goes, then the scene is built and woken.</summary>
    public static class SceneManager
    {
        static List<(string name, Action build)> built = new List<(string, Action)>();
        static List<(string name, Action build)> extra = new List<(string, Action)>();
        static Scene active = new Scene { buildIndex = -1 };
        static (string name, int index, Action build)? pending;

        /// <summary>For the start: a scene of the build list, or, with inBuild false, one loadable by name only.</summary>
        public static void AddScene(string name, Action build, bool inBuild = true) => (inBuild ? built : extra).Add((name, build));

        public static int sceneCountInBuildSettings => built.Count;
        public static Scene GetActiveScene() => active;

        public static void LoadScene(int index)
        {
            if (index < 0 || index >= built.Count) Debug.Log("Scene with build index " + index + " couldn't be loaded");
            else pending = (built[index].name, index, built[index].build);
        }

        public static void LoadScene(string name)
        {
            int i = built.FindIndex(s => s.name == name);
            var x = extra.Find(s => s.name == name);
            if (i >= 0) LoadScene(i);
            else if (x.build != null) pending = (name, -1, x.build);
            else Debug.Log("Scene '" + name + "' couldn't be loaded");
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            var p = pending.Value;
            pending = null;
            foreach (var g in Engine.objects.ToArray())
                if (g.transform.parent == null && !g.keep) Engine.Kill(g);
            active = new Scene { buildIndex = p.index, name = p.name };
            Engine.building = true;
            var before = new HashSet<GameObject>(Engine.objects);
            try { p.build(); }
            finally { Engine.building = false; }
            Debug.Log("scene loaded: " + p.name + (p.index >= 0 ? " (build index " + p.index + ")" : ""));
            foreach (var g in Engine.objects.ToArray())
                if (g.transform.parent == null && !before.Contains(g)) Engine.Wake(g);
        }

        internal static void Reset()
        {
            built.Clear();
            extra.Clear();
            active = new Scene { buildIndex = -1 };
            pending = null;
        }
    }
}

namespace UnityEngine.U2D
{
    /// <summary>Only named by a using: an empty placeholder.</summary>
    public class SpriteAtlas { }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>Only named by a using: an empty placeholder.</summary>
    public class Local { }
}
