/*
 * Plays levels 1 and 3 through strokes, waits and taps, and checks drawing and the character. It
 * covers where strokes may draw during the tutorial, segment colliders along a stroke, walking,
 * bouncing and sleeping, and the eight facing sprites. It also covers lines that push the
 * character off and vanish, pickups flying to the HUD, and level completion with its unlocks and
 * saved coins.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    static AvatarController Avatar => Find<AvatarController>("Avatar");

    [Fact]
    public void Strokes_in_the_drawable_area_draw_lines_that_wake_the_character()
    {
        Do("load 1");
        var wall = Find<LevelElement>("Wall");
        Stroke(0, 5, 1, 5);
        // During level 1's tutorial, a stroke at y 5 draws nothing and the character keeps
        // waiting.
        Assert.Empty(DrawLine.allLines);
        Assert.True(AvatarController.waiting);

        Do("down " + At(-1, -4), "move " + At(1, -4));
        var first = Assert.Single(DrawLine.allLines);
        Assert.True(first.transform.childCount >= 3);
        foreach (Transform c in first.transform)
            Assert.True(c.tag == "line" && c.GetComponent<BoxCollider2D>() != null);
        Assert.False(AvatarController.waiting);
        Assert.True(AvatarController.direction.y < -0.99f && AvatarController.direction.x < 0);
        // The wall's top sprite fades while the stroke is held and is back above 0.9 alpha 0.3 s
        // after the up.
        Assert.True(wall.topSprite.color.a < 0.9f);
        Do("up", "wait 0.3");
        Assert.True(wall.topSprite.color.a > 0.9f);
        // At(-1, -4) is 540 − 120 = 420 by 960 − 480 = 480, so the line runs from (420, 480) to
        // (660, 480) in screen pixels.
        Assert.Matches(@"line Line\(Clone\): \d+ points from \(420, 480\) to \(660, 480\)", Do("look"));

        // The tutorial is over: the whole drawable area draws, and a new stroke kills the old line.
        Do("down " + At(3, 5), "move " + At(3, 6.8f));
        // Pressing down for a new stroke clears the old line's segments at once, while the old
        // object itself is gone only after the up.
        Assert.Equal(0, first.transform.childCount);
        var second = DrawLine.allLines.Last();
        Assert.NotSame(first, second);
        Do("move " + At(3, 7.5f));
        int points = second.GetComponent<LineRenderer>().positionCount;
        // The move to (3.5, 7.9) adds no point: the count stays at its value after y 7.5.
        Do("move " + At(3.5f, 7.9f), "up");
        Assert.Equal(points, second.GetComponent<LineRenderer>().positionCount);
        Assert.True(first == null);
        var shown = Do("look");
        Assert.Equal(1, Count(shown, "line Line(Clone)"));
        Assert.Contains("points from (900, 1560)", shown);
    }

    [Fact]
    public void Segment_boxes_lie_along_the_stroke()
    {
        // Two downs with no move between them give a stroke from (-2, -5) to (2, -4.5), a vector
        // of (4, 0.5).
        Do("load 3", "down " + At(-2, -5), "down " + At(2, -4.5f), "up");
        var segment = DrawLine.allLines[0].transform.GetChild(2);
        Assert.Equal(new Vector2(4, 0.5f).magnitude, segment.GetComponent<BoxCollider2D>().size.y, 3);
        float turn = segment.eulerAngles.z * Mathf.Deg2Rad;
        // cos·4 + sin·0.5 = 0 puts the box's local x axis perpendicular to (4, 0.5). Its height,
        // √16.25 ≈ 4.03, therefore lies along the stroke.
        Assert.Equal(0, -Mathf.Sin(turn) * 0.5f - Mathf.Cos(turn) * 4, 3);
    }

    [Fact]
    public void Walking_bouncing_turning_trailing_and_falling_asleep()
    {
        Do("load 3");
        Stroke(-4.2f, 0, -4.2f, 0.3f);
        Assert.Contains("sprite Avatar left: avatar left", Do("look"));
        float x = Avatar.transform.position.x;
        Do("wait 0.1");
        // Walking speed is 4 units per second: 0.4 units in 0.1 s.
        Assert.Equal(-0.4f, Avatar.transform.position.x - x, 2);

        Assert.True(Until(() => AvatarController.direction.x > 0, 2));
        Do("wait 0.1");
        Assert.True(Avatar.transform.localScale.x > 0.86f);
        Assert.True(Until(() => AvatarController.direction.y == -1, 2));
        Assert.True(Until(() => AvatarController.direction.y > 0, 3));
        Assert.NotEqual(1f, Find<Bouncer>("Bush").transform.localScale.x);
        Assert.NotEmpty(Object.FindObjectsOfType<Leaf>());
        var steps = Object.FindObjectsOfType<FootStep>();
        Assert.True(steps.Length > 3);
        Assert.Contains(steps, s => s.GetComponent<SpriteRenderer>().color.a < 0.9f);

        // 15.2 s without input puts the character back to waiting. One more second shows the
        // sleeping sprite and a Z, and every earlier footstep is gone.
        Do("wait 15.2");
        Assert.True(AvatarController.waiting);
        var shown = Do("wait 1", "look");
        Assert.Contains("sprite Avatar sleeping: avatar sleeping", shown);
        Assert.Contains("sprite Z: z", shown);
        Assert.DoesNotContain(steps, s => s != null);
    }

    [Fact]
    public void Facing_sprite_follows_eight_sectors_and_the_dead_and_sleeping_states()
    {
        Do("load 3");
        Stroke(-4.2f, 0, -4.2f, 0.3f);
        string[] names = { "right", "up right", "up", "up left", "left", "down left", "down", "down right" };
        for (int i = 0; i < 8; i++)
        {
            // Each angle is 20° past a multiple of 45°, inside sector i: 20° gives right, 65° up
            // right, and so on to 335° for down right.
            float angle = (i * 45 + 20) * Mathf.Deg2Rad;
            AvatarController.direction = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
            Do("wait 0.02");
            Assert.Equal("Avatar " + names[i], Avatar.directions.Single(d => d.enabled).name);
        }
        AvatarController.dead = true;
        Do("wait 0.02");
        Assert.Equal("Avatar dead", Avatar.directions.Single(d => d.enabled).name);
        AvatarController.waiting = true;
        Do("wait 0.02");
        // Dead is still true here, so the sleeping sprite takes precedence over the dead one.
        Assert.Equal("Avatar sleeping", Avatar.directions.Single(d => d.enabled).name);
    }

    [Fact]
    public void A_line_sends_the_character_off_along_its_normal_and_goes()
    {
        Do("load 3");
        Stroke(-3, -3, -3.3f, -3);
        var line = Assert.Single(DrawLine.allLines);
        // The line leaves allLines within 3 s; its segments go one frame later and the object
        // itself within a further second.
        Assert.True(Until(() => DrawLine.allLines.Count == 0, 3));
        var d = AvatarController.direction;
        Assert.True(d.x == 1 && d.y == 0 || d.x == 0 && d.y == 1);
        Do("wait 0.02");
        Assert.Equal(0, line.transform.childCount);
        Assert.True(Until(() => line == null, 1));
    }

    [Fact]
    public void Pickups_fly_to_their_hud_and_count_a_third_of_a_second_later()
    {
        File.WriteAllText("PlayerPrefs.txt", "allMoney\tint\t6\n");
        Program.Start();
        Do("load 1");
        var carrot = Object.FindObjectsOfType<Collectible>().Where(c => c.name == "Carrot").OrderBy(c => c.transform.position.y).Last();
        Stroke(0, -4, 0.5f, -4);
        // The test takes the carrot losing its SortingOrder as the moment of pickup.
        Assert.True(Until(() => carrot.GetComponent<SortingOrder>() == null, 2));
        float before = Vector2.Distance(carrot.transform.position, CollectibleHud.CarrotsHUDPosition());
        Do("wait 0.3");
        Assert.Equal(0, LevelManager.currentCarrots);
        Assert.True(Vector2.Distance(carrot.transform.position, CollectibleHud.CarrotsHUDPosition()) < before / 2);
        Do("wait 0.04");
        // 0.34 s after that moment passes the third of a second, so the count turns from 0 to 1
        // only in this step.
        Assert.Equal(1, LevelManager.currentCarrots);
        Assert.Contains("text Carrots: \"1/3\"", Do("wait 0.02", "look"));
        Assert.True(Until(() => LevelManager.currentMoney == 1, 1));
        // Money is the 6 from the prefs file plus 1, padded to three digits as 007.
        Assert.Contains("text Money: \"007\"", Do("wait 0.02", "look"));
    }

    [Fact]
    public void The_last_carrot_unlocks_and_loads_the_next_level_and_banks_the_coins()
    {
        Do("load 1");
        Stroke(0, -4, 0.5f, -4);
        Assert.True(Until(() => Scene == 2, 4));
        Assert.Equal(2, PlayerPrefs.GetInt("levelsUnlocked"));
        Assert.Equal(1, LevelManager.allMoney);
        Assert.Contains("FB event Level 1 Completed {fb_description: level won, fb_level: 1,", All);
        Assert.Contains("AppsFlyer event fb_mobile_level_achieved", All);
        Assert.Contains("Levels Won This Session: 1", All);
        LevelManager.allMoney = 8;
        Engine.Quit();
        // Quit writes the changed money to PlayerPrefs.txt, and the next start reads the unlock of
        // level 2 from the same file.
        Assert.Contains("allMoney\tint\t8", File.ReadAllText("PlayerPrefs.txt"));
        Program.Start();
        Assert.Contains("image Level 2: level 2", Do("look"));
    }

    [Fact]
    public void An_unlock_is_never_lowered()
    {
        File.WriteAllText("PlayerPrefs.txt", "levelsUnlocked\tint\t5\n");
        Program.Start();
        Do("load 1");
        Stroke(0, -4, 0.5f, -4);
        Assert.True(Until(() => Scene == 2, 4));
        // Winning level 1 with 5 levels already unlocked leaves the value at 5, not 2.
        Assert.Equal(5, PlayerPrefs.GetInt("levelsUnlocked"));
    }

    [Fact]
    public void Tutorials_close_and_log_their_completion_once()
    {
        Do("load 1", "wait 0.5");
        var line = Find<Tutorial>("Line Tutorial");
        Stroke(0, -4, 0.5f, -4);
        Do("wait 0.3");
        Assert.True(line == null);
        Assert.Equal(1, Count(All, "FB event fb_mobile_tutorial_completion {fb_description: tutorial #1"));

        Do("load 2", "wait 1");
        // Waiting alone does not log level 2's tutorial; the tap at (3, 3) completes it, logging
        // once on each service.
        Assert.Equal(0, Count(All, "tutorial #2"));
        Do("tap " + At(3, 3), "wait 1");
        Assert.Equal(1, Count(All, "FB event fb_mobile_tutorial_completion {fb_description: tutorial #2"));
        Assert.Equal(1, Count(All, "AppsFlyer event fb_mobile_tutorial_completion {Description: tutorial #2"));
    }
}
