/*
 * Plays the sliding puzzle scene "1" through scripted input and inspects the Peça tiles under the
 * "Tiles" object against their pos_soluçao targets. Cell turns a position into a 3x3 grid index,
 * Empty finds the one invisible tile and Adjacent tests neighbouring cells. Solution uses these
 * helpers to search breadth first for the shortest click sequence, which Solve replays with waits
 * so each slide finishes. The tests cover the splash screen and difficulty menu, the shuffled
 * start, legal moves, the help penalty, win rewards paid once, and the ad-dependent route back to
 * the menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SlidingTests
{
    /// <summary>From the difficulty menu, the first easy picture, started.</summary>
    private static void StartEasyGame(string prefs = null, RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
    {
        Play.Start("1", prefs, platform: platform);
        // Waits out the 3 s splash, picks the picture at (240, 410), then clicks its loading
        // screen to start play.
        Play.Run("wait 3", "click 240 410", "wait 0.5", "click 640 400", "wait 0.1");
    }

    private static List<Peça> Tiles() => GameObject.Find("Tiles").GetComponentsInChildren<Peça>().ToList();

    /// <summary>A tile's grid cell, column and row from the bottom left, by its local position.</summary>
    private static int Cell(Vector3 local, List<Peça> tiles)
    {
        // The lowest solution x and y act as the grid origin, and 1.66 is the spacing between
        // cells. The index is column*3 + row; for example, (minX+3.32, minY+1.66) gives column 2,
        // row 1, cell 7. Rounding absorbs small float drift.
        float minX = tiles.Min(t => t.pos_soluçao.x), minY = tiles.Min(t => t.pos_soluçao.y), side = 1.66f;
        return (int)Math.Round((local.x - minX) / side) * 3 + (int)Math.Round((local.y - minY) / side);
    }

    /// <summary>
    /// Single throws unless exactly one tile has zero alpha.
    /// </summary>
    private static Peça Empty(List<Peça> tiles) => tiles.Single(t => t.GetComponent<SpriteRenderer>().color.a == 0);

    /// <summary>
    /// Offsets the click by half the 1.66 cell spacing on both axes from the tile's transform
    /// position.
    /// </summary>
    private static string Click(Peça tile) => Play.ClickAt(tile.transform.position + new Vector3(0.83f, 0.83f, 0));

    /// <summary>
    /// Treats a/3 as the column and a%3 as the row, and requires a Manhattan distance of 1. For
    /// example, cells 4 and 7 differ by 1+0 and are adjacent, while 4 and 8 differ by 1+1 and are
    /// not.
    /// </summary>
    private static bool Adjacent(int a, int b) => Math.Abs(a / 3 - b / 3) + Math.Abs(a % 3 - b % 3) == 1;

    /// <summary>The shortest list of tiles to click to solve the 3x3 puzzle, found breadth first.</summary>
    private static List<Peça> Solution(List<Peça> tiles)
    {
        // A state maps each cell to the index of the tile in it: start comes from current
        // positions, goal from pos_soluçao.
        var start = new int[9];
        foreach (var t in tiles) start[Cell(t.transform.localPosition, tiles)] = tiles.IndexOf(t);
        var goal = new int[9];
        foreach (var t in tiles) goal[Cell(t.pos_soluçao, tiles)] = tiles.IndexOf(t);
        int empty = tiles.IndexOf(Empty(tiles));
        // Arrays compare by reference, so states are joined into strings for dictionary keys and
        // equality.
        string Key(int[] s) => string.Join(",", s);
        // Records, for each reached state, the state it came from and which tile was clicked; the
        // start's null prev ends the walk back.
        var from = new Dictionary<string, (string prev, int tile)> { [Key(start)] = (null, -1) };
        var queue = new Queue<int[]>(new[] { start });
        while (queue.Count > 0)
        {
            var s = queue.Dequeue();
            // States leave the queue in order of move count, so the first goal found has the
            // fewest clicks.
            if (Key(s) == Key(goal))
            {
                var moves = new List<Peça>();
                // Walks back from the goal and inserts at the front so the list comes out in click
                // order.
                for (var k = Key(s); from[k].prev != null; k = from[k].prev) moves.Insert(0, tiles[from[k].tile]);
                return moves;
            }
            // Each neighbour of the empty cell can slide into it, and the tile clicked is the one
            // that was in cell c, recorded as s[c].
            int e = Array.IndexOf(s, empty);
            for (int c = 0; c < 9; c++)
            {
                if (!Adjacent(c, e)) continue;
                var n = (int[])s.Clone();
                (n[c], n[e]) = (n[e], n[c]);
                // Skips any state already reached, so each state enters the queue once.
                if (from.ContainsKey(Key(n))) continue;
                from[Key(n)] = (Key(s), s[c]);
                queue.Enqueue(n);
            }
        }
        // Reached only if the queue runs dry, for example when the shuffle leaves an arrangement
        // from which the goal cannot be reached.
        throw new InvalidOperationException("no solution");
    }

    private static void Solve()
    {
        // The whole path is computed once from the layout at call time; the 0.3 s wait lets each
        // slide finish before the next click.
        foreach (var tile in Solution(Tiles())) Play.Run(Click(tile), "wait 0.3");
    }

    [Fact]
    public void Splash_then_difficulty_menu_in_the_chosen_language_whose_back_and_escape_leave_for_the_menu()
    {
        var prefs = Play.NewPrefs();
        // Pre-seeds the prefs file with languageChanged set; the labels checked below are those
        // shown under that setting.
        System.IO.File.WriteAllText(prefs, "languageChanged=1\n");
        Play.Start("1", prefs);
        Play.Run("wait 1");
        Assert.NotNull(Play.Drawn("splash_back"));
        Play.Run("wait 2");
        var screen = Play.Screen();
        // The trailing space keeps this from matching longer names such as splash_back_icon1.
        Assert.DoesNotContain("splash_back ", screen);
        foreach (var label in new[] { "\"Fácil\"", "\"Normal\"", "\"Difícil\"" }) Assert.Contains(label, screen);
        Assert.NotEqual(Vector2.zero, GameObject.Find("BackTile(Clone)").renderer.material.mainTextureOffset);
        for (int i = 1; i <= 9; i++) Assert.NotNull(Play.Drawn("bt_menu" + i));

        Play.BackAndEscapeLeave("1", prefs);
    }

    [Fact]
    public void A_picture_button_shows_its_loading_screen_and_a_click_starts_a_shuffled_game()
    {
        Play.Start("1");
        Play.Run("wait 3", "click 240 410", "wait 0.5");
        Assert.NotNull(Play.Drawn("splash_back_icon1"));
        Assert.Contains("music ingame_music", Play.Screen());

        // The start must be a real shuffle, with nine tiles in nine distinct cells and at least
        // one out of place.
        Play.Run("click 640 400", "wait 1");
        var tiles = Tiles();
        Assert.Equal(9, tiles.Count);
        var cells = tiles.Select(t => Cell(t.transform.localPosition, tiles)).ToList();
        Assert.Equal(9, cells.Distinct().Count());
        Assert.Contains(tiles, t => t.transform.localPosition != t.pos_soluçao);
        var screen = Play.Screen();
        // Only eight tiles are drawn, because the empty one is not.
        Assert.Equal(8, screen.Split('\n').Count(l => l.StartsWith("sprite tile")));
        Assert.Contains("\"00:01\"", screen);
        foreach (var time in new[] { "\"02:00\"", "\"01:00\"", "\"00:30\"" }) Assert.Contains(time, screen);
    }

    [Fact]
    public void Only_a_tile_beside_the_empty_slot_slides_there()
    {
        StartEasyGame();
        var tiles = Tiles();
        var empty = Empty(tiles);
        int emptyCell = Cell(empty.transform.localPosition, tiles);
        // Adjacent(emptyCell, emptyCell) is false, so neither search can pick the empty tile
        // itself.
        var far = tiles.First(t => t != empty && !Adjacent(Cell(t.transform.localPosition, tiles), emptyCell));
        var farPlace = far.transform.position;
        Play.Run(Click(far), "wait 0.3");
        Assert.Equal(farPlace, far.transform.position);

        var near = tiles.First(t => Adjacent(Cell(t.transform.localPosition, tiles), emptyCell));
        var nearPlace = near.transform.position;
        Play.Run(Click(near));
        Assert.Contains("sound swipe", Play.Screen());
        Play.Run("wait 0.3");
        // A move swaps the clicked tile with the empty one, which takes the clicked tile's old
        // place.
        Assert.Equal(nearPlace, empty.transform.position);
        Assert.Equal(emptyCell, Cell(near.transform.localPosition, tiles));
    }

    [Fact]
    public void Help_pauses_showing_the_picture_hiding_the_tiles_and_costing_ten_seconds_until_help_again()
    {
        StartEasyGame();
        var gui = GameObject.Find("GUI").GetComponent<s_controlador_gui>();
        float before = gui.counter_clock;
        Play.Run("click 1170 710", "wait 1.2");
        var screen = Play.Screen();
        Assert.Contains("gui Texture [240,0 800x800] alpha 1 texture puzzle_easy1", screen);
        Assert.DoesNotContain("sprite tile", screen);
        // The asserted rise of 11 to 12 seconds exceeds the ten-second cost alone, leaving room
        // for the clock's advance within the 1.2 s wait.
        Assert.InRange(gui.counter_clock - before, 11, 12);

        Play.Run("click 1170 710", "wait 0.1");
        // A second help click shows the eight tiles again.
        Assert.Equal(8, Play.Screen().Split('\n').Count(l => l.StartsWith("sprite tile")));
    }

    [Fact]
    public void Solving_pays_a_new_medal_once_shows_it_then_the_picture_and_an_ad_on_the_way_back()
    {
        var prefs = Play.NewPrefs();
        // Android is chosen so that going back takes the ad path.
        StartEasyGame(prefs, RuntimePlatform.Android);
        Solve();
        var screen = Play.Screen();
        Assert.Contains("sound win", screen);
        Play.Run("wait 1");
        screen = Play.Screen();
        // On a win the empty tile is drawn too, making nine, and the medal and message appear.
        Assert.Equal(9, screen.Split('\n').Count(l => l.StartsWith("sprite tile")));
        Assert.Contains(screen.Split('\n'), l => l.StartsWith("gui Texture [590,456") && l.EndsWith("texture img_medal_G"));
        Assert.Contains("\"Congratulations!\"", screen);
        // The first win sets this picture's medal key to 1 and adds 30 to the total.
        Assert.Equal(1, PlayerPrefs.GetInt("SlidingPuzzle_Puzzle0_3"));
        Assert.Equal(30, PlayerPrefs.GetInt("MiniJogos_PontosTotal"));

        // Clicking at (1000, 600) closes the pop-up and shows the finished picture with the time
        // label.
        Play.Run("click 1000 600", "wait 0.5");
        screen = Play.Screen();
        Assert.NotNull(Play.Drawn("puzzle_win_easy1"));
        Assert.Contains("texture lb_current_time", screen);

        // On a phone the picture stays while the ad shows: the menu comes on the resume, or 3 s later.
        var printed = Play.Printed("click 80 710", "wait 0.5");
        Assert.Contains("[ad stand-in] ad requested", printed);
        Assert.Equal(1, PlayerPrefs.GetInt("ad"));
        Assert.Null(Play.Drawn("bt_menu1"));
        Play.Run("resume", "wait 0.5");
        Assert.NotNull(Play.Drawn("bt_menu1"));

        Play.Run("click 240 410", "wait 0.5", "click 640 400", "wait 3");
        Assert.Equal(8, Play.Screen().Split('\n').Count(l => l.StartsWith("sprite tile")));
        Solve();
        Play.Run("wait 1.2");
        // A repeat win of the same picture shows no pop-up and pays nothing more.
        Assert.Null(Play.Drawn("pop_up_background"));
        Assert.NotNull(Play.Drawn("puzzle_win_easy1"));
        Assert.Equal(30, PlayerPrefs.GetInt("MiniJogos_PontosTotal"));

        Play.Run("click 80 710", "wait 0.5");
        Assert.Null(Play.Drawn("bt_menu1"));
        // With the earlier 0.5 s this wait passes the 3 s limit, so the menu comes back without a
        // resume. The puzzle at (240, 540) then earns a fresh 30.
        Play.Run("wait 2.6", "click 240 540", "wait 0.5", "click 640 400", "wait 0.1");
        Solve();
        Play.Run("wait 1");
        Assert.Equal(60, PlayerPrefs.GetInt("MiniJogos_PontosTotal"));

        // With no ad, back goes to the menu once; on the desktop with no ad asked.
        Application.internetReachability = NetworkReachability.NotReachable;
        Play.Run("click 1000 600", "wait 1", "click 80 710");
        // With no network, back plays its sound only once.
        Assert.Single(Play.Screen().Split('\n'), l => l == "sound bt_back");
        Application.platform = RuntimePlatform.LinuxPlayer;
        PlayerPrefs.SetInt("ad", 0);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Play.Run("wait 0.5", "click 240 540", "wait 0.5", "click 640 400", "wait 0.1");
        Solve();
        // On the desktop with ad reset to 0, no ad is requested and the menu shows at once.
        printed = Play.Printed("wait 1", "click 1000 600", "wait 1", "click 80 710", "wait 0.5");
        Assert.DoesNotContain("ad requested", printed);
        Assert.Equal(0, PlayerPrefs.GetInt("ad"));
        Assert.NotNull(Play.Drawn("bt_menu1"));
    }

    [Fact]
    public void Back_or_escape_during_play_returns_to_the_difficulty_menu()
    {
        StartEasyGame();
        Play.Run("click 80 710", "wait 0.5");
        Assert.NotNull(Play.Drawn("bt_menu9"));
        Assert.Equal(1, Application.loadedLevel);

        // Escape during play also leaves for the menu, and the in-game help button is no longer
        // drawn.
        Play.Run("click 240 410", "wait 0.5", "click 640 400", "wait 0.1", "key Escape", "wait 0.1");
        Assert.NotNull(Play.Drawn("bt_menu9"));
        Assert.Null(Play.Drawn("bt_help_game"));
    }
}
