/*
 * Plays levels 3 and 2 and checks what a pickup or hazard does once a short stroke beside it sends
 * the character into it. A chilli gives a fire-trailed boost, a carrot box scatters carrots, a
 * bomb kills and reloads the level, and a hole takes the character below and back. Each test then
 * runs frames with Until until the expected state appears.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class HazardTests : GameTest
{
    static Vector2 Position => AvatarController.GetPosition();

    [Fact]
    public void A_chilli_gives_five_seconds_of_double_speed_with_a_fire_trail_and_fire_steps()
    {
        Do("load 3");
        Stroke(-4.2f, 0, -4.2f, 0.3f);
        Assert.True(Until(() => AvatarController.boostTime > 0, 4));
        var fire = Assert.Single(Object.FindObjectsOfType<Fire>());
        float y = Position.y;
        Do("wait 0.04");
        // 0.32 units in 0.04 s is 8 units per second, twice the 0.4 units in 0.1 s that PlayTests
        // measures for walking after the same stroke.
        Assert.Equal(-0.32f, Position.y - y, 2);
        Assert.True(Until(() => Object.FindObjectsOfType<FootStep>().Any(s => s.fire), 1));
        Assert.All(fire.lines, l => Assert.True(l.positionCount > 0));
        Assert.Contains("line Flame: ", Do("look"));

        Assert.True(Until(() => AvatarController.boostTime <= 0, 5));
        Do("wait 0.02");
        Assert.True(fire == null);
        Assert.DoesNotContain("line Flame", Do("look"));
        // Steps that already existed when the boost ended are excluded, so only steps laid
        // afterwards are checked for fire.
        var before = new HashSet<FootStep>(Object.FindObjectsOfType<FootStep>());
        Do("wait 1");
        var after = Object.FindObjectsOfType<FootStep>().Where(s => !before.Contains(s)).ToList();
        Assert.NotEmpty(after);
        Assert.All(after, s => Assert.False(s.fire));
    }

    [Fact]
    public void A_carrot_box_throws_its_carrots_onto_free_places_to_be_collected()
    {
        // The tap at (3, 3) is the one that completes level 2's tutorial in PlayTests, and it
        // comes before the stroke is drawn.
        Do("load 2", "tap " + At(3, 3));
        var box = Find<Collectible>("Carrot Box");
        Stroke(0, -5.5f, 0.3f, -5.5f);
        Assert.True(Until(() => !box.GetComponent<SpriteRenderer>().enabled, 3));
        Assert.False(box.GetComponent<Collider2D>().enabled);
        var carrots = Object.FindObjectsOfType<Collectible>().Where(c => c.name == "Carrot(Clone)").ToList();
        Assert.Equal(3, carrots.Count);
        Assert.True(Until(() => carrots.All(c => !c.jumping), 0.3f));
        foreach (var c in carrots)
        {
            Vector2 landing = c.GetComponent<SortingOrder>().anchor.position;
            Assert.True(LevelManager.IsInPlayableArea(landing) && !LevelElement.IsWithinAnyCollider(landing));
            Assert.True(c.GetComponent<Collider2D>().enabled);
        }
        // No further input is given, yet within 20 s the level completes and scene 3 loads.
        Assert.True(Until(() => Scene == 3, 20));
        Assert.Contains("FB event Level 2 Completed", All);
    }

    [Fact]
    public void A_bomb_kills_the_character_wobbles_the_camera_and_reloads_the_level_as_a_loss()
    {
        Do("load 3");
        var bomb = Find<Collectible>("Bomb").transform;
        Stroke(0, -6.8f, 0.2f, -6.8f);
        Assert.True(Until(() => AvatarController.frozen, 3));
        var sizes = new List<float>();
        for (int i = 0; i < 10; i++)
        {
            Do("wait 0.02");
            sizes.Add(Camera.main.orthographicSize);
        }
        // Ten frames of camera size are sampled after the freeze; the normal size is 8, so a
        // minimum under 7 shows the wobble.
        Assert.True(sizes.Min() < 7);
        Do("wait 0.4");
        Assert.True(AvatarController.dead);
        var pieces = bomb.GetComponent<ExplodingParticles>().particleAnchor.Cast<Transform>().ToList();
        // About 0.6 s after the freeze, every piece has flown more than one unit from the bomb yet
        // keeps an alpha above 0.3.
        Assert.All(pieces, p => Assert.True(Vector2.Distance(p.position, bomb.position) > 1 && p.GetComponent<SpriteRenderer>().color.a > 0.3f));
        Assert.Contains("sprite Avatar dead: avatar dead", Do("look"));

        // The first "Level 3" load comes from the test's own load, so a count of 2 means one
        // reload after the death.
        Assert.True(Until(() => Count(All, "scene loaded: Level 3") == 2, 1));
        Do("wait 1");
        Assert.Equal(1, Count(All, "FB event LevelFail {fb_description: level lost, fb_level: 3,"));
        Assert.Equal(1, Count(All, "AppsFlyer event LevelFail"));
        Assert.False(AvatarController.frozen);
        Assert.Equal(8, Camera.main.orthographicSize, 2);
    }

    [Fact]
    public void A_hole_takes_the_character_below_and_back_up_after_15_seconds()
    {
        Do("load 3");
        var hole = Find<Collectible>("Hole").gameObject;
        Stroke(0, 6.8f, 0.2f, 6.8f);
        Assert.True(Until(() => AvatarController.frozen, 2));
        // The surface position is read right after the freeze. The character must stand at that
        // same spot both below and after coming back up.
        var at = Collectible.surfacePos;
        Assert.True(Until(() => LevelManager.below, 1));
        Assert.Equal("Below", LevelManager.currentLevel.name);
        Assert.Equal(0, Vector2.Distance(at, Position), 3);
        Assert.True(Until(() => !AvatarController.frozen, 1));

        // Roughly 15 s pass below in all: the unfreeze comes within 1 s, 13 s are waited, and the
        // return comes within 3 s.
        Do("wait 13");
        var clouds = Find<CloudGenerator>("Clouds").transform.Cast<Transform>().ToList();
        Assert.NotEmpty(clouds);
        Assert.All(clouds, c => Assert.False(c.gameObject.activeSelf));
        Assert.True(Until(() => !LevelManager.below, 3));
        Assert.Equal("Surface", LevelManager.currentLevel.name);
        Assert.Equal(0, Vector2.Distance(at, Position), 3);
        Assert.False(hole.activeSelf);
    }
}
