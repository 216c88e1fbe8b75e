/*
 * Checks two tool scenes. In the first, a tile map's two layers each cover a 7 × 10 grid exactly
 * once and a key press regenerates them. In the second, IMGUI buttons log a Facebook app event and
 * request a token refresh with no user logged in.
 */
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class ToolTests : GameTest
{
    [Fact]
    public void Two_layers_of_tiles_cover_every_cell_once_and_a_key_makes_a_new_map()
    {
        var shown = Do("load tiles", "look");
        foreach (var (layer, order) in new[] { ("Layer 1", -3), ("Layer 2", -2) })
        {
            var cells = new int[70];
            foreach (Transform tile in Find<Transform>(layer))
            {
                Assert.Equal(order, tile.GetComponent<SpriteRenderer>().sortingOrder);
                float d = tile.name.StartsWith("Tile 2x2") ? 0.5f : 0;
                // The cell is row × 7 + column, with row ceil(4 − y − dy) and column ceil(x + dx +
                // 2.5). A single tile at (-3, 4.5) lands in cell 0, Distinct leaves it one offset,
                // and a 2x2 tile counts its four cells at ±0.5.
                foreach (var (dx, dy) in new[] { (-d, -d), (d, -d), (-d, d), (d, d) }.Distinct())
                    cells[Mathf.CeilToInt(4.5f - tile.position.y - dy - 0.5f) * 7 + Mathf.CeilToInt(tile.position.x + dx + 3 - 0.5f)]++;
            }
            Assert.All(cells, c => Assert.Equal(1, c));
        }
        Assert.True(shown.LastIndexOf("order -3") < shown.IndexOf("order -2"));

        var old = Find<Transform>("Layer 1").GetChild(0);
        Do("key");
        Assert.True(old == null);
        Assert.NotEqual(0, Find<Transform>("Layer 1").childCount);
        Assert.Equal(4, Count(All, "map bone"));
    }

    [Fact]
    public void Facebook_menus_log_an_app_event_and_ask_for_a_token_refresh()
    {
        var log = Do("load facebook", "click Log FB App Event");
        Assert.Contains("FB event fb_mobile_achievement_unlocked {fb_description: Clicked 'Log AppEvent' button}", log);
        Assert.Contains("log: You may see results showing up at https://www.facebook.com/analytics/" + FB.AppId, log);
        Assert.Contains("gui Status: Logged FB.AppEvent", Do("look"));
        var refresh = Do("click Refresh Access Token", "look");
        Assert.Contains("log: Result: No user is logged in", refresh);
        Assert.Contains("gui Status: Error", refresh);
    }
}
