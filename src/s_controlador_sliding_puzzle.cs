/*
 * Runs a sliding-tile puzzle as a state machine driven by SwitchState. Start measures the screen,
 * sets up an orthographic camera, loads nine saved medal records from PlayerPrefs and moves to
 * Difficulty after two seconds. Loading_Game loads the chosen image, cuts it into an N×N grid of
 * sprite tiles with one transparent empty tile, and scrambles them from a fixed layout list.
 * Update forwards taps to check_touch, which swaps a tile next to the empty one; after each swap
 * check_win runs, and a win goes through ganhou, which grades the clock into a medal, saves points
 * and ends in End or End2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class s_controlador_sliding_puzzle : MonoBehaviour
{
    /// <summary>
    /// The Difficulty branch of SwitchState tests for Loading_Start to skip restarting the menu
    /// music on first entry, since Start already handles music.
    /// </summary>
    public Estado_De_Jogo game_state = Estado_De_Jogo.Loading_Start;

    public Texture2D imagem_puzzle;
    public GameObject tile_parent;
    /// <summary>
    /// Level 1 to 3, set by construir_puzzle; it fixes the grid side (3 + level - 1) and which
    /// group of three score slots is used.
    /// </summary>
    public int level;

    /// <summary>
    /// Tiles in build order: columns left to right, each column bottom to top; the n-th number of a
    /// layout string is applied to the n-th tile here.
    /// </summary>
    private List<Peça> lista_peças;

    public GameObject tile_prefab;
    public int tamanho_inicial_puzzle = 3;

    /// <summary>
    /// Tile from the last column and bottom row, drawn transparent; every move swaps with it.
    /// </summary>
    private Peça peça_vazia;

    /// <summary>
    /// playing gates tap input; animating drops taps that arrive while a swap is still moving.
    /// </summary>
    private bool playing = false;
    private bool animating = false;

    public s_controlador_gui gui_script;

    /// <summary>
    /// Per-medal time limits on the GUI clock; ganhou tests index 2, then 1, then 0, and awards the
    /// first limit the time does not exceed.
    /// </summary>
    public  float[] highscore_easy;
    /// <summary>
    /// Points per medal index; Start hands this same array to each Puzzle_Score of the difficulty.
    /// </summary>
    public  int[] points_easy;

    public  float[] highscore_medium;
    public  int[] points_medium;

    public  float[] highscore_hard;
    public int[] points_hard;
    public int score;

    /// <summary>
    /// While set, Update adds real frame time to the GUI clock.
    /// </summary>
    private bool play_clock;

    /// <summary>
    /// Screen scale against a 1280×800 layout; Start sets these, and ratioScale ends up as the
    /// smaller of the two so the board fits both ways.
    /// </summary>
    public static float RATIOX;
    public static float RATIOY;
    public static float ratioScale;

    /// <summary>
    /// Image names of the chosen difficulty; IndexOf(imagem_puzzle.name) on this list gives the
    /// image slot, so entries must equal the loaded textures' names.
    /// </summary>
    public List<string> current_puzzle_list = new List<string>();
    /// <summary>
    /// Resource names under Prefabs/sliding, indexed by the image number of the Loading_Game setup;
    /// the win arrays are read with the same index.
    /// </summary>
    public string[] imagens_easy;
    public string[] imagens_medium;
    public string[] imagens_hard;

    public string[] imagens_win_easy;
    public string[] imagens_win_medium;
    public string[] imagens_win_hard;

    public Texture2D imagem_win_puzzle;
    public Texture2D img_puzzle_background;

    /// <summary>
    /// Nine 1-based tile numbers per entry, for the 3×3 board of level 1.
    /// </summary>
    private string[] problemas_easy =
    {
        "2;7;5;8;3;6;4;1;9",
        "7;6;8;2;3;9;1;5;4",
        "2;5;1;9;4;6;7;3;8",
        "5;7;6;8;2;4;3;9;1",
        "5;8;7;1;4;9;6;3;2",
        "4;7;5;3;9;6;2;8;1",
         "2;7;5;8;3;6;4;1;9"
    };

    /// <summary>
    /// Sixteen numbers per entry, for the 4×4 board of level 2.
    /// </summary>
    private string[] problemas_medium =
    {
        "2;4;11;9;15;7;1;12;3;5;8;14;16;13;6;10",
        "15;14;1;10;16;3;11;6;7;9;8;5;4;12;13;2",
        "9;1;5;3;6;11;12;16;15;13;7;14;4;10;8;2",
        "9;12;4;3;15;6;5;7;8;2;14;10;1;13;11;16",
        "11;7;4;8;3;5;12;2;13;1;14;9;6;16;15;10",
        "7;4;12;6;13;15;1;14;9;2;3;8;11;5;10;16",
        "2;5;11;8;6;1;15;12;9;7;4;16;10;13;14;3"
    };

    /// <summary>
    /// Twenty-five numbers per entry, for the 5×5 board of level 3.
    /// </summary>
    private string[] problemas_hard =
    {
    "10;18;8;3;15;6;7;14;2;4;23;13;20;5;25;11;19;22;17;9;1;21;16;12;24",
    "10;4;3;22;20;23;13;9;5;2;7;6;15;8;12;11;17;21;14;19;1;24;16;25;18",
    "17;1;10;3;24;2;4;13;6;19;9;14;8;18;7;21;12;16;20;23;25;5;11;22;15",
    "9;6;8;3;24;11;23;14;1;4;18;2;10;15;20;21;16;17;22;19;5;25;12;7;13",
    "8;2;9;24;14;3;10;7;11;5;25;12;18;6;17;4;22;19;13;20;1;21;16;15;23",
    "1;5;17;25;7;9;11;2;15;4;3;8;23;12;18;22;21;14;20;19;13;16;10;24;6",
    "6;7;13;3;5;2;8;18;15;9;4;11;1;17;19;21;16;14;10;22;25;12;23;24;20"
    };

    /// <summary>
    /// Aspect ratio of the 1280×800 reference layout.
    /// </summary>
    private float originAspectRat = 1.6f;

    private float aspectRat;
    /// <summary>
    /// Screen-pixel offset equal to half the width or height the screen has beyond the reference
    /// aspect.
    /// </summary>
    public static Vector3 aspectCorrect;

    public S_Controlador_Audio audio_manager;

    public static float DPIRATIO = 1f;

    /// <summary>
    /// Nine slots, three images per difficulty: slot = (level - 1) * 3 + image index.
    /// </summary>
    public Puzzle_Score[] puzzle_score_list = new Puzzle_Score[9];
    /// <summary>
    /// Medal index 0 to 2 won on the last finish, or -1 for none.
    /// </summary>
    public int my_medal = -1;
    /// <summary>
    /// Points total read in Start and written back when a medal pays out.
    /// </summary>
    int total_pontos = 0;

    /// <summary>
    /// Returns null when no texture is found at that path, because of the as-cast.
    /// </summary>
    Texture2D LoadTexture(string name)
    {
         return Resources.Load("Prefabs/sliding/" + name, typeof(Texture2D)) as Texture2D;
    }

    /// <summary>
    /// Frees textures loaded through Resources once this object goes away, then forces a garbage
    /// collection.
    /// </summary>
    void OnDestroy()
    {
        Debug.Log("Unloading...");
        Resources.UnloadUnusedAssets();
        Debug.Log("Collecting...");
        System.GC.Collect();
    }

    void Start()
    {
        // Writes InGame as 0 here; Escape from the difficulty menu writes 1 before loading scene
        // 0.
        PlayerPrefs.SetInt("InGame", 0);

        // Starts menu music only if no track is set yet, so a track already playing is not
        // restarted.
        if (S_Controlador_Audio.current_music == null)
        {
            audio_manager.Play_Main_Menu_Music();
        }


        aspectRat = Screen.width / Screen.height;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Float division gives the true aspect, e.g. 1920×1080 gives 1.777.
        aspectRat = (float)Screen.width / (float)Screen.height;
        RATIOX = Screen.width / 1280f;
        RATIOY = Screen.height / 800f;

        float ajuste = 0;
        // Wider than 1.6: offset along x. E.g. 1920×1080: ajuste = 1 - 1.6/1.777 = 0.1, offset x =
        // 0.05 of 1920 = 96 px, ratioScale = RATIOY = 1.35.
        if (aspectRat >= originAspectRat)
        {
            ajuste = 1 - (originAspectRat / aspectRat);
            aspectCorrect = Camera.main.ViewportToScreenPoint(new Vector3(ajuste / 2, 0, 0));
            ratioScale = RATIOY;
        }

        else if(aspectRat < originAspectRat)
        {
            // Narrower: same on y with RATIOX as scale; e.g. 1024×768: ajuste = 1 - 1.333/1.6 ≈
            // 0.167, offset y ≈ 64 px, ratioScale = 0.8.
            ajuste = 1 - (aspectRat / originAspectRat);
            aspectCorrect = Camera.main.ViewportToScreenPoint(new Vector3(0, ajuste / 2, 0));
            ratioScale = RATIOX;
        }

        Camera.main.orthographic = true;
        // Half the view height is Screen.height/200 units, so one world unit covers 100 screen
        // pixels, matching Sprite.Create's default of 100 pixels per unit.
        Camera.main.orthographicSize = Screen.height / 200f;
        Camera.main.transform.position = Vector3.zero + new Vector3(0,0, -10);
        Camera.main.transform.rotation = Quaternion.identity;

        puzzle_score_list = new Puzzle_Score[9];

        // Slot i gets difficulty i/3: slots 0 to 2 are easy, 3 to 5 medium, 6 to 8 hard; e.g. slot
        // 4 reads keys SlidingPuzzle_Puzzle4_1 to _3 with points_medium.
        for (int i = 0; i < puzzle_score_list.Length; i++)
        {
            bool E1 = PlayerPrefs.GetInt("SlidingPuzzle_Puzzle" + i + "_" + 1, 0) == 1;
            bool E2 = PlayerPrefs.GetInt("SlidingPuzzle_Puzzle" + i + "_" + 2, 0) == 1;
            bool E3 = PlayerPrefs.GetInt("SlidingPuzzle_Puzzle" + i + "_" + 3, 0) == 1;
            

            switch (i / 3)
            {
                case 0:
                    puzzle_score_list[i] = new Puzzle_Score(new bool[] { E1, E2, E3 }, (i/3), points_easy);
                    break;

                case 1:
                    puzzle_score_list[i] = new Puzzle_Score(new bool[] { E1, E2, E3 }, (i/3), points_medium);
                    break;

                case 2:
                    puzzle_score_list[i] = new Puzzle_Score(new bool[] { E1, E2, E3 }, (i/3), points_hard);
                    break;
            }
        }

        total_pontos = PlayerPrefs.GetInt("MiniJogos_PontosTotal", 0);
        // Waits two seconds before showing the difficulty menu.
        this.StartCoroutine(Load_Playing(Estado_De_Jogo.Difficulty,2f));
    }

    private IEnumerator Load_Playing(Estado_De_Jogo state, float time_to_load)
    {
        yield return new WaitForSeconds(time_to_load);
        StartCoroutine(SwitchState(state));
    }

    public IEnumerator SwitchState(Estado_De_Jogo novo_estado, object param = null)
    {
        // Entering the menu stops input and removes every tile and the background from the board.
        if (novo_estado == Estado_De_Jogo.Difficulty)
        {
            // Start has already handled music on first entry, so only later returns to the menu
            // restart it.
            if (this.game_state != Estado_De_Jogo.Loading_Start)
            {
                audio_manager.Play_Main_Menu_Music();
            }
            playing = false;

            Destroy_Puzzle();
            game_state = Estado_De_Jogo.Difficulty;
            gui_script.Animate_Menu();
        }


        if (novo_estado == Estado_De_Jogo.Loading_Start)
        {
            game_state = Estado_De_Jogo.Loading_Start;
        }
        

        // Clears my_medal so the new round starts with no medal.
        if (novo_estado == Estado_De_Jogo.Loading_Game)
        {
            audio_manager.Play_Ingame_Music();
            gui_script.Animate_Loading(1);

            game_state = Estado_De_Jogo.Loading_Game;
            my_medal = -1;

            // No setup: rebuild with the stored level and image; current_puzzle_list is kept, so
            // the score slot lookup still works.
            if (param == null)
            {
                playing = false;
                Destroy_Puzzle();
                construir_puzzle(level, imagem_puzzle);
            }
            else
            {               
                // setup[0] is a Dificuldade value and setup[1] an image index within it; e.g. {1,
                // 2} loads imagens_medium[2] and builds level 2, a 4×4 board.
                int[] setup = (int[])param;

                // Without the Clear, AddRange would append after the previous difficulty's names
                // and IndexOf would return shifted slots.
                current_puzzle_list.Clear();

                switch ((Dificuldade)setup[0])
                {
                    case Dificuldade.Easy:

                        current_puzzle_list.AddRange(imagens_easy);
                        imagem_puzzle = LoadTexture(current_puzzle_list[setup[1]]);
                        imagem_win_puzzle = LoadTexture(imagens_win_easy[setup[1]]);
                        break;
                     case Dificuldade.Medium:

                        current_puzzle_list.AddRange(imagens_medium);
                        imagem_puzzle = LoadTexture(current_puzzle_list[setup[1]]);
                        imagem_win_puzzle = LoadTexture(imagens_win_medium[setup[1]]);
                        
                        break;
                    case Dificuldade.Hard:

                        current_puzzle_list.AddRange(imagens_hard);
                        imagem_puzzle = LoadTexture(current_puzzle_list[setup[1]]);
                        imagem_win_puzzle = LoadTexture(imagens_win_hard[setup[1]]);
                        break;
                }  
                // Dificuldade 0 to 2 becomes level 1 to 3.
                construir_puzzle(setup[0] + 1, imagem_puzzle);
            }
        }

       
        

        if (novo_estado == Estado_De_Jogo.Playing)
        {
            // Resuming from pause reverses the pause's z shift and returns early, without
            // resetting the clock.
            if (game_state == Estado_De_Jogo.Paused)
            {
                playing = true;
                tile_parent.transform.position -= new Vector3(0, 0, 10);               
                game_state = Estado_De_Jogo.Playing;
                
                yield break;
            }

            

            // Fresh start: zero the GUI clock and let Update advance it.
            game_state = Estado_De_Jogo.Playing;
            playing = true;

            gui_script.counter_clock = 0;
            play_clock = true;
        }

        

        // Pausing blocks taps, shifts the tiles 10 units in z and adds 10 s to the clock;
        // play_clock stays set, so the clock keeps running while paused.
        if (novo_estado == Estado_De_Jogo.Paused)
        {
            playing = false;
            tile_parent.transform.position += new Vector3(0, 0, 10);
            StartCoroutine(Add_Clock_Time(10));
            game_state = Estado_De_Jogo.Paused;
            

        }

        // Reached from Check_Points after a new medal: stop input and clock, then fade in the
        // empty tile so the whole picture shows before the victory animation.
        if (novo_estado == Estado_De_Jogo.End)
        {
            playing = false;
            play_clock = false;

            gui_script.Reset_Menu_Buttons();


            StopCoroutine("play_clock");

            // Waits the full fade, 1 s at speed 1, before changing state.
            yield return this.StartCoroutine(FadeIn_Peça(peça_vazia, 1));

            game_state = Estado_De_Jogo.End;
            StartCoroutine(gui_script.Animate_Victory());


        }

        if (novo_estado == Estado_De_Jogo.End2)
        {
            playing = false;
            play_clock = false;

            StopCoroutine("play_clock");

            // Coming from End, the empty tile is already faded in, so the fade is skipped before
            // the board is cleared.
            if (game_state != Estado_De_Jogo.End)
            {
                yield return this.StartCoroutine(FadeIn_Peça(peça_vazia, 1));
            }         

            Destroy_Puzzle();
            gui_script.Animate_End2();
            game_state = Estado_De_Jogo.End2;
        }



    }

    /// <summary>
    /// Runs ten times faster than real time, so 10 s are added over about one second; the last
    /// frame can add slightly more.
    /// </summary>
    private IEnumerator Add_Clock_Time(float time)
    {
        float counter = 0;

        while (counter < time)
        {
            counter += Time.deltaTime * 10;
            gui_script.counter_clock += Time.deltaTime * 10;
            yield return 0;
        }

    }

    /// <summary>
    /// Removes every child of tile_parent, tiles and BackPuzzle alike; Destroy takes effect only
    /// after the current frame's update, so the children stay in place while the loop walks them.
    /// </summary>
    private void Destroy_Puzzle()
    {
        if (tile_parent.transform != null)
        {
            foreach (Transform child in tile_parent.transform)
            {
                if (child != tile_parent.transform)
                {
                    Destroy(child.gameObject);
                }
            }
        }
    }



    private void construir_puzzle(int level, Texture2D imagem)
    {
        this.level = level;
        // Side of 3, 4 or 5 tiles for levels 1, 2, 3.
        int tamanho_quadrado = tamanho_inicial_puzzle + (level - 1);

        // Tile width in texture pixels, truncated; e.g. a 500 px image at level 1 gives 166,
        // leaving 2 px unused.
        float decimal_size_quadrado = (float)imagem.width / (float)tamanho_quadrado;
        int size_quadrado = (int)decimal_size_quadrado;

        lista_peças = new List<Peça>();
        tile_parent.transform.position = Vector3.zero;


        for (int i = 0; i < tamanho_quadrado; i++)
        {
            for (int j = 0; j < tamanho_quadrado; j++)
            {
                // Texture rects start at the bottom-left, so i picks the column and j the row
                // counted from the bottom.
                Sprite new_sprite = Sprite.Create(imagem, new Rect(i * size_quadrado, j * size_quadrado, size_quadrado, size_quadrado), new Vector2(0, 0));                

                // Places tiles at 100 px per unit and shifts both axes by half of imagem_puzzle's
                // height, which centres the grid on the origin for a square image.
                GameObject New_box = Instantiate(tile_prefab, new Vector3(i * size_quadrado / 100f - imagem_puzzle.height / 100f / 2f, j * size_quadrado / 100f - imagem_puzzle.height / 100f / 2f, 1), Quaternion.identity) as GameObject;


                // Scales so the whole image spans 500 reference pixels times the screen scale; the
                // position takes the same factor so tiles stay edge to edge, e.g. a 1000 px image
                // on 1280×800 gets 0.5.
                New_box.transform.localScale = new Vector3(ratioScale * (500f / imagem.width), ratioScale * (500f / imagem.width), 1);
                New_box.transform.position = new Vector3(New_box.transform.position.x * ratioScale * (500f/imagem.width), New_box.transform.position.y * ratioScale * (500f / imagem.width), 0);

                New_box.GetComponent<SpriteRenderer>().sprite = new_sprite;
                New_box.transform.parent = tile_parent.transform;

                Peça pedaço = New_box.AddComponent<Peça>();
                // Slot numbers run from 1 to side² in build order.
                pedaço.current_Pos = lista_peças.Count + 1;
                // Recorded before scrambling, so this is where the tile belongs; check_win
                // compares against it.
                pedaço.pos_soluçao = pedaço.transform.localPosition;
                // Column side-1, row 0: the bottom-right tile becomes the empty one.
                if (i==tamanho_quadrado-1 && j==0)
                {
                    New_box.GetComponent<SpriteRenderer>().color = Color.clear;
                    peça_vazia = pedaço;
                }
                lista_peças.Add(pedaço);

                New_box.AddComponent<BoxCollider2D>();

            }
        }


        // Picks one of the seven fixed layouts for the level at random.
        switch(level)
        {
            case 1:
                randomize_puzzle(problemas_easy[UnityEngine.Random.Range(0, problemas_easy.Length)]);
            break;
            case 2:
                randomize_puzzle(problemas_medium[UnityEngine.Random.Range(0, problemas_medium.Length)]);
            break;
            case 3:
                randomize_puzzle(problemas_hard[UnityEngine.Random.Range(0, problemas_hard.Length)]);
            break;
        }

         GameObject background_puzzle = new GameObject("BackPuzzle");
         SpriteRenderer bg_sprite = background_puzzle.AddComponent<SpriteRenderer>();
         // Centre pivot and ratioScale scale; parenting lets Destroy_Puzzle remove it with the
         // tiles.
         bg_sprite.sprite = Sprite.Create(img_puzzle_background, new Rect(0, 0, img_puzzle_background.width, img_puzzle_background.height), new Vector2(0.5f, 0.5f));
         background_puzzle.transform.localScale = new Vector3(ratioScale, ratioScale, 1f);
         background_puzzle.transform.parent = tile_parent.transform;

         // Moves the whole board only after scrambling, since the layout step assigns world
         // positions from stored local ones and needs the parent at the origin.
         tile_parent.transform.position = new Vector3(-1.46f * ratioScale,-0.9f*ratioScale,0);

    }

    /// <summary>
    /// Tile i goes to the solved position of tile (number at i) - 1; e.g. "2;7;5;…" sends tile 0 to
    /// tile 1's place and tile 1 to tile 6's. Empty fields are skipped.
    /// </summary>
    void randomize_puzzle(string problema)
    {
        Debug.Log(problema);
        string[] problema_lista = problema.Split(';');

        for(int i =0;i<(problema_lista.Length);i++)
        {
            if(problema_lista[i] != string.Empty)
            {
                lista_peças[i].transform.position = lista_peças[int.Parse(problema_lista[i])-1].pos_soluçao;
            }
        }

    }

    /// <summary>
    /// Fisher–Yates shuffle of tile world positions: each step swaps tile n with a random tile from
    /// 0 to n.
    /// </summary>
    void randomize_puzzle(List<Peça> lista_peças)
    {
        System.Random rng = new System.Random();
        int n = lista_peças.Count;        
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);
            Vector3 value = lista_peças[k].gameObject.transform.position;
            lista_peças[k].gameObject.transform.position = lista_peças[n].gameObject.transform.position;
            lista_peças[n].gameObject.transform.position = value;
        }
    }

    /// <summary>
    /// Every tile, the empty one included, must sit at its recorded local spot; Unity's Vector3 ==
    /// treats vectors within about 1e-5 as equal, so lerp rounding does not block a win.
    /// </summary>
    public bool check_win()
    {
        foreach (Peça pedaco in lista_peças)
        {
            if (pedaco.transform.localPosition != pedaco.pos_soluçao)
            {
                return false;
            }
        }

        return true;
    }

    void Update()
    {
        if(play_clock)
        {
            gui_script.counter_clock += Time.deltaTime;
        }

        // While Home or Menu is held, 0 is written to the ad preference every frame.
        if (Input.GetKey(KeyCode.Home))
        {
            PlayerPrefs.SetInt("ad", 0);
        }
        if (Input.GetKey(KeyCode.Menu))
        {
            PlayerPrefs.SetInt("ad", 0);
        }
        

        // Taps count only while playing, which pause, the end states and a win all clear.
        if (playing)
        {
            if (Input.GetMouseButtonDown(0))
            {
                check_touch(Input.mousePosition);
            }
        }

        // Escape on the menu leaves for scene 0; in game or after a finish it returns to the menu;
        // in the loading states it does nothing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (game_state == Estado_De_Jogo.Difficulty)
            {
                PlayerPrefs.SetInt("InGame", 1);
                Application.LoadLevel(0);
            }
            if (game_state == Estado_De_Jogo.Playing || game_state == Estado_De_Jogo.Paused || game_state == Estado_De_Jogo.End || game_state == Estado_De_Jogo.End2)
            {
                StartCoroutine(SwitchState(Estado_De_Jogo.Difficulty));
            }
        }




    }




    /// <summary>
    /// Finds the tapped tile by its collider and swaps it if its distance to the empty tile is one
    /// tile step in pixel units.
    /// </summary>
    void check_touch(Vector2 position)
    {  
        foreach(Peça pedaco in lista_peças)
        {
            Vector3 posição = Camera.main.ScreenToWorldPoint(position);
            Vector2 wp = new Vector2(posição.x, posição.y);
        
            // OverlapPoint gives a single collider at the point; the loop looks for the tile that
            // owns it.
            if (pedaco.gameObject.GetComponent<BoxCollider2D>() == Physics2D.OverlapPoint(wp))
            {
                int size_side = imagem_puzzle.width;
                int dimension = tamanho_inicial_puzzle + (level-1);
                // Integer division before the float cast matches the truncated tile size used when
                // building.
                float cube_side = size_side / dimension;

                // Computed with each axis's scale because ratioScale equals one of them; e.g. 500
                // px image, level 1, 1280×800: 166 × 1 × 1 = 166, and a side neighbour sits 1.66
                // units × 100 = 166 away.
                int max_adjacente_dist =(int) (cube_side*RATIOX*(500f/imagem_puzzle.width));
                int max_adjacente_dist2 = (int)(cube_side * RATIOY * (500f / imagem_puzzle.width));

                float adjacente_dist = Vector3.Distance(pedaco.gameObject.transform.position, peça_vazia.gameObject.transform.position) * 100;

                // Truncating the difference accepts distances within one unit of either value; a
                // diagonal tile, about 235 away in that example, fails.
                if((int)(adjacente_dist - max_adjacente_dist) == 0 || (int)(adjacente_dist - max_adjacente_dist2) == 0)
                {
                    StartCoroutine("troca_peças_lugar", pedaco);
                    Play_Swipe();
                }   
                // Stops at the first tile hit, whether or not it moved.
                break;
            }
        }
    }



    IEnumerator troca_peças_lugar(Peça peça)
    {
        // One swap at a time; a solved board after the animation triggers the win path.
        if (animating == false)
        {
            animating = true;
            yield return peça.StartCoroutine("troca_lugar", peça_vazia);

            if (check_win())
            {
                Play_Win();
                playing = false;
                ganhou();
            }
          
            animating = false;
        }
    }

    /// <summary>
    /// Pays the medal's points, marks it in memory and in PlayerPrefs, adds to the saved total and
    /// ends the round in End.
    /// </summary>
    void Check_Points(Puzzle_Score saved_score,int my_medal)
    {
        score = saved_score.Get_Points(my_medal);
        saved_score.completed_medals[my_medal] = true;

        // Same slot formula as puzzle_score_list, with medal + 1 to match the _1 to _3 suffixes
        // read in Start.
        PlayerPrefs.SetInt("SlidingPuzzle_Puzzle" + ((level - 1)*3 + current_puzzle_list.IndexOf(imagem_puzzle.name)) + "_" + (my_medal + 1), 1);
        // The += updates the cached total before it is stored.
        PlayerPrefs.SetInt("MiniJogos_PontosTotal", total_pontos += score);
        PlayerPrefs.Save();
        StartCoroutine(SwitchState(Estado_De_Jogo.End));
    }

    void ganhou()
    {      
        // Slot for this round; e.g. level 3 with image 2 gives 8, the last slot.
        Puzzle_Score saved_score = puzzle_score_list[(level - 1) *3 + current_puzzle_list.IndexOf(imagem_puzzle.name)];

        my_medal = -1;

        // E.g. limits {120, 90, 60} and a time of 75 give medal 1; a time above 120 leaves -1.
        switch (level)
        {
            case 1:
                if (gui_script.counter_clock <= highscore_easy[2])
                {
                    my_medal = 2;
                }
                else if (gui_script.counter_clock <= highscore_easy[1])
                {
                    my_medal = 1;
                }
                else if (gui_script.counter_clock <= highscore_easy[0])
                {
                    my_medal = 0;
                }
                break;

            case 2:
                if (gui_script.counter_clock <= highscore_medium[2])
                {
                    my_medal = 2;
                }
                else if (gui_script.counter_clock <= highscore_medium[1])
                {
                    my_medal = 1;
                }
                else if (gui_script.counter_clock <= highscore_medium[0])
                {
                    my_medal = 0;
                }
                break;

            case 3:
                if (gui_script.counter_clock <= highscore_hard[2])
                {
                    my_medal = 2;
                }
                else if (gui_script.counter_clock <= highscore_hard[1])
                {
                    my_medal = 1;
                }
                else if (gui_script.counter_clock <= highscore_hard[0])
                {
                    my_medal = 0;
                }
                break;
        }


        // Only a medal not yet held pays points; a repeat or no medal goes to End2.
        if (my_medal >= 0 && saved_score.completed_medals[my_medal] == false)
        {
            Check_Points(saved_score,my_medal);
        }
        else
        {
            StartCoroutine(SwitchState(Estado_De_Jogo.End2));
        }



    }


    /// <summary>
    /// Fades the empty tile from clear to white over 1/speed seconds; Color.Lerp clamps, so it ends
    /// at white.
    /// </summary>
    IEnumerator FadeIn_Peça(Peça peça_vazia,float speed)
    {
        SpriteRenderer rend = peça_vazia.GetComponent<SpriteRenderer>();
        float i = 0;

        while(i<1)
        {
            i += Time.deltaTime * speed;
            rend.color = Color.Lerp(Color.clear, Color.white, i);
            yield return 0;
        }    
    }





    /// <summary>
    /// Thin wrappers so UI events can trigger sounds through audio_manager.
    /// </summary>
    public void Play_Bt_Back()
    {
        audio_manager.Play_Bt_Back();
    }

    public void Play_Bt_Next()
    {
        audio_manager.Play_Bt_Next();
    }

    public void Play_Bt_Yes()
    {
        audio_manager.Play_Bt_Yes();
    }

    public void Play_Bt_No()
    {
        audio_manager.Play_Bt_No();
    }

    public void Play_Swipe()
    {
        audio_manager.Play_Swipe();
    }

    /// <summary>
    /// Reset reuses the No sound, Start below uses Yes and Help uses Menu.
    /// </summary>
    public void Play_Bt_Reset()
    {
        audio_manager.Play_Bt_No();
    }

    public void Play_Bt_Menu()
    {
        audio_manager.Play_Bt_Menu();
    }

    public void Play_Bt_Start()
    {
        audio_manager.Play_Bt_Yes();
    }

    public void Play_Bt_Help()
    {
        audio_manager.Play_Bt_Menu();
    }

    /// <summary>
    /// The audio manager's Play_Win is a coroutine, so it is started here rather than called.
    /// </summary>
    public void Play_Win()
    {
        StartCoroutine(audio_manager.Play_Win());
    }



}
