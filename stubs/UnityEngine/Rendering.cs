// Stand-in for Unity's rendering, camera, animation and audio parts (written for this project, not
// Unity's code). Nothing is drawn: they hold the state that the scripts set, and `look` reads it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A named blank placeholder for the game's art.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Vector2 mainTextureScale = Vector2.one;
    }

    public class Renderer : Behaviour
    {
        public int sortingOrder;
        public string sortingLayerName = "Default";
        Material shared;
        public Material material { get => shared ??= new Material(); set => shared = value; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public class LineRenderer : Renderer
    {
        List<Vector3> points = new List<Vector3>();
        public AnimationCurve widthCurve = new AnimationCurve(new Keyframe(0, 1));
        public float widthMultiplier = 1;
        public int numCapVertices, numCornerVertices;

        public int positionCount
        {
            get => points.Count;
            set
            {
                while (points.Count < value) points.Add(Vector3.zero);
                if (points.Count > value) points.RemoveRange(value, points.Count - value);
            }
        }

        public void SetPosition(int index, Vector3 p) => points[index] = p;
        public Vector3 GetPosition(int index) => points[index];

        public int GetPositions(Vector3[] into)
        {
            points.CopyTo(0, into, 0, System.Math.Min(into.Length, points.Count));
            return points.Count;
        }

        public void SetPositions(Vector3[] from)
        {
            for (int i = 0; i < from.Length && i < points.Count; i++) points[i] = from[i];
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            triangles = new int[0];
            uv = new Vector2[0];
        }
    }

    public class MeshFilter : Component
    {
        Mesh held;
        public Mesh mesh { get => held ??= new Mesh(); set => held = value; }
    }

    public class MeshRenderer : Renderer { }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    /// <summary>An orthographic camera.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Takes the first camera tagged MainCamera whether or not it is enabled, unlike Unity,
        /// which looks only at enabled cameras.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        float Scale => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            new Vector3(transform.position.x + (p.x - Screen.width / 2f) * Scale, transform.position.y + (p.y - Screen.height / 2f) * Scale, p.z);

        public Vector3 WorldToScreenPoint(Vector3 p) =>
            new Vector3((p.x - transform.position.x) / Scale + Screen.width / 2f, (p.y - transform.position.y) / Scale + Screen.height / 2f, p.z);
    }

    /// <summary>Triggers, and the animation events that the scene gives them: each event's method is
    /// called by SendMessage on this object after its time, as a clip's events are in Unity.</summary>
    public class Animator : Behaviour
    {
        public List<(string trigger, float time, string method)> events = new List<(string, float, string)>();

        public void SetTrigger(string name)
        {
            foreach (var e in events.Where(e => e.trigger == name))
                Engine.After(this, e.time, () => gameObject.SendMessage(e.method));
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        public void Play()
        {
            // Nothing sets isPlaying back to false, unlike Unity, where it turns false once the
            // clip has finished.
            isPlaying = true;
            Debug.Log("audio: " + name + " plays");
        }
    }
}
