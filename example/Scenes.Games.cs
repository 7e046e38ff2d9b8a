// The quiz and build-puzzle scenes, as their scene files would hold them.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Data files are read from a Data folder beside the executable, and the asset is named after
    /// the file; a missing file throws.
    /// </summary>
    private static TextAsset Text(string file) => new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file))) { name = file };

    private static void Quiz()
    {
        MainCamera();
        var audio = Audio();
        // Add creates the object, fills every unassigned art field with a placeholder, then runs
        // the setup, so values set in the setup replace the placeholders.
        var manager = Add<s_controlador_qna>("Controlador", m =>
        {
            m.audio_manager = audio;
            m.texto_niveis = Text("texto_niveis.txt");
            m.texto_niveis_PT = Text("texto_niveis_PT.txt");
            m.texto_niveis_ES = Text("texto_niveis_ES.txt");
            m.quiz_size = 10;
            m.pontosPorNivel = new[] { 10, 20, 30, 40 };
            m.base_time_points = 5;
            m.quiz_name = "quiz";
            // The URLs are built by appending to Host.QuizServer, so that value needs its trailing
            // slash: ".../quiz/" gives ".../quiz/get_quiz_questions.php".
            m.URL_GET_QUIZ = Host.QuizServer + "get_quiz_questions.php";
            m.URL_GET_QUIZ_SCORE_VARIABLES = Host.QuizServer + "get_quiz_score_variables.php";
            m.URL_SET_SCORE = Host.QuizServer + "set_quiz_score.php";
            m.URL_SET_USERNAME = Host.QuizServer + "set_quiz_user.php";
            m.URL_GET_SCORES = Host.QuizServer + "get_quiz_scores.php";
        });
        // The controller and its GUI point at each other; the GUI link is set only after Add
        // returns.
        manager.gui_manager = Add<s_controlador_qna_gui>("GUI", g =>
        {
            g.manager = manager;
            g.back_tile_prefab = BackTile();
            g.color_back = Color.white;
            g.colortest = Color.white;
            foreach (var level in new[] { "C", "B", "A", "S" })
                typeof(s_controlador_qna_gui).GetField("bt_answer_" + level).SetValue(g, Tex("bt_answer_" + level, 500, 70));
            g.img_game_popup_background = Tex("img_game_popup_background", 1024, 512);
        });
    }

    private static readonly string[] Planets = { "mercury", "venus", "earth", "mars", "jupiter", "saturn", "uranus", "neptune" };

    /// <summary>A puzzle prefab in its plainest form: three pieces under PuzzlePieces, and a layout spot for each.</summary>
    private static GameObject BuildPuzzlePrefab(string planet)
    {
        var root = new GameObject("puzzle_" + planet);
        var pieces = new GameObject("PuzzlePieces");
        pieces.transform.parent = root.transform;
        var layout = new GameObject("Layout");
        layout.transform.parent = root.transform;
        // Setup lambdas run inside Add right away, so they read the current v even though all
        // passes of the loop share that one variable. Each piece and its spot carry the same value
        // v.
        for (int v = 1; v <= 3; v++)
        {
            var piece = new GameObject(planet + "_piece" + v);
            piece.transform.parent = pieces.transform;
            Add<S_Piece>(piece, p => { p.value = v; p.img_piece = Tex(planet + "_piece" + v, 200, 128); });
            // The spot's layer comes from the "LayoutPiece" layer name.
            var spot = new GameObject(planet + "_spot" + v) { layer = LayerMask.NameToLayer("LayoutPiece") };
            spot.transform.parent = layout.transform;
            spot.AddComponent<SpriteRenderer>().sprite = Sprite.Create(Tex(planet + "_spot" + v, 200, 128), new Rect(0, 0, 200, 128), new Vector2(0.5f, 0.5f));
            Add<S_Piece>(spot, p => p.value = v);
            spot.AddComponent<BoxCollider2D>();
            // The spots sit in one row at y 330, each 200x128, with x = 120, 350 and 580 (a 230
            // step leaves 30 between them).
            Add<S_Screen_To_World_Aux>(spot, a => { a.pixel_X = 120 + (v - 1) * 230; a.pixel_Y = 330; a.size_X = 200; a.size_Y = 128; });
        }
        return Engine.MakeAsset(root);
    }

    private static void BuildPuzzle()
    {
        MainCamera();
        var audio = Audio();
        foreach (var planet in Planets)
        {
            // Paths such as Prefabs/build/puzzle_mercury match the names listed in total_puzzles
            // below.
            Resources.Register("Prefabs/build/puzzle_" + planet, BuildPuzzlePrefab(planet));
            Resources.Register("Prefabs/build/complete_" + planet, Tex("complete_" + planet, 1024, 1024));
        }
        var manager = Add<S_Controlador_BuildDinos>("Controlador", m =>
        {
            m.audio_manager = audio;
            m.possible_pos_parent = new GameObject("Slider").transform;
            // Both arrays follow the Planets order, so index i in each refers to the same planet.
            m.total_puzzles = Planets.Select(p => "puzzle_" + p).ToArray();
            m.puzzles_complete = Planets.Select(p => "complete_" + p).ToArray();
        });
        manager.gui_manager = Add<S_Controlador_GUI_BuidDinos>("GUI", g =>
        {
            g.manager = manager;
            g.back_tile_prefab = BackTile();
            g.color_back = Color.white;
            g.slider = Tex("slider", 512, 1024);
            g.slider_select = Tex("slider_select", 512, 256);
            g.pop_up_background_no_shadow = Tex("pop_up_background_no_shadow", 1024, 512);
            // These styles already exist, with placeholder backgrounds made by Add; Size swaps
            // each background for a 256x96 texture under the same name.
            foreach (var s in new[] { g.bt_puzzle1, g.bt_puzzle2, g.bt_puzzle3, g.bt_puzzle4, g.bt_puzzle5, g.bt_puzzle6, g.bt_puzzle7, g.bt_puzzle8 })
                Size(s, 256, 96);
        });
        var background = new GameObject("Background");
        // Its z is set to the controller's BACK_LAYER.
        background.transform.position = new Vector3(-1.6f, 0.4f, S_Controlador_BuildDinos.BACK_LAYER);
        Add<S_BuildDino_Background>(background, b => b.img_background = Tex("img_background", 800, 560));
    }
}
