/*
 * Covers the loading scene and cena_teste: the download bar, the switch between roots, the turning
 * medal glow, the bodies' fall, colour ripple and jump, the sprite helper's objects, and the XML
 * reader run through the "xml" host command.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreensTests
{
    [Fact]
    public void The_loading_bar_follows_a_download_from_empty_to_full()
    {
        var file = Path.GetTempFileName();
        File.WriteAllBytes(file, new byte[64 * 1024]);
        var saved = Scenes.LoadingUrl;
        Scenes.LoadingUrl = "file://" + file;
        try
        {
            Play.Start("cena_loading");
            Assert.Contains("sprite New Sprite [0,0 1280x800]", Play.Screen());
            var widths = new List<string>();
            for (int i = 0; i < 8; i++)
            {
                // A line holding "[x,y 145x40] ..." splits on '[' to "x,y 145x40] ...", then on
                // space or ']' to its second piece, "145x40".
                widths.Add(Play.Drawn("barra").Split('[')[1].Split(' ', ']')[1]);
                Play.Run("wait 0.02");
            }
            // Distinct keeps first occurrences in order, so eight samples 0.02 s apart must show
            // the width growing in steps of 145 from 0 to 580 with no other width.
            Assert.Equal(new[] { "0x40", "145x40", "290x40", "435x40", "580x40" }, widths.Distinct());
        }
        finally { Scenes.LoadingUrl = saved; }
    }

    [Fact]
    public void The_test_switcher_shows_exactly_the_chosen_root_and_menu_reloads_the_scene()
    {
        Play.Start("cena_teste");
        Assert.Contains("sprite menu ", Play.Screen());
        Play.Run("send Teste LoadLevel 2");
        // The trailing space after the root name keeps names that merely begin with it from
        // matching.
        var shown = new[] { "menu", "qna", "build", "sliding" }.Where(r => Play.Screen().Contains("sprite " + r + " ")).ToArray();
        Assert.Equal(new[] { "qna" }, shown);
        Play.Run("send Teste LoadLevel menu", "wait 0.02");
        shown = new[] { "menu", "qna", "build", "sliding" }.Where(r => Play.Screen().Contains("sprite " + r + " ")).ToArray();
        Assert.Equal(new[] { "menu" }, shown);
    }

    /// <summary>How far a draw's rotation is from half a turn, in degrees.</summary>
    private static float HalfTurnOff(string line) => 180 - System.Math.Abs(float.Parse(line.Split("rotated ")[1], System.Globalization.CultureInfo.InvariantCulture));

    [Fact]
    public void The_medal_glow_turns_a_full_turn_every_two_seconds_under_the_medal()
    {
        Play.Start("cena_teste");
        // GUI lines are listed deepest first, so a glow line before the medal line means the glow
        // is drawn beneath it.
        Play.Run("wait 0.98");
        var screen = Play.Screen().Split('\n');
        int glow = System.Array.FindIndex(screen, l => l.Contains("img_medal_Glow")), medal = System.Array.FindIndex(screen, l => l.EndsWith("img_medal_G"));
        Assert.True(glow < medal);
        // At 0.98 s and again 2 s later the glow's rotation is within 5 degrees of half a turn:
        // "rotated 177.5" gives 180 - 177.5 = 2.5.
        Assert.InRange(HalfTurnOff(screen[glow]), 0, 5);
        Play.Run("wait 2");
        Assert.InRange(HalfTurnOff(Play.Drawn("img_medal_Glow")), 0, 5);
    }

    private static Color Colour(int body) => GameObject.Find("Body" + body).renderer.material.color;

    [Fact]
    public void Bodies_resting_on_the_floor_ripple_a_colour_change_outwards_and_back_on_a_click_and_with_j_they_all_jump()
    {
        Play.Start("cena_teste");
        Play.Run("wait 10");
        // After 10 s the four bodies rest at y -2.75, to two decimal places.
        Assert.All(Enumerable.Range(1, 4), b => Assert.Equal(-2.75f, GameObject.Find("Body" + b).transform.position.y, 2));
        var start = Colour(4);
        // 0.1 s after a click on Body1 its red has changed while Body4's has not; by 0.5 s Body4's
        // has too, and 1.8 s later both are back.
        Play.Run(Play.ClickAt(GameObject.Find("Body1").transform.position), "wait 0.1");
        Assert.NotEqual(start.r, Colour(1).r);
        Assert.Equal(start.r, Colour(4).r);
        Play.Run("wait 0.4");
        Assert.NotEqual(start.r, Colour(4).r);
        Play.Run("wait 1.8");
        Assert.Equal(start.g, Colour(1).g, 3);
        Assert.Equal(start.r, Colour(4).r, 3);

        // Holding J during the click makes every body rise above z 0.01 within 0.2 s.
        Play.Run("hold J", Play.ClickAt(GameObject.Find("Body2").transform.position), "release J", "wait 0.2");
        Assert.All(Enumerable.Range(1, 4), b => Assert.True(GameObject.Find("Body" + b).transform.position.z > 0.01f));
    }

    [Fact]
    public void Bodies_fall_and_turn_after_a_contact()
    {
        Play.Start("cena_teste");
        var body = GameObject.Find("Body2").transform;
        Play.Run("wait 0.3");
        Assert.True(body.position.y < -1.1f);
        // At 0.3 s Body2 has fallen below y -1.1 without turning; 3.2 s later it has turned.
        Assert.Equal(0, body.rotation.ZAngle, 3);
        Play.Run("wait 3.2");
        Assert.NotEqual(0, body.rotation.ZAngle, 1);
    }

    [Fact]
    public void The_sprite_helper_makes_an_object_for_each_piece_then_the_background()
    {
        Play.Start("cena_teste");
        foreach (var name in new[] { "dino_piece1", "dino_piece2", "dino_piece3", "dino_background" })
        {
            var go = GameObject.Find(name);
            // Each object's sprite texture has the object's name, and the object carries
            // S_Screen_To_World_Aux.
            Assert.Equal(name, go.GetComponent<SpriteRenderer>().sprite.texture.name);
            Assert.NotNull(go.GetComponent<S_Screen_To_World_Aux>());
        }
    }

    [Fact]
    public void The_xml_reader_reads_each_tag_with_an_opening_tags_content()
    {
        var file = Path.GetTempFileName();
        File.WriteAllText(file, "<quiz name='x'> Planets <q>Mars</q></quiz>");
        // The reader prints an open line with the tag's trimmed text, an open line for the inner
        // tag, then the closes; the attribute does not appear, and carriage returns are removed so
        // the compare holds on any line ending.
        Assert.Equal("open quiz \"Planets\"\nopen q \"Mars\"\nclose q\nclose quiz\n", Host.Execute("xml " + file).Replace("\r", ""));
    }
}
