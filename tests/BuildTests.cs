/*
 * Drives the planet-building game, scene "3", by Play's command strings and checks both the text
 * screen and the live objects found by name. The helpers take the S_Piece components under
 * Main_Parent, treat the single moveable one on the IncompletePiece layer as the slider's
 * selection, and turn world positions into drag commands with Play.At so a drag starts and ends
 * where the camera draws those points. StartMercury must run first: it waits out the splash and
 * opens the first planet, and PlaceAll then relies on a new piece being selected after each
 * placement.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BuildTests
{
    /// <summary>
    /// Objects on the LayoutPiece layer are left out, so the count of three asserted below covers
    /// only the remaining pieces.
    /// </summary>
    private static S_Piece[] Pieces() => GameObject.Find("Main_Parent").GetComponentsInChildren<S_Piece>().Where(p => p.gameObject.layer != LayerMask.NameToLayer("LayoutPiece")).ToArray();
    /// <summary>
    /// Single fails the calling test when no piece, or more than one, is moveable on the
    /// IncompletePiece layer; a placed piece moves to CompletePiece and so drops out of this match.
    /// </summary>
    private static S_Piece Selected() => Pieces().Single(p => p.moveable && p.gameObject.layer == LayerMask.NameToLayer("IncompletePiece"));
    /// <summary>
    /// The spot is found by the piece's value, so a piece of value 2 is meant for mercury_spot2.
    /// </summary>
    private static GameObject Spot(S_Piece piece) => GameObject.Find("mercury_spot" + piece.value);
    private static string Drag(S_Piece piece, Vector3 to) => "drag " + Play.At(piece.transform.position) + " " + Play.At(to);

    /// <summary>From the planet menu, Mercury, up to the game.</summary>
    private static void StartMercury(string prefs = null, RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
    {
        // The 3 s wait outlasts the splash, click 150 440 is the Mercury button, and 2.5 s covers
        // its loading screen, which the second test sees drawn at 1 s.
        Play.Start("3", prefs, platform: platform);
        Play.Run("wait 3", "click 150 440", "wait 2.5");
    }

    /// <summary>Each piece dragged onto its spot.</summary>
    private static void PlaceAll()
    {
        // Three passes for Mercury's three pieces; Selected is read afresh each time because each
        // placement moves the selection on, and the 0.3 s wait lets the drop finish before that
        // read.
        for (int i = 0; i < 3; i++)
        {
            var piece = Selected();
            Play.Run(Drag(piece, Spot(piece).transform.position), "wait 0.3");
        }
    }

    [Fact]
    public void Splash_then_planet_menu_in_the_chosen_language_whose_back_and_escape_leave_for_the_menu()
    {
        var prefs = Play.NewPrefs();
        // A stored languageChanged of 1 gives the Portuguese planet names asserted below; 2, used
        // further down, gives Spanish.
        File.WriteAllText(prefs, "languageChanged=1\n");
        Play.Start("3", prefs);
        Play.Run("wait 1");
        Assert.NotNull(Play.Drawn("splash_back1"));
        Play.Run("wait 2");
        var screen = Play.Screen();
        foreach (var name in new[] { "Mercúrio", "Vénus", "Terra", "Marte", "Júpiter", "Saturno", "Úrano", "Neptuno" })
            Assert.Contains("\"" + name + "\"", screen);

        Play.BackAndEscapeLeave("3", prefs);
    }

    [Fact]
    public void A_planet_button_shows_its_loading_screen_then_the_pieces_in_the_slider_and_the_layout()
    {
        Play.Start("3");
        Play.Run("wait 3", "click 150 440", "wait 1");
        Assert.NotNull(Play.Drawn("img_loading_game1"));
        Play.Run("wait 1.5");
        var screen = Play.Screen();
        Assert.Contains("\"Mercury\"", screen);
        Assert.Contains("sprite Slider_GUI [829,108", screen);
        Assert.Contains("sprite Slider_Selector_GUI", screen);
        // Spots sit 230 px apart from x 120: v = 1, 2 and 3 give 120, 350 and 580, each 200x128 at
        // y 330 on the default 1280x800 screen.
        for (int v = 1; v <= 3; v++) Assert.Contains($"sprite mercury_spot{v} [{120 + (v - 1) * 230},330 200x128]", screen);
        Assert.Equal(3, Pieces().Length);
        // At the start the selection is the highest piece in world y, and it is drawn at the
        // selection slot 1033.83,357.83.
        Assert.Equal(Selected(), Pieces().OrderByDescending(p => p.transform.position.y).First());
        Assert.Contains($"sprite {Selected().name} [1033.83,357.83", screen);
    }

    [Fact]
    public void A_long_drag_on_the_slider_moves_the_selection_one_slot_and_stops_at_the_ends()
    {
        StartMercury();
        var order = Pieces().OrderByDescending(p => p.transform.position.y).ToArray();
        // A 60 px upward drag leaves the selection where it is, while a 150 px one moves it to the
        // next piece in that order; the third such drag finds the last piece already selected and
        // keeps it.
        Play.Run("drag 1200 600 1200 540", "wait 0.3");
        Assert.Equal(order[0], Selected());
        Play.Run("drag 1200 600 1200 450", "wait 0.3");
        Assert.Equal(order[1], Selected());
        Play.Run("drag 1200 600 1200 450", "wait 0.3", "drag 1200 600 1200 450", "wait 0.3");
        Assert.Equal(order[2], Selected());
        Assert.Contains($"sprite {order[2].name} [1033.83,357.83", Play.Screen());
        // Downward drags step back the same way, and the third stops at the first piece.
        Play.Run("drag 1200 300 1200 450", "wait 0.3", "drag 1200 300 1200 450", "wait 0.3", "drag 1200 300 1200 450", "wait 0.3");
        Assert.Equal(order[0], Selected());
    }

    [Fact]
    public void A_piece_dragged_out_snaps_on_its_spot_stays_where_it_falls_elsewhere_and_goes_back_into_the_slider()
    {
        StartMercury();
        var piece = Selected();
        // value % 3 + 1 cycles 1 to 2, 2 to 3 and 3 to 1, so this spot is never the piece's own.
        var wrong = GameObject.Find("mercury_spot" + (piece.value % 3 + 1));
        Play.Run(Drag(piece, wrong.transform.position + new Vector3(0, 1.5f, 0)));
        var screen = Play.Screen();
        Assert.Contains("sound bt_grab_piece", screen);
        Assert.Contains("sound bt_drop_piece", screen);
        // The dropped piece keeps the x it fell at, to one decimal place, and has left the slider,
        // which now holds two.
        Assert.Equal(wrong.transform.position.x, piece.transform.position.x, 1);
        Assert.Equal(2, GameObject.Find("Slider").GetComponentsInChildren<S_Piece>().Length);

        Play.Run(Drag(piece, Spot(piece).transform.position));
        Assert.Contains("sound bt_correct", Play.Screen());
        // On its own spot it snaps exactly, to three decimal places, and moves to the
        // CompletePiece layer.
        Assert.Equal(Spot(piece).transform.position.x, piece.transform.position.x, 3);
        Assert.Equal(Spot(piece).transform.position.y, piece.transform.position.y, 3);
        Assert.Equal(LayerMask.NameToLayer("CompletePiece"), piece.gameObject.layer);

        var next = Selected();
        Play.Run(Drag(next, new Vector3(0, 3, 0)));
        // Dropped at world (4.6, -1), the piece is reparented under Slider and is not moveable, as
        // the asserts below check.
        Play.Run(Drag(next, new Vector3(4.6f, -1f, 0)), "wait 0.1");
        Assert.Same(GameObject.Find("Slider").transform, next.transform.parent);
        Assert.False(next.moveable);
    }

    [Fact]
    public void Placing_every_piece_shows_the_completed_picture_then_the_end_popup_and_next_goes_to_the_menu()
    {
        var prefs = Play.NewPrefs();
        // 2 gives Spanish, and Android makes next ask for an ad.
        File.WriteAllText(prefs, "languageChanged=2\n");
        StartMercury(prefs, RuntimePlatform.Android);
        PlaceAll();
        var screen = Play.Screen();
        Assert.Contains("sound win", screen);
        // The completed picture is 1024 px square at 11,-62, so it reaches past the top edge.
        Assert.Contains("sprite Completed [11,-62 1024x1024]", screen);
        Play.Run("wait 1.5");
        Assert.Contains("\"¡Felicitaciones!\"", Play.Screen());

        // On a phone the popup stays while the ad shows: the menu comes 3 s later, or on the resume.
        var printed = Play.Printed("click 980 595", "wait 0.5");
        Assert.Contains("[ad stand-in] ad requested", printed);
        Assert.Contains("\"¡Felicitaciones!\"", Play.Screen());
        // With the 0.5 s above, this makes 3.1 s since next, just past the 3 s.
        Play.Run("wait 2.6");
        Assert.Contains("\"Mercurio\"", Play.Screen());
        Assert.Null(GameObject.Find("Completed"));

        Play.Run("click 150 440", "wait 2.5");
        PlaceAll();
        // Here resume brings the menu back without waiting out the 3 s.
        Play.Run("wait 1.5", "click 980 595", "resume", "wait 0.5");
        Assert.Contains("\"Mercurio\"", Play.Screen());
        Play.Run("click 150 440", "wait 3");
        Assert.Contains("sprite Slider_GUI", Play.Screen());

        // With no ad, next goes back once; on the desktop it goes back with no ad asked.
        Application.internetReachability = NetworkReachability.NotReachable;
        PlaceAll();
        Play.Run("wait 1.5", "click 980 595");
        // Exactly one line must be the next sound, so a single click plays it once.
        Assert.Single(Play.Screen().Split('\n'), l => l == "sound bt_next");
        // The scene is not restarted, so platform, ad count and reachability are changed on the
        // running statics rather than through Play.Start; the ad count is zeroed here so the check
        // below can see it stay 0.
        Application.platform = RuntimePlatform.LinuxPlayer;
        PlayerPrefs.SetInt("ad", 0);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Play.Run("wait 0.5", "click 150 440", "wait 2.5");
        PlaceAll();
        printed = Play.Printed("wait 1.5", "click 980 595", "wait 0.5");
        Assert.DoesNotContain("ad requested", printed);
        Assert.Equal(0, PlayerPrefs.GetInt("ad"));
        Assert.Contains("\"Mercurio\"", Play.Screen());
    }

    [Fact]
    public void On_a_4_by_3_screen_the_sprites_sit_where_the_gui_draws_the_same_design_rect()
    {
        // 1024x768 is 4:3. Sprites and GUI scale by 0.8 with a 64 px offset from the top: spot 1's
        // x 120 becomes 96, its 200x128 becomes 160x102.4, and y 330 becomes 330 × 0.8 + 64 = 328;
        // the slider's 829,108 becomes 663.2,150.4.
        UnityEngine.Screen.width = 1024; UnityEngine.Screen.height = 768;
        // Screen size is static, so the finally restores 1280x800 for later tests even when an
        // assert fails.
        try
        {
            StartMercury();
            var screen = Play.Screen();
            Assert.Contains("gui Button [14.4,585.6", screen);
            Assert.Contains("sprite mercury_spot1 [96,328 160x102.4]", screen);
            Assert.Contains("sprite Slider_GUI [663.2,150.4", screen);
        }
        finally { UnityEngine.Screen.width = 1280; UnityEngine.Screen.height = 800; }
    }

    [Fact]
    public void Back_or_escape_during_play_returns_to_the_planet_menu()
    {
        StartMercury();
        // click 80 710 is the back button; the planet menu then shows Neptune and the game's
        // Main_Parent is gone.
        Play.Run("click 80 710", "wait 0.5");
        Assert.Contains("\"Neptune\"", Play.Screen());
        Assert.Null(GameObject.Find("Main_Parent"));

        Play.Run("click 150 440", "wait 2.5", "key Escape");
        Assert.Contains("\"Neptune\"", Play.Screen());
    }
}
