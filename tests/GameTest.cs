using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>A fresh first run of the start, with its output captured; the game keeps its state in
/// statics, so the tests run one at a time.</summary>
[Collection("game")]
public abstract class GameTest : IDisposable
{
    static readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    protected GameTest(string prefs = null)
    {
        File.Delete("PlayerPrefs.txt");
        if (prefs != null) File.WriteAllText("PlayerPrefs.txt", prefs);
        Console.SetOut(output);
        UnityEngine.Random.InitState(7);
        Program.Start();
    }

    public void Dispose()
    {
        Engine.Quit();
        Console.SetOut(console);
    }

    protected string All => output.ToString();

    /// <summary>Runs the commands; returns what they printed.</summary>
    protected string Do(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (var c in commands) Program.Command(c);
        return output.ToString().Substring(from);
    }

    /// <summary>Screen pixels of a world point.</summary>
    protected static string At(float x, float y) => string.Format(CultureInfo.InvariantCulture, "{0} {1}", 540 + 120 * x, 960 + 120 * y);

    protected string Stroke(float x, float y, float toX, float toY) => Do("down " + At(x, y), "move " + At(toX, toY), "up");

    /// <summary>Runs frames until the condition holds, at most the given seconds.</summary>
    protected bool Until(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds; t += Time.deltaTime)
        {
            if (condition()) return true;
            Do("wait 0.02");
        }
        return condition();
    }

    protected static int Scene => SceneManager.GetActiveScene().buildIndex;

    protected static T Find<T>(string name) where T : Component =>
        UnityEngine.Object.FindObjectsOfType<T>().First(c => c.name == name);

    protected static int Count(string text, string part) => (text.Length - text.Replace(part, "").Length) / part.Length;
}
