// The scenes the game loads, built in code as a scene file would hold them: the objects the
// scripts look up, their inspector values, prefabs and Resources. Art that nothing assigns gets a
// blank placeholder named after its field.
using System;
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

    private static void MainCamera() => Add<Camera>("Main Camera").transform.position = new Vector3(0, 0, -10);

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
}
