// The scenes the game loads, built in code as a scene file would hold them: the objects the
// scripts look up, their inspector values, prefabs and Resources. Art that nothing assigns gets a
// blank placeholder named after its field.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    private static bool registered;

    /// <summary>The build order: indices 0 to 3 are the ones the game loads by number.</summary>
    public static void Register()
    {
        if (registered) return;
        registered = true;
        Engine.AddScene("cena_menu_minijogos", MenuMinijogos);
        Engine.AddScene("cena_sliding_puzzle", SlidingPuzzle);
        Engine.AddScene("cena_qna", Quiz);
        Engine.AddScene("cena_build_dinos", BuildPuzzle);
        Engine.AddScene("cena_tutorial", Tutorial);
        Engine.AddScene("cena_menu_singleplayer", MenuSingleplayer);
        Engine.AddScene("cena_loading", Loading);
        Engine.AddScene("cena_teste", TestScreen);
    }

    /// <summary>A blank 128x128 texture, a style with one, a skin or a one-second clip for each unassigned art field.</summary>
    private static void Placeholders(object c)
    {
        foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            var v = f.GetValue(c);
            if (f.FieldType == typeof(Texture2D) && v == null) f.SetValue(c, Tex(f.Name));
            else if (f.FieldType == typeof(GUIStyle))
            {
                var style = (GUIStyle)v ?? new GUIStyle();
                style.normal.background ??= Tex(f.Name);
                f.SetValue(c, style);
            }
            else if (f.FieldType == typeof(GUISkin) && v == null) f.SetValue(c, new GUISkin { name = f.Name });
            else if (f.FieldType == typeof(AudioClip) && v == null) f.SetValue(c, new AudioClip(f.Name, 1f));
        }
    }

    private static Texture2D Tex(string name, int width = 128, int height = 128) => new Texture2D(width, height) { name = name };

    private static T Add<T>(GameObject go, Action<T> setup = null) where T : Component, new()
    {
        var c = go.AddComponent<T>();
        Placeholders(c);
        setup?.Invoke(c);
        return c;
    }

    private static T Add<T>(string name, Action<T> setup = null) where T : Component, new() => Add(new GameObject(name), setup);

    /// <summary>An orthographic camera showing 100 pixels a world unit.</summary>
    private static void MainCamera()
    {
        var camera = Add<Camera>("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.orthographic = true;
        camera.orthographicSize = UnityEngine.Screen.height / 200f;
    }

    private static S_Controlador_Audio Audio() => Add<S_Controlador_Audio>("Audio");

    /// <summary>A style whose background has the given size.</summary>
    private static void Size(GUIStyle style, int width, int height) => style.normal.background = Tex(style.normal.background.name, width, height);

    private static void MenuMinijogos()
    {
        MainCamera();
        var audio = Audio();
        Add<S_Controlador_Menu_Minijogos>("Menu", m =>
        {
            m.audio_manager = audio;
            m.color_Back = Color.white;
            m.img_logo = Tex("img_logo", 512, 256);
            m.popupBGTexture = Tex("popupBGTexture", 512, 300);
            foreach (var s in new[] { m.bt_sliding, m.bt_quiz, m.bt_build, m.bt_slidding_UK, m.bt_quiz_UK, m.bt_build_UK, m.bt_sliding_PT, m.bt_quiz_PT, m.bt_build_PT, m.bt_sliding_ES, m.bt_quiz_ES, m.bt_build_ES })
                Size(s, 256, 256);
        });
    }

    /// <summary>The scrolling background tile the game controllers copy: a quad large enough to cover the view.</summary>
    private static GameObject BackTile()
    {
        var go = new GameObject("BackTile");
        go.AddComponent<Renderer>();
        go.transform.localScale = new Vector3(12.8f, 8f, 1f);
        return Engine.MakeAsset(go);
    }

    private static string[] Names(string prefix) => new[] { prefix + "1", prefix + "2", prefix + "3" };

    private static void SlidingPuzzle()
    {
        MainCamera();
        var audio = Audio();
        var tile = new GameObject("tile");
        tile.AddComponent<SpriteRenderer>();
        Engine.MakeAsset(tile);
        foreach (var d in new[] { "easy", "medium", "hard" })
            foreach (var name in Names("puzzle_" + d).Concat(Names("puzzle_win_" + d)))
                Resources.Register("Prefabs/sliding/" + name, Tex(name, 500, 500));
        var manager = Add<s_controlador_sliding_puzzle>("Controlador", m =>
        {
            m.audio_manager = audio;
            m.tile_parent = new GameObject("Tiles");
            m.tile_prefab = tile;
            m.img_puzzle_background = Tex("img_puzzle_background", 540, 540);
            m.imagens_easy = Names("puzzle_easy"); m.imagens_medium = Names("puzzle_medium"); m.imagens_hard = Names("puzzle_hard");
            m.imagens_win_easy = Names("puzzle_win_easy"); m.imagens_win_medium = Names("puzzle_win_medium"); m.imagens_win_hard = Names("puzzle_win_hard");
            // Medal times in seconds, bronze, silver, gold; and the points each pays.
            m.highscore_easy = new float[] { 120, 60, 30 }; m.points_easy = new[] { 10, 20, 30 };
            m.highscore_medium = new float[] { 240, 120, 60 }; m.points_medium = new[] { 20, 40, 60 };
            m.highscore_hard = new float[] { 480, 240, 120 }; m.points_hard = new[] { 40, 80, 120 };
        });
        manager.gui_script = Add<s_controlador_gui>("GUI", g =>
        {
            g.manager = manager;
            g.back_tile_prefab = BackTile();
            g.color_back = Color.white;
            g.colortest = Color.white;
        });
    }
}
