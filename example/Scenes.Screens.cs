// The tutorial slideshow, the single-player menu, the loading screen and the test screen.
using System;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The download the loading screen follows; a setting of the host.</summary>
    public static string LoadingUrl = "file://" + System.IO.Path.Combine(AppContext.BaseDirectory, "Data", "texto_niveis.txt");

    private static void Tutorial()
    {
        MainCamera();
        var show = Add<s_slideshow>("Slideshow", s => s.temporizador = 10);
        // The array of three is created after Add returns; each slide fills its slot and points
        // back at the show.
        show.slides = new s_single_slide[3];
        for (int i = 0; i < 3; i++)
        {
            var go = new GameObject("Slide" + (i + 1));
            // n is declared inside the loop, so each slide's setup uses its own prefix; the setups
            // that read i run at once within Add.
            string n = "slide" + (i + 1);
            show.slides[i] = Add<s_single_slide>(go, s => { s.imagemFundo = Tex(n + "_fundo", 1280, 800); s.slideshow = show; });
            Add<s_elemento_grafico>(go, e => { e.imagem = Tex(n + "_imagem", 400, 300); e.posicao_x = 440; e.posicao_y = 150; e.tamanho_h = 400; e.tamanho_v = 300; e.inicial = true; });
            Add<s_elemento_texto>(go, e => { e.texto = "Slide " + (i + 1); e.posicao_x = 440; e.posicao_y = 480; e.tamanho_h = 400; e.tamanho_v = 60; e.inicial = true; });
            // Each slide has an input area at (540, 560), 200x80, naming Change_Slide with the
            // parameter "right".
            Add<S_Elemento_Input>(go, e => { e.posicao_x = 540; e.posicao_y = 560; e.tamanho_h = 200; e.tamanho_v = 80; e.funçao_a_chamar = "Change_Slide"; e.parametro = "right"; e.inicial = true; });
        }
    }

    private static void MenuSingleplayer()
    {
        MainCamera();
        Add<s_menu_singleplayer>("Menu");
    }

    /// <summary>Starts the loading screen's bar on a download, as the scene that loads it would.</summary>
    public class LoadingStarter : MonoBehaviour
    {
        public s_loading_screen screen;
        public string url;

        /// <summary>
        /// The coroutine is started on the loading screen component, so it belongs to that object;
        /// the download begins in Start.
        /// </summary>
        void Start() { screen.StartCoroutine(screen.activar_barra_WWW(new WWW(url))); }
    }

    private static void Loading()
    {
        MainCamera();
        new GameObject("New Sprite").AddComponent<SpriteRenderer>();
        var bar = Add<s_progress_bar>("ProgressBar", b =>
        {
            // The bar sits 10 pixels inside the frame on each side: 340 + 10 = 350, 600 + 10 =
            // 610, 600 − 20 = 580 and 60 − 20 = 40.
            b.frame_x = 340; b.frame_y = 600; b.frame_h = 600; b.frame_v = 60;
            b.barra_x = 350; b.barra_y = 610; b.barra_h = 580; b.barra_v = 40;
        });
        var screen = Add<s_loading_screen>("Loading", l => { l.background = Tex("background", 1280, 800); l.barra_progresso = bar; });
        Add<LoadingStarter>("LoadingStarter", s => { s.screen = screen; s.url = LoadingUrl; });
    }

    /// <summary>
    /// Each root gets a 200x200 sprite named after it and is made active or inactive as asked.
    /// </summary>
    private static GameObject Root(string name, Vector3 position, bool active)
    {
        var go = new GameObject(name);
        go.transform.position = position;
        go.AddComponent<SpriteRenderer>().sprite = Sprite.Create(Tex(name, 200, 200), new Rect(0, 0, 200, 200), new Vector2(0.5f, 0.5f));
        go.SetActive(active);
        return go;
    }

    private static void TestScreen()
    {
        MainCamera();
        Add<testeload>("Teste", t =>
        {
            // Of the four roots, only menu starts active.
            t.menu = Root("menu", new Vector3(-4, 2.5f, 0), true);
            t.qna = Root("qna", new Vector3(-2, 2.5f, 0), false);
            t.build = Root("build", new Vector3(0, 2.5f, 0), false);
            t.sliding = Root("sliding", new Vector3(2, 2.5f, 0), false);
        });
        Add<S_Test>("Medal");
        new GameObject("Floor").AddComponent<BoxCollider>().size = new Vector3(12, 0.5f, 10);
        // The position is set through a lookup by name, because the chained call above yields the
        // collider rather than the object.
        GameObject.Find("Floor").transform.position = new Vector3(0, -3.5f, 0);
        for (int i = 0; i < 4; i++)
        {
            var body = new GameObject("Body" + (i + 1));
            // The four bodies stand at x = −4.5, −1.5, 1.5 and 4.5, at y −1, above the floor at
            // −3.5.
            body.transform.position = new Vector3(-4.5f + i * 3, -1, 0);
            body.AddComponent<Renderer>().material.color = new Color(0.2f, 0.6f, 0.2f);
            body.AddComponent<Rigidbody>().mass = 10;
            body.AddComponent<BoxCollider>();
            Add<EventListenersScatteredCS>(body);
        }
        Add<S_BuildDino_Aux>("DinoAux", a =>
        {
            a.pieces = new[] { Tex("dino_piece1", 200, 128), Tex("dino_piece2", 200, 128), Tex("dino_piece3", 200, 128) };
            a.background = Tex("dino_background", 800, 560);
        });
        Add<S_Gizmos>("Gizmos");
    }
}
