/*
 * Drives scene 4 frame by frame and checks its backdrop. The camera's size follows the screen
 * height, and the sky drifts along its direction while its colour changes. Clouds spawn, rise and
 * are removed, the countdown leaves 00:15, and the custom line rebuilds its mesh when its points
 * change.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BackdropTests : GameTest
{
    [Fact]
    public void Camera_sky_clouds_countdown_and_custom_line()
    {
        var shown = Do("load 4", "look");
        Assert.Contains("text CountDown: \"00:15\"", shown);
        Assert.Contains("mesh Custom Line: 6 triangles", shown);
        var sky = Find<SkyManager>("Sky");
        Vector2 from = sky.transform.position;
        var colour = sky.GetComponent<SpriteRenderer>().color;
        var clouds = Find<CloudGenerator>("Clouds").transform;
        Assert.Equal(0, clouds.childCount);

        Do("wait 1");
        Assert.Equal(8, Camera.main.orthographicSize, 3);
        Screen.height = 2340;
        Do("wait 0.02");
        Screen.height = 1920;
        // The camera keeps the size from the frame run at 2340 pixels: 8 × 2340 / 1920 = 9.75.
        // Resetting the height before the read runs no frame, so it does not change the value.
        Assert.Equal(9.75f, Camera.main.orthographicSize, 3);
        Assert.True(Until(() => clouds.childCount > 0, 12));
        Assert.True(Time.time > 1);
        var drift = (Vector2)sky.transform.position - from;
        Assert.Equal(0, Vector2.Angle(drift, sky.direction), 1);
        Assert.NotEqual(colour.r, sky.GetComponent<SpriteRenderer>().color.r);

        var cloud = clouds.GetChild(0);
        Vector3 start = cloud.position;
        Do("wait 1");
        Assert.Equal(start.y + 2, cloud.position.y, 1);
        Assert.NotEqual(start.x, cloud.position.x);
        Assert.True(Until(() => cloud == null, 10));
        Assert.All(clouds.Cast<Transform>(), c => Assert.True(c.position.y <= 9.1f));
        Assert.Contains("text CountDown: \"00:", Do("look"));
        Assert.DoesNotContain("text CountDown: \"00:15\"", Do("look"));

        var strip = Find<CustomLine>("Custom Line");
        var mesh = strip.GetComponent<MeshFilter>().mesh;
        // Here 8 vertices and 6 triangles are built, and the three points below give 6 vertices
        // and 12 indices: two vertices per point and two triangles per segment.
        Assert.Equal(8, mesh.vertices.Length);
        Assert.Equal(3 * 6, mesh.triangles.Length);
        strip.points = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 0.2f) }.ToList();
        Do("wait 0.02");
        Assert.True(mesh == null);
        mesh = strip.GetComponent<MeshFilter>().mesh;
        Assert.Equal(new[] { 1, 3, 0, 0, 2, 3, 3, 5, 2, 2, 5, 4 }, mesh.triangles);
    }
}
