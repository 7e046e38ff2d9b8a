/*
 * Runs a Unity quiz mini-game. Start sets up the orthographic camera and the static screen-ratio
 * values, reads the saved best results for each difficulty from PlayerPrefs, and after two seconds
 * opens the difficulty menu through SwitchState. Choosing a difficulty builds a level from the
 * localized semicolon-separated text asset: its questions are shuffled and trimmed to quiz_size.
 * Each answer goes through Escolheu_Resposta, which scores it, plays a sound and moves to
 * Answered. Later calls to SwitchState with Playing advance the question index until the last
 * question ends the round. State is shared with the GUI manager through counter_clock, showLoading
 * and answered_correct. Separate coroutines post forms to a quiz server for users, score values,
 * scores and highscores, and split the replies on '#'.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class s_controlador_qna : MonoBehaviour
{
    /// <summary>
    /// Holds one difficulty's round: its questions, the index of the active question, the count of
    /// correct answers and the bonus points paid for a perfect round.
    /// </summary>
    public class C_QnA_Nivel
    {

        public class C_QnA_Pergunta
        {
            public string texto;
            /// <summary>
            /// Check_Resposta_Certa compares the chosen answer to this with exact string equality.
            /// </summary>
            public string resposta_certa;
            public List<string> respostas = new List<string>();

            /// <summary>
            /// Fisher–Yates shuffle done in place; each order is equally likely for a given random
            /// sequence.
            /// </summary>
            public void Shuffle_Respostas()
            {
                // Lists with zero or one entry are left unchanged.
                if (respostas.Count < 2)
                    return;
                int n = respostas.Count;
                while (n > 1)
                {
                    n--;
                    // Range(int, int) excludes its upper bound, so n + 1 lets k equal n and an
                    // element may stay in place; with three answers the first pass picks k from 0
                    // to 2.
                    int k = UnityEngine.Random.Range(0, n + 1);
                    string value = respostas[k];
                    respostas[k] = respostas[n];
                    respostas[n] = value;
                }
            }
        }

        public Nivel_QnA dificuldade;
        public int total_certas;
        public int pontos;
        public List<C_QnA_Pergunta> lista_perguntas = new List<C_QnA_Pergunta>();
        /// <summary>
        /// Stays -1 until Build_Level sets it to 0; SwitchState then increments it once per
        /// answered question.
        /// </summary>
        public int pergunta_activa = -1;

        /// <summary>
        /// Uses the same in-place Fisher–Yates shuffle on the questions; Build_Level runs it before
        /// trimming, so the kept questions are a random subset.
        /// </summary>
        public void Shuffle_Perguntas()
        {
            if (lista_perguntas.Count < 2)
                return;
            int n = lista_perguntas.Count;
            while (n > 1)
            {
                n--;
                int k = UnityEngine.Random.Range(0, n + 1);
                var value = lista_perguntas[k];
                lista_perguntas[k] = lista_perguntas[n];
                lista_perguntas[n] = value;
            }
        }
    }

    /// <summary>
    /// Replaced with a freshly built level each time SwitchState enters Loading_Playing.
    /// </summary>
    public C_QnA_Nivel nivel;

    /// <summary>
    /// Indexed by the numeric difficulty value passed to Build_Level, so it needs an entry for
    /// every value used.
    /// </summary>
    public int[] pontosPorNivel;

    /// <summary>
    /// Parsed by ParseCSV; Awake may swap in the PT or ES asset.
    /// </summary>
    public TextAsset texto_niveis;

    public TextAsset texto_niveis_PT;


    public TextAsset texto_niveis_ES;

    public Estado_de_Jogo_QnA game_state;

    /// <summary>
    /// Best counts of correct answers per difficulty, persisted in PlayerPrefs; Build_Level uses
    /// them to zero a level's bonus once a perfect result is stored.
    /// </summary>
    public int respostas_correctas_C;
    public int respostas_correctas_B;
    public int respostas_correctas_A;
    public int respostas_correctas_S;

    public s_controlador_qna_gui gui_manager;

    /// <summary>
    /// This initializer reads Screen when the component is created; Start reassigns it with the
    /// current size.
    /// </summary>
    public float aspectRat = (float)Screen.width / (float)Screen.height;
    public float originAspectRat = 1.6f;

    [HideInInspector]
    public static Vector3 aspectCorrect;

    /// <summary>
    /// Scale factors relative to a 1280x800 reference; Start recomputes both.
    /// </summary>
    public static float RATIOX = Screen.width / 1280f;
    public static float RATIOY = Screen.height / 800f;
    /// <summary>
    /// Start sets this to RATIOY when the screen is at least as wide as 1.6, otherwise to RATIOX.
    /// </summary>
    public static float ratioScale = 0;

    public static float DPIRATIO = 1.0f;

    public int total_pontos;
    public S_Controlador_Audio audio_manager;

    /// <summary>
    /// Set by Get_All_Quiz_DB to the last difficulty, in C, B, A, S order, that received any
    /// questions.
    /// </summary>
    private C_QnA_Nivel current_level;

    /// <summary>
    /// While true, Update adds each frame's time to the GUI manager's counter_clock.
    /// </summary>
    private bool play_clock;
    public int base_time_points = 0;

    #region Server
    public string URL_GET_QUIZ = "http://www.quizserver.example/quiz/get_quiz_questions.php";
    public string URL_GET_QUIZ_SCORE_VARIABLES = "http://www.quizserver.example/quiz/get_quiz_score_variables.php";

    public string URL_SET_SCORE = "http://www.quizserver.example/quiz/set_quiz_score.php";
    public string URL_SET_USERNAME = "http://www.quizserver.example/quiz/set_quiz_user.php";
    public string URL_GET_SCORES = "http://www.quizserver.example/quiz/get_quiz_scores.php";

    public string username = string.Empty;
    public string email = string.Empty;
    /// <summary>
    /// -1 means no registered user; server failures reset it, and SwitchState saves a score only
    /// when it is not -1.
    /// </summary>
    public int userID = -1;
    public string quiz_name = string.Empty;
    public List<string> highscores = new List<string>();


    /// <summary>
    /// Filled by Get_Score_Values; AddScore multiplies it by quiz_pontos_dif_mult, so both stay 0
    /// until a reply is parsed.
    /// </summary>
    private int quiz_pontos_base = 0;
    private int quiz_pontos_dif_mult = 0;

    public string[] quiz_dif;
    #endregion
    /// <summary>
    /// Upper bound on questions per round; Build_Level removes extras, and a value of 0 empties the
    /// list.
    /// </summary>
    public int quiz_size = 0;
    private void OnDestroy()
    {
        Debug.Log("Unloading...");
        Resources.UnloadUnusedAssets();
        Debug.Log("Collecting...");
        GC.Collect();
    }

    private void Awake()
    {
        // Cleared here; Update sets it back to 1 before loading scene 0 from the difficulty menu.
        PlayerPrefs.SetInt("InGame", 0);
        Debug.Log("Unloading...");
        Resources.UnloadUnusedAssets();
        Debug.Log("Collecting...");
        GC.Collect();
        // A value of 1 selects the Portuguese asset and 2 the Spanish one; any other value keeps
        // the asset assigned in the Inspector.
        if (PlayerPrefs.GetInt("languageChanged") == 1)
        {
            texto_niveis = texto_niveis_PT;
        }
        else if (PlayerPrefs.GetInt("languageChanged") == 2)
        {
            texto_niveis = texto_niveis_ES;
        }  
    }
    #region Server Communication
    /// <summary>
    /// Posts quiz and difficulty and expects a reply like "10#3": base 10 and multiplier 3, so
    /// AddScore later adds 30 per correct answer. A part that fails to parse sets its value to 0.
    /// </summary>
    IEnumerator Get_Score_Values(string quiz_name, string dificuldade)
    {
        WWWForm form = new WWWForm();
        form.AddField("quiz", quiz_name);
        form.AddField("dificuldade", dificuldade);
        WWW w = new WWW(URL_GET_QUIZ_SCORE_VARIABLES, form);
        gui_manager.showLoading = true;
        yield return w;
        gui_manager.showLoading = false;

        if (string.IsNullOrEmpty(w.error))
        {
            Debug.Log(w.text);
            if (w.text != "erro")
            {
                var vars = w.text.Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
                // A reply with fewer than two parts leaves both values unchanged and clears
                // userID.
                if (vars.Length > 1)
                {
                    vars[0] = vars[0].Trim();
                    vars[1] = vars[1].Trim();
                    int.TryParse(vars[0], out quiz_pontos_base);
                    int.TryParse(vars[1], out quiz_pontos_dif_mult);
                }
                else userID = -1;
            }
            else
            {
                Debug.Log("erro " + w.text);
            }
        }
        else
        {
            Debug.Log("erro " + w.text);
        }
    }

    /// <summary>
    /// Skips the request when the trimmed username is blank. A reply that parses as an integer
    /// becomes userID and keeps the name and email; any other reply clears all three. A network
    /// error or the reply "erro" leaves the previous values.
    /// </summary>
    public IEnumerator Save_User(string username, string email)
    {
        WWWForm form = new WWWForm();
        username = username.Trim();
        email = email.Trim();
        if (username == string.Empty) yield break;
        form.AddField("username", username);
        form.AddField("email", email);
        WWW w = new WWW(URL_SET_USERNAME, form);
        gui_manager.showLoading = true;
        yield return w;
        gui_manager.showLoading = false;

        if (string.IsNullOrEmpty(w.error))
        {
            Debug.Log(w.text);
            if (w.text != "erro")
            {
                this.username = username;
                this.email = email;
                if (int.TryParse(w.text.Trim(), out userID))
                {
                }
                else
                {
                    userID = -1;
                    this.username = string.Empty;
                    this.email = string.Empty;
                }
            }
            else
            {
                Debug.Log("erro " + w.text);
            }
        }
        else
        {
            Debug.Log("erro " + w.text);
        }
    }

    /// <summary>
    /// Requests numero questions, parses them with Get_All_Quiz_DB, then waits for the score
    /// values; any failure clears userID.
    /// </summary>
    IEnumerator Get_Quiz_File(string quiz_name, string dificuldade, int numero)
    {
        WWWForm form = new WWWForm();
        form.AddField("quiz", quiz_name);
        form.AddField("dificuldade", dificuldade);
        form.AddField("numero", numero);
        Debug.Log("sending: " + quiz_name + " | " + dificuldade + " | " + numero);
        WWW w = new WWW(URL_GET_QUIZ, form);
        yield return w;

        if (string.IsNullOrEmpty(w.error))
        {
            Debug.Log(w.text);
            if (w.text != "erro")
            {
                Get_All_Quiz_DB(w.text);
                yield return StartCoroutine(Get_Score_Values(quiz_name, dificuldade));
            }
            else
            {
                Debug.Log("erro " + w.text);
                userID = -1;
            }
        }
        else
        {
            Debug.Log("erro " + w.text);
            userID = -1;
        }
    }

    /// <summary>
    /// Records are split on '#' and fields on ';': a level tag, the question text, then answer and
    /// flag pairs where the flag "1" marks the correct answer. For example, "básico;Q;A;0;B;1" adds
    /// Q to level C with answers A and B, B correct.
    /// </summary>
    private void Get_All_Quiz_DB(string file)
    {
        var temp = file.Split(new string[] { "#" }, System.StringSplitOptions.RemoveEmptyEntries);
        
        var level_c = new C_QnA_Nivel();
        level_c.dificuldade = Nivel_QnA.C;
        var level_b = new C_QnA_Nivel();
        level_b.dificuldade = Nivel_QnA.B;
        var level_a = new C_QnA_Nivel();
        level_a.dificuldade = Nivel_QnA.A;
        var level_s = new C_QnA_Nivel();
        level_s.dificuldade = Nivel_QnA.S;

        var current_lvl = level_c;

        foreach (var set in temp)
        {
            var text = set.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (set == string.Empty) continue;
            // Records with fewer than six fields, meaning fewer than two answer and flag pairs,
            // are skipped.
            if (text.Length < 6) continue;

            var pergunta = new C_QnA_Nivel.C_QnA_Pergunta();

            // Tags match as case-insensitive prefixes; a record with no known tag joins the level
            // chosen for the previous record, starting with C.
            if (text[0].ToLower().StartsWith("básico"))
                current_lvl = level_c;
            if (text[0].ToLower().StartsWith("elementar"))
                current_lvl = level_b;
            if (text[0].ToLower().StartsWith("avançado"))
                current_lvl = level_a;
            if (text[0].ToLower().StartsWith("pro"))
                current_lvl = level_s;

            pergunta.texto = text[1];
            // The bound stops before the last field so text[i + 1] stays in range, and the extra
            // i++ at the end of the body makes each pass step over one answer and flag pair.
            for (int i = 2; i < text.Length - 1; i++)
            {
                if (text[i] == string.Empty || text[i] == "\r\n")
                    continue;

                if (text[i + 1].Equals("1"))
                {
                    // A correct answer with two or more '&' keeps only the text before the first
                    // one, so "Paris&x&" becomes "Paris"; with exactly one '&' nothing is added
                    // for that answer.
                    var indexFirst = text[i].IndexOf('&');

                    if (indexFirst != -1)
                    {
                        var indexLast = text[i].LastIndexOf('&');
                        if (indexLast > indexFirst)
                        {
                            pergunta.resposta_certa = text[i].Substring(0, indexFirst);
                            pergunta.respostas.Add(pergunta.resposta_certa);

                        }
                    }
                    else
                    {
                        pergunta.resposta_certa = text[i];
                        pergunta.respostas.Add(text[i]);
                    }
                }
                else
                {
                    pergunta.respostas.Add(text[i]);
                }
                i++;
            }
            current_lvl.lista_perguntas.Add(pergunta);
        }

        // Checked in order C, B, A, S, so the last non-empty level wins.
        if (level_c.lista_perguntas.Count > 0)
            current_level = level_c;
        if (level_b.lista_perguntas.Count > 0)
            current_level = level_b;
        if (level_a.lista_perguntas.Count > 0)
            current_level = level_a;
        if (level_s.lista_perguntas.Count > 0)
            current_level = level_s;
    }
    #endregion
    private void Start()
    {
        #region Soundtrack
        // Music starts only when nothing is already playing, so existing music continues.
        if (S_Controlador_Audio.current_music == null)
            audio_manager.Play_Main_Menu_Music();
        #endregion

        #region Resolution
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        RATIOX = Screen.width / 1280f;
        RATIOY = Screen.height / 800f;

        aspectRat = (float)Screen.width / (float)Screen.height;

        float aspectRateDiff = 0f;

        // At 1920x1080 the ratio is about 1.78, so diff = 1 - 1.6/1.78 ≈ 0.1 and the offset is 5%
        // of the width, 96 px across, with scale RATIOY = 1.35.
        if (aspectRat >= originAspectRat)
        {
            aspectRateDiff = 1f - (originAspectRat / aspectRat);

            aspectCorrect = Camera.main.ViewportToScreenPoint(new Vector3(aspectRateDiff / 2f, 0f, 0f));
            ratioScale = RATIOY;
        }
        else if (aspectRat < originAspectRat)
        {
            // At 1024x768 the ratio is about 1.33, so diff ≈ 0.167 and the offset is about 0.083 ×
            // 768 ≈ 64 px down, with scale RATIOX = 0.8.
            aspectRateDiff = 1f - (aspectRat / originAspectRat);

            aspectCorrect = Camera.main.ViewportToScreenPoint(new Vector3(0f, aspectRateDiff / 2f, 0f));
            ratioScale = RATIOX;
        }

        Camera.main.orthographic = true;
        // Orthographic size is half the view height in world units, so height / 200 gives 100
        // pixels per world unit.
        Camera.main.orthographicSize = Screen.height / 200f;
        Camera.main.transform.position = Vector3.zero + new Vector3(0, 0, -10);
        Camera.main.transform.rotation = Quaternion.identity;
        #endregion

        // A key that was never saved reads as 0.
        respostas_correctas_C = PlayerPrefs.GetInt("Quiz_total_certas_C", 0);
        respostas_correctas_B = PlayerPrefs.GetInt("Quiz_total_certas_B", 0);
        respostas_correctas_A = PlayerPrefs.GetInt("Quiz_total_certas_A", 0);
        respostas_correctas_S = PlayerPrefs.GetInt("Quiz_total_certas_S", 0);
        StartCoroutine(Load_Playing(Estado_de_Jogo_QnA.Difficulty, 2));
    }

    /// <summary>
    /// Waits the given seconds, then starts SwitchState; it opens the first menu and moves from
    /// Loading_Playing to Playing.
    /// </summary>
    IEnumerator Load_Playing(Estado_de_Jogo_QnA state, float time_to_load)
    {
        yield return new WaitForSeconds(time_to_load);
        StartCoroutine(SwitchState(state, null));
    }

    #region Server Communication 2
    /// <summary>
    /// Replaces highscores with the '#'-separated entries; an empty or whitespace-only reply, an
    /// error or "erro" leaves the list unchanged.
    /// </summary>
    public IEnumerator Get_Highscores(string quiz_name, int numero)
    {
        WWWForm form = new WWWForm();
        form.AddField("quiz", quiz_name);
        form.AddField("numero", numero);
        WWW w = new WWW(URL_GET_SCORES, form);
        gui_manager.showLoading = true;
        yield return w;
        gui_manager.showLoading = false;

        if (string.IsNullOrEmpty(w.error))
        {
            Debug.Log(w.text);
            if (w.text != "erro")
            {
                if (w.text != string.Empty && w.text.Trim() != string.Empty)
                {
                    var scores = w.text.Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
                    highscores.Clear();
                    foreach (var score in scores)
                    {
                        if (score != string.Empty)
                        {
                            highscores.Add(score);
                        }
                    }
                }
            }
            else
            {
                Debug.Log("erro " + w.text);
            }
        }
        else
        {
            Debug.Log("erro " + w.text);
        }
    }
    #endregion
    #region State Machine

    /// <summary>
    /// Each block runs when novo_estado matches it. param must be a boxed int for Loading_Playing
    /// and a boxed bool for Answered, and is ignored otherwise. The method ends by yielding for one
    /// frame.
    /// </summary>
    public IEnumerator SwitchState(Estado_de_Jogo_QnA novo_estado, object param)
    {
        if (novo_estado == Estado_de_Jogo_QnA.Loading_Start)
        {
            game_state = Estado_de_Jogo_QnA.Loading_Start;
        }


        if (novo_estado == Estado_de_Jogo_QnA.Loading_Playing)
        {
            audio_manager.Play_Ingame_Music();
            gui_manager.Animate_Loading();
            play_clock = true;
            game_state = Estado_de_Jogo_QnA.Loading_Playing;
            nivel = Build_Level((int)param);
            // Playing is reached first from here, which only sets game_state, so the first
            // question keeps index 0; later requests advance or end the round.
            StartCoroutine(Load_Playing(Estado_de_Jogo_QnA.Playing, 2));
        }


        if (novo_estado == Estado_de_Jogo_QnA.Difficulty)
        {
            // Menu music is skipped when arriving from Loading_Start.
            if (game_state != Estado_de_Jogo_QnA.Loading_Start)
            {
                audio_manager.Play_Main_Menu_Music();
            }
            gui_manager.Animate_Menu();
            game_state = Estado_de_Jogo_QnA.Difficulty;
        }


        if (novo_estado == Estado_de_Jogo_QnA.Playing)
        {
            if (game_state == Estado_de_Jogo_QnA.Loading_Playing)
            {
                game_state = Estado_de_Jogo_QnA.Playing;
                yield break;
            }

            //se for a ultima pergunta do nivel atual
            if (nivel.pergunta_activa == nivel.lista_perguntas.Count - 1)
            {
                //Ganhou o quiz
                if (nivel.total_certas == nivel.lista_perguntas.Count && nivel.pontos > 0)
                {
                    // Bonus points reach the shared total only for a perfect round whose pontos
                    // Build_Level left non-zero.
                    PlayerPrefs.SetInt("MiniJogos_PontosTotal", PlayerPrefs.GetInt("MiniJogos_PontosTotal", 0) + nivel.pontos);
                }
                Play_Win();
                play_clock = false;
                // Added before Save_Score starts, so the posted total_pontos includes the time
                // points.
                AddTimeScore(gui_manager.counter_clock);
                game_state = Estado_de_Jogo_QnA.End;
                // A round played while logged in is recorded on the quiz server.
                if (userID != -1)
                    StartCoroutine(Save_Score(quiz_name, nivel.dificuldade.ToString()));
                StartCoroutine(gui_manager.Animate_Victory());


                // Mathf.Max makes each stored best only increase.
                switch (nivel.dificuldade)
                {
                    case Nivel_QnA.C:
                        respostas_correctas_C = Mathf.Max(respostas_correctas_C, nivel.total_certas);
                        PlayerPrefs.SetInt("Quiz_total_certas_C", respostas_correctas_C);
                        PlayerPrefs.Save();
                        break;
                    case Nivel_QnA.B:
                        respostas_correctas_B = Mathf.Max(respostas_correctas_B, nivel.total_certas);
                        PlayerPrefs.SetInt("Quiz_total_certas_B", respostas_correctas_B);
                        PlayerPrefs.Save();
                        break;
                    case Nivel_QnA.A:
                        respostas_correctas_A = Mathf.Max(respostas_correctas_A, nivel.total_certas);
                        PlayerPrefs.SetInt("Quiz_total_certas_A", respostas_correctas_A);
                        PlayerPrefs.Save();
                        break;
                    case Nivel_QnA.S:
                        respostas_correctas_S = Mathf.Max(respostas_correctas_S, nivel.total_certas);
                        PlayerPrefs.SetInt("Quiz_total_certas_S", respostas_correctas_S);
                        PlayerPrefs.Save();
                        break;
                }
            }
            else
            {
                nivel.pergunta_activa++;
                game_state = Estado_de_Jogo_QnA.Playing;
            }
        }

        //popup -- se foi correta ou incorrecta
        if (novo_estado == Estado_de_Jogo_QnA.Answered)
        {
            gui_manager.Animate_Pop_Up();
            // Unboxing requires param to be a bool.
            if ((bool)param)
            {
                gui_manager.answered_correct = true;

            }
            else
            {
                gui_manager.answered_correct = false;
            }
            game_state = Estado_de_Jogo_QnA.Answered;
        }

        yield return 0;
    }
    #endregion

    #region Server Connection
    /// <summary>
    /// Posts username, quiz name and total_pontos; the difficulty is only passed on to
    /// Get_Score_Values. On success it refreshes the score values and the top five highscores; any
    /// failure clears userID.
    /// </summary>
    IEnumerator Save_Score(string quiz_name, string dificuldade)
    {
        WWWForm form = new WWWForm();
        form.AddField("username", username);
        form.AddField("quiz", quiz_name);
        form.AddField("score", total_pontos);
        WWW w = new WWW(URL_SET_SCORE, form);
        gui_manager.showLoading = true;
        yield return w;
        gui_manager.showLoading = false;


        if (string.IsNullOrEmpty(w.error))
        {
            Debug.Log(w.text);
            if (w.text != "erro")
            {
                yield return StartCoroutine(Get_Score_Values(quiz_name, dificuldade));
                yield return StartCoroutine(Get_Highscores(quiz_name, 5));
            }
            else
            {
                Debug.Log("erro " + w.text);
                userID = -1;
            }
        }
        else
        {
            Debug.Log("erro " + w.text);
            userID = -1;
        }
    }
    #endregion

    /// <summary>
    /// Each line is one question with ';' fields: level tag, question text, then answers, the
    /// correct one prefixed with "(R)", which is stripped. Lines tagged for another difficulty are
    /// skipped; untagged lines are kept. "Básico;Q;(R)A;B" read for level C gives Q with answers A
    /// and B, A correct, then shuffled.
    /// </summary>
    private void ParseCSV(C_QnA_Nivel nivel, string file)
    {
        var temp = file.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (var set in temp)
        {
            var text = set.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (set == string.Empty) continue;
            var pergunta = new C_QnA_Nivel.C_QnA_Pergunta();
            if (text[0].StartsWith("Básico") && nivel.dificuldade != Nivel_QnA.C ||
                text[0].StartsWith("Médio") && nivel.dificuldade != Nivel_QnA.B ||
                text[0].StartsWith("Avançado") && nivel.dificuldade != Nivel_QnA.A ||
                text[0].StartsWith("Pro") && nivel.dificuldade != Nivel_QnA.S) continue;
            pergunta.texto = text[1];
            for (int i = 2; i < text.Length; i++)
            {
                if (text[i] == string.Empty || text[i] == "\r\n") continue;
                if (text[i].StartsWith("(R)"))
                {
                    text[i] = text[i].Remove(0, 3);
                    pergunta.resposta_certa = text[i];
                }
                pergunta.respostas.Add(text[i]);
            }
            pergunta.Shuffle_Respostas();
            nivel.lista_perguntas.Add(pergunta);
        }
    }

    private C_QnA_Nivel Build_Level(int level)
    {
        var temp = new C_QnA_Nivel();
        temp.dificuldade = (Nivel_QnA)level;
        ParseCSV(temp, texto_niveis.text);
        temp.Shuffle_Perguntas();
        // Removes from the end after the shuffle, keeping the first quiz_size questions.
        while (temp.lista_perguntas.Count > quiz_size)
        {
            temp.lista_perguntas.RemoveAt(temp.lista_perguntas.Count - 1);
        }        
        Debug.Log("nivel dif: " + temp.dificuldade + " num perg: " + temp.lista_perguntas.Count);
        // The bonus comes from the table, then is zeroed when the stored best equals the question
        // count, for example a best of 10 with 10 questions.
        temp.pontos = pontosPorNivel[level];
        temp.pergunta_activa = 0;
        switch ((Nivel_QnA)level)
        {
            case Nivel_QnA.C:
                if (respostas_correctas_C == temp.lista_perguntas.Count)
                    temp.pontos = 0;
                break;
            case Nivel_QnA.B:
                if (respostas_correctas_B == temp.lista_perguntas.Count)
                    temp.pontos = 0;
                break;
            case Nivel_QnA.A:
                if (respostas_correctas_A == temp.lista_perguntas.Count)
                    temp.pontos = 0;
                break;
            case Nivel_QnA.S:
                if (respostas_correctas_S == temp.lista_perguntas.Count)
                    temp.pontos = 0;
                break;
        }
        return temp;
    }

    /// <summary>
    /// With base 10 and multiplier 3 each correct answer adds 30; both are 0 until Get_Score_Values
    /// succeeds.
    /// </summary>
    public void AddScore()
    {
        total_pontos += quiz_pontos_dif_mult * quiz_pontos_base;
    }

    /// <summary>
    /// With base_time_points 50, 8 correct and 95 seconds: 400 - 9 = 391, clamped to 50. With 0
    /// correct: 0 - 9, clamped to 0. The seconds use integer division by 10.
    /// </summary>
    public void AddTimeScore(float seconds)
    {
        int points = base_time_points * nivel.total_certas;
        points -= (int)seconds/10;
        points = Mathf.Clamp(points, 0, base_time_points);
        total_pontos += points;
    }

    /// <summary>
    /// Scores the answer, plays the matching sound, then passes the same check result to Answered;
    /// the second check gives the same result because the active question has not changed.
    /// </summary>
    public void Escolheu_Resposta(string resposta)
    {
        if (Check_Resposta_Certa(resposta))
        {
            AddScore();
            Play_Bt_Answer_Correct();
            nivel.total_certas++;
        }
        else
        {
            Play_Bt_Answer_Incorrect();
        }

        StartCoroutine(SwitchState(Estado_de_Jogo_QnA.Answered, Check_Resposta_Certa(resposta)));
    }

    /// <summary>
    /// Needs pergunta_activa to be a valid index into the current level.
    /// </summary>
    private bool Check_Resposta_Certa(string resposta)
    {
        return nivel.lista_perguntas[nivel.pergunta_activa].resposta_certa == resposta;
    }

    private void Update()
    {
        if (play_clock)
            gui_manager.counter_clock += Time.deltaTime;
        
        // Holding Home or Menu sets the "ad" preference to 0.
        if (Input.GetKey(KeyCode.Home))
        {
            PlayerPrefs.SetInt("ad", 0);
        }

        if (Input.GetKey(KeyCode.Menu))
        {
            PlayerPrefs.SetInt("ad", 0);
        }
        

        // Escape always stops and resets the clock. From the menu it loads scene 0; from Playing
        // or End it returns to the menu; in other states it does nothing more.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            play_clock = false;
            gui_manager.counter_clock = 0;
            if (game_state == Estado_de_Jogo_QnA.Difficulty)
            {
                PlayerPrefs.SetInt("InGame", 1);
                Application.LoadLevel(0);
            }
            if (game_state == Estado_de_Jogo_QnA.Playing ||
                game_state == Estado_de_Jogo_QnA.End)
            {
                StartCoroutine(SwitchState(Estado_de_Jogo_QnA.Difficulty, null));
            }
        }
    }

    /// <summary>
    /// These wrappers forward UI events to the audio manager.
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
    /// Reset reuses the No button sound.
    /// </summary>
    public void Play_Bt_Reset()
    {
        audio_manager.Play_Bt_No();
    }

    public void Play_Bt_Menu()
    {
        audio_manager.Play_Bt_Menu();
    }

    public void Play_Bt_Answer_Correct()
    {
        audio_manager.Play_Bt_Correct();
    }

    public void Play_Win()
    {
        // The audio manager's win sound runs as a coroutine on this component.
        StartCoroutine(audio_manager.Play_Win());
    }

    public void Play_Bt_Answer_Incorrect()
    {
        audio_manager.Play_Bt_Incorrect();
    }
}
