/*
 * Checks the menu and level HUD through clicks on named UI elements. World panels open and close,
 * locked levels stay unloadable, Next and Previous wrap over the levels, and the second world
 * numbers its own levels. Analytics counts are saved across two runs, and the music survives scene
 * loads.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void Menu_opens_worlds_and_loads_only_unlocked_levels()
    {
        var shown = Do("look");
        // A fresh run unlocks one level, so world 1's counter reads 1/6 and world 2's reads 0/6.
        Assert.Equal(1, PlayerPrefs.GetInt("levelsUnlocked"));
        Assert.Contains("text Counter: \"1/6\"", shown);
        Assert.Contains("text Counter: \"0/6\"", shown);
        Assert.Contains("image Level 1: level 1", shown);
        Assert.Contains("image Level 2: lock", shown);

        var world = Find<MenuWorld>("World 1");
        var panel = Find<RectTransform>("MenuPanel");
        Do("click World 1", "wait 1");
        Assert.True(MenuWorld.selected == world);
        // Opening World 1 moves Level 1 from -155 down to -410. Level 4 sits 180 lower at -590,
        // and World 2 is pushed 730 below World 1.
        Assert.Equal(-410, Find<RectTransform>("Level 1").anchoredPosition.y, 0);
        Assert.Equal(-590, Find<RectTransform>("Level 4").anchoredPosition.y, 0);
        // The panel scrolls to -0.5 × the world's y position, minus 450.
        Assert.Equal((-0.5f * world.pos - new Vector2(0, 450)).y, panel.anchoredPosition.y, 0);
        Assert.Equal(world.pos.y - 730, Find<MenuWorld>("World 2").pos.y, 0);

        Do("click World 1", "wait 1");
        Assert.True(MenuWorld.selected == null);
        Assert.Equal(-155, Find<RectTransform>("Level 1").anchoredPosition.y, 0);
        Assert.Equal(0, panel.anchoredPosition.y, 0);

        // Level 2 is still locked, so the click leaves the menu (scene 0) active.
        Do("click Level 2");
        Assert.Equal(0, Scene);
        Assert.Contains("scene loaded: Level 1", Do("click Level 1"));
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void Level_hud_names_the_level_and_wraps_over_the_levels()
    {
        var shown = Do("click Level 1", "look");
        Assert.Contains("text Number: \"#1\"", shown);
        Assert.Contains("text Title: \"Level 01\"", shown);

        var skip = Do("click Next");
        Assert.Equal(2, Scene);
        Assert.Contains("FB event LevelSkip {fb_description: level skipped, fb_level: 1,", skip);
        Assert.Contains("Levels Skipped This Session: 1}", skip);
        Assert.Contains("AppsFlyer event LevelSkip {Description: level skipped, Level: 1,", skip);
        Assert.Contains("text Title: \"Level 02\"", Do("look"));

        // Two Previous clicks from scene 2 go to 1 and then wrap to the last level.
        Do("click Previous", "click Previous");
        Assert.Equal(Scenes.LevelCount, Scene);
        shown = Do("look");
        Assert.Contains("text Number: \"#6\"", shown);
        // The title shows the build index as two digits, while the number counts within the world:
        // the last level reads 12 but #6, and level 7 below is #1.
        Assert.Contains("text Title: \"Level 12\"", shown);
        Do("click Next");
        Assert.Equal(1, Scene);
        Do("click Menu");
        Assert.Equal(0, Scene);
    }

    [Fact]
    public void The_second_world_plays_its_levels_numbered_from_1()
    {
        // The file is written after the base class's start, so the game starts again to read an
        // unlock of 7.
        File.WriteAllText("PlayerPrefs.txt", "levelsUnlocked\tint\t7\n");
        Program.Start();
        var shown = Do("click World 2", "click Level 7", "look");
        Assert.Equal(7, Scene);
        Assert.Contains("text Number: \"#1\"", shown);
        Assert.Contains("text Title: \"Level 07\"", shown);
    }

    [Fact]
    public void One_analytics_manager_counts_sessions_and_play_time_across_runs()
    {
        Assert.Contains("FB event fb_mobile_activate_app {fb_description: app started, fb_level: 0,", All);
        Assert.Contains("AppsFlyer event fb_mobile_activate_app {Description: app started, Level: 0,", All);
        Do("click Level 1", "click Menu", "wait 2");
        Assert.Single(Object.FindObjectsOfType<AnalyticsManager>());
        float played = Time.time;
        Engine.Quit();
        Assert.Contains("FB event AppQuit", All);
        Assert.Contains("AppsFlyer event AppQuit", All);
        // Quit saves the prefs, and this first run counts as one session.
        Assert.Contains("SessionCount\tint\t1", File.ReadAllText("PlayerPrefs.txt"));

        int from = All.Length;
        Program.Start();
        var second = All.Substring(from);
        Assert.Contains("fb_description: app started", second);
        Assert.Equal(2, PlayerPrefs.GetInt("SessionCount"));
        Assert.Equal(played, PlayerPrefs.GetFloat("TotalPlay"), 3);
        var times = Regex.Match(second, "Session Time: ([0-9.]+), Total Play Time: ([0-9.]+)").Groups;
        // The second run's total play time equals the first run's played time plus its own session
        // time, to three decimals.
        Assert.Equal(played + float.Parse(times[1].Value, CultureInfo.InvariantCulture), float.Parse(times[2].Value, CultureInfo.InvariantCulture), 3);
    }

    [Fact]
    public void Music_starts_once_and_plays_across_scene_loads()
    {
        var music = AudioManager.instance.music;
        Do("click Level 1", "click Menu", "click Level 1", "click Menu");
        // Two round trips through Level 1 still log the music starting only once, and it stays on
        // the same playing source.
        Assert.Equal(1, Count(All, "audio: Music plays"));
        Assert.True(AudioManager.instance.music == music && music.isPlaying);
        Assert.Single(Object.FindObjectsOfType<AudioManager>());
    }
}
