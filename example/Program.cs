// The start: a console program that does Unity's part. It registers the scenes, loads scene 0, reads
// commands from standard input and runs frames after each, until `quit` or the end of input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const string Help = "commands: down X Y, move X Y, up, tap X Y, click NAME, key, wait SECONDS, load NAME|INDEX, look, quit";
    static Vector3 pointer;
    static bool held;

    public static void Main()
    {
        Start();
        Console.WriteLine(Help);
        string line;
        while ((line = Console.ReadLine()) != null && Command(line)) { }
        Engine.Quit();
    }

    /// <summary>A new run: the scenes registered, scene 0 loaded.</summary>
    public static void Start()
    {
        Engine.Reset();
        pointer = Vector3.zero;
        held = false;
        SceneManager.AddScene("Menu", Scenes.Menu);
        for (int i = 1; i <= Scenes.LevelCount; i++)
        {
            int level = i;
            SceneManager.AddScene("Level " + level, () => Scenes.Level(level));
        }
        SceneManager.AddScene("tiles", Scenes.Tiles, false);
        SceneManager.AddScene("facebook", Scenes.Facebook, false);
        SceneManager.LoadScene(0);
        Frame();
        Frame();
    }

    static void Frame(bool key = false)
    {
        Input.Set(pointer, held, key);
        Engine.Frame();
    }

    /// <summary>Runs one command; false for quit.</summary>
    public static bool Command(string line)
    {
        var words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "down":
                pointer = Point(arg);
                held = true;
                Frame();
                break;
            case "move":
                // The held pointer glides there over five frames.
                Vector3 from = pointer, to = Point(arg);
                for (int i = 1; i <= 5; i++)
                {
                    pointer = Vector3.Lerp(from, to, i / 5f);
                    Frame();
                }
                break;
            case "up":
                held = false;
                Frame();
                break;
            case "tap":
                pointer = Point(arg);
                held = true;
                Frame();
                held = false;
                Frame();
                break;
            case "click":
                var button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == arg);
                if (button != null) button.onClick.Invoke();
                else GUILayout.Click(arg);
                Frame();
                Frame();
                break;
            case "key":
                Frame(true);
                Frame();
                break;
            case "wait":
                for (int i = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Time.deltaTime); i > 0; i--) Frame();
                break;
            case "load":
                if (int.TryParse(arg, out int index)) SceneManager.LoadScene(index);
                else SceneManager.LoadScene(arg);
                Frame();
                Frame();
                break;
            case "look":
                Look();
                break;
            case "quit":
                return false;
            case "":
                break;
            default:
                Console.WriteLine(Help);
                break;
        }
        return true;
    }

    static Vector3 Point(string arg)
    {
        var xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        return new Vector3(xy[0], xy[1]);
    }

    /// <summary>The screen as text: the scene, each visible sprite back to front and each visible image
    /// with its pixel position, each line with its points, each mesh with its triangles, each text,
    /// the GUI.</summary>
    static void Look()
    {
        var scene = SceneManager.GetActiveScene();
        Console.WriteLine("scene " + scene.name + " (build index " + scene.buildIndex + ")");
        var sprites = UnityEngine.Object.FindObjectsOfType<SpriteRenderer>()
            .Where(s => s.enabled && s.sprite != null && s.color.a > 0.01f && OnScreen(s.transform.position))
            .OrderBy(s => s.sortingLayerName == "background" ? 0 : 1).ThenBy(s => s.sortingOrder);
        foreach (var s in sprites)
            Console.WriteLine("sprite " + s.name + ": " + s.sprite.name + " at " + Pixel(s.transform.position) + " order " + s.sortingOrder);
        foreach (var i in UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.enabled && i.sprite != null && i.color.a > 0.01f))
            Console.WriteLine("image " + i.name + ": " + i.sprite.name + " at " + Pixel(i.transform.position));
        foreach (var l in UnityEngine.Object.FindObjectsOfType<LineRenderer>().Where(l => l.enabled && l.positionCount > 0))
            Console.WriteLine("line " + l.name + ": " + l.positionCount + " points from " + Pixel(l.GetPosition(0)) + " to " + Pixel(l.GetPosition(l.positionCount - 1)));
        foreach (var m in UnityEngine.Object.FindObjectsOfType<MeshFilter>().Where(m => m.mesh.triangles.Length > 0))
            Console.WriteLine("mesh " + m.name + ": " + m.mesh.triangles.Length / 3 + " triangles");
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text != ""))
            Console.WriteLine("text " + t.name + ": \"" + t.text + "\"");
        foreach (var g in GUILayout.shown)
            Console.WriteLine("gui " + g);
    }

    static bool OnScreen(Vector3 world)
    {
        var p = Camera.main.WorldToScreenPoint(world);
        return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
    }

    static string Pixel(Vector3 world)
    {
        var p = Camera.main.WorldToScreenPoint(world);
        return "(" + Mathf.CeilToInt(p.x - 0.5f) + ", " + Mathf.CeilToInt(p.y - 0.5f) + ")";
    }
}
