/*
 * Plays the quiz scene, "2", as a player would, through the Quiz helpers at the end of the file.
 * Quiz.Manager looks up the s_controlador_qna on Controlador at each use; ChooseLevel clicks a
 * level button at a given x and clears the not-logged-in warning when userID is -1; Answer takes
 * the right or a wrong answer of the active question and clicks the enabled button showing that
 * text through Play.ClickText; PlayRound answers every question in order and presses next after
 * each. The tests then read the controller's fields, PlayerPrefs and the text screen.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class QuizTests
{
    [Fact]
    public void Splash_then_level_menu_in_the_chosen_language_whose_back_and_escape_leave_for_the_menu()
    {
        var prefs = Play.NewPrefs();
        // 2 gives the Spanish textures.
        File.WriteAllText(prefs, "languageChanged=2\n");
        Play.Start("2", prefs);
        Play.Run("wait 1");
        Assert.NotNull(Play.Drawn("splash_icon_ES"));
        Play.Run("wait 2");
        foreach (var level in new[] { "C", "B", "A", "S" }) Assert.NotNull(Play.Drawn("bt_menu_difficulty_" + level + "_ES"));
        // The background tile's texture offset has moved off zero.
        Assert.NotEqual(Vector2.zero, GameObject.Find("BackTile(Clone)").renderer.material.mainTextureOffset);

        Play.BackAndEscapeLeave("2", prefs);
    }

    [Fact]
    public void A_level_button_shows_its_splash_then_ten_questions_of_that_level_laid_out_for_it()
    {
        var prefs = Play.NewPrefs();
        // 1 gives Portuguese.
        File.WriteAllText(prefs, "languageChanged=1\n");
        Play.Start("2", prefs);
        // 500 470 is level B, and 1010 550 dismisses the warning for a player not logged in.
        Play.Run("wait 3", "click 500 470", "wait 0.3", "click 1010 550", "wait 1");
        Assert.NotNull(Play.Drawn("img_game_nivel_B_PT"));
        Play.Run("wait 1.5");
        var nivel = Quiz.Manager.nivel;
        Assert.Equal(Nivel_QnA.B, nivel.dificuldade);
        Assert.Equal(10, nivel.lista_perguntas.Count);
        // Level B's questions must all be among the "Médio;" lines of the Portuguese data file,
        // taking the text after the first semicolon.
        var portuguese = File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Data", "texto_niveis_PT.txt")).Where(l => l.StartsWith("Médio;")).Select(l => l.Split(';')[1]).ToList();
        Assert.All(nivel.lista_perguntas, p => Assert.Contains(p.texto, portuguese));
        var screen = Play.Screen();
        Assert.Contains("\"" + nivel.lista_perguntas[0].texto + "\"", screen);
        var answers = nivel.lista_perguntas[0].respostas;
        Assert.Equal(4, answers.Count);
        // Answers form a 2x2 grid, left x 119 and right x 646, top y 415 and bottom y 496: answer
        // 0 is top left, 1 bottom left, 2 top right and 3 bottom right.
        var corners = new[] { "[119,415", "[119,496", "[646,415", "[646,496" };
        for (int i = 0; i < 4; i++)
            Assert.Contains(screen.Split('\n'), l => l.StartsWith("gui Button " + corners[i]) && l.EndsWith("\"" + answers[i] + "\""));
        // The question clock counts up one per second, checked to one decimal place.
        float clock = Quiz.Manager.gui_manager.counter_clock;
        Play.Run("wait 1");
        Assert.Equal(clock + 1, Quiz.Manager.gui_manager.counter_clock, 1);
    }

    [Fact]
    public void An_answer_shows_right_or_wrong_with_its_sound_and_next_moves_on()
    {
        Play.Start("2");
        Play.Run("wait 3");
        // 200 is the level C button, the one whose best is kept as Quiz_total_certas_C.
        Quiz.ChooseLevel(200);
        Quiz.Answer(true);
        var screen = Play.Screen();
        Assert.Contains("\"Correct!\"", screen);
        Assert.Contains("sound bt_correct", screen);
        // 980 595 is next, and the active question becomes 1.
        Play.Run("click 980 595", "wait 0.4");
        Assert.Equal(1, Quiz.Manager.nivel.pergunta_activa);
        Quiz.Answer(false);
        screen = Play.Screen();
        Assert.Contains("\"Wrong!\"", screen);
        Assert.Contains("sound bt_incorrect", screen);
        // One right and one wrong leaves one right.
        Assert.Equal(1, Quiz.Manager.nivel.total_certas);
    }

    [Fact]
    public void After_ten_answers_the_end_shows_the_count_saves_the_best_and_pays_a_full_level_once()
    {
        var prefs = Play.NewPrefs();
        // Starting from 50 points, a full C level adds 10 to make 60, and its best of 10 is saved.
        File.WriteAllText(prefs, "MiniJogos_PontosTotal=50\n");
        Play.Start("2", prefs, platform: RuntimePlatform.Android);
        Play.Run("wait 3");
        Quiz.ChooseLevel(200);
        Quiz.PlayRound(10);
        var screen = Play.Screen();
        Assert.Contains("sound win", screen);
        Assert.Contains("\"10/10\"", screen);
        Assert.Contains(" points\"", screen);
        Assert.Contains("\"Congratulations!\"", screen);
        Assert.Equal(10, PlayerPrefs.GetInt("Quiz_total_certas_C"));
        Assert.Equal(60, PlayerPrefs.GetInt("MiniJogos_PontosTotal"));

        // On a phone the end screen stays while the ad shows: the menu comes 3 s later, or on the resume.
        var printed = Play.Printed("click 980 595", "wait 0.5");
        Assert.Contains("[ad stand-in] ad requested", printed);
        // Half a second after next the end screen is still up.
        Assert.Equal(Estado_de_Jogo_QnA.End, Quiz.Manager.game_state);
        Play.Run("wait 2.6");
        Assert.NotNull(Play.Drawn("bt_menu_difficulty_C"));

        Quiz.ChooseLevel(200);
        // 7 right pays nothing and leaves the saved best at 10.
        Quiz.PlayRound(7);
        Assert.Contains("\"7/10\"", Play.Screen());
        Assert.DoesNotContain(" points\"", Play.Screen());
        Assert.Equal(10, PlayerPrefs.GetInt("Quiz_total_certas_C"));
        // resume brings the menu back before the 3 s.
        Play.Run("click 980 595", "resume", "wait 0.5");
        Assert.NotNull(Play.Drawn("bt_menu_difficulty_C"));

        // A level of five questions all right pays; with no ad, next goes back once.
        Quiz.Manager.quiz_size = 5;
        // quiz_size is set before the level is chosen so it has five questions; 500 picks level B,
        // and the extra 1 s reaches Playing. PlayRound follows lista_perguntas.Count, so it
        // answers five.
        Quiz.ChooseLevel(500);
        Play.Run("wait 1");
        Assert.Equal(Estado_de_Jogo_QnA.Playing, Quiz.Manager.game_state);
        Application.internetReachability = NetworkReachability.NotReachable;
        Quiz.PlayRound(5);
        // Five right at B adds 20: 60 + 20 = 80.
        Assert.Equal(80, PlayerPrefs.GetInt("MiniJogos_PontosTotal"));
        Play.Run("wait 1", "click 980 595");
        Assert.Single(Play.Screen().Split('\n'), l => l == "sound bt_next");

        // On the desktop next goes back with no ad asked.
        Application.platform = RuntimePlatform.LinuxPlayer;
        // The scene keeps running, so platform, ad count and reachability change on the running
        // statics; the ad count zeroed here must still be 0 after next.
        PlayerPrefs.SetInt("ad", 0);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Play.Run("wait 0.5");
        Quiz.ChooseLevel(200);
        Quiz.PlayRound(5);
        printed = Play.Printed("click 980 595", "wait 0.5");
        Assert.DoesNotContain("ad requested", printed);
        Assert.Equal(0, PlayerPrefs.GetInt("ad"));
        Assert.NotNull(Play.Drawn("bt_menu_difficulty_C"));
    }

    [Fact]
    public void Back_or_escape_during_a_question_returns_to_the_level_menu_with_the_clock_reset()
    {
        Play.Start("2");
        Play.Run("wait 3");
        Quiz.ChooseLevel(200);
        Play.Run("click 80 710", "wait 0.4");
        Assert.NotNull(Play.Drawn("bt_menu_difficulty_S"));

        Quiz.ChooseLevel(200);
        Play.Run("key Escape");
        Assert.Equal(Estado_de_Jogo_QnA.Difficulty, Quiz.Manager.game_state);
        // Escape sets the clock to 0, and it stays 0 while the level menu shows.
        Assert.Equal(0, Quiz.Manager.gui_manager.counter_clock);
        Play.Run("wait 1");
        Assert.Equal(0, Quiz.Manager.gui_manager.counter_clock);
    }
}

/// <summary>Playing the quiz as a player would.</summary>
static class Quiz
{
    /// <summary>
    /// Looked up on each use, so it follows the scene that Play.Start loaded last.
    /// </summary>
    public static s_controlador_qna Manager => GameObject.Find("Controlador").GetComponent<s_controlador_qna>();

    /// <summary>From the level menu: a level button, then OK on the warning for a player not logged in.</summary>
    public static void ChooseLevel(int x)
    {
        Play.Run($"click {x} 470", "wait 0.3");
        // userID -1 means not logged in, which brings a warning dismissed by OK at 1010 550; the
        // waits come to 2.5 s logged in and 2.6 s otherwise.
        if (Manager.userID == -1) Play.Run("click 1010 550", "wait 0.1");
        Play.Run("wait 2.2");
    }

    /// <summary>Answers the question on screen, rightly or not; the popup stays up.</summary>
    public static void Answer(bool right)
    {
        var pergunta = Manager.nivel.lista_perguntas[Manager.nivel.pergunta_activa];
        // The wrong answer is the first one that differs from resposta_certa, and ClickText fails
        // when no enabled button shows the chosen text.
        Play.Run(Play.ClickText(right ? pergunta.resposta_certa : pergunta.respostas.First(r => r != pergunta.resposta_certa)));
    }

    public static void PlayRound(int right)
    {
        for (int i = 0; i < Manager.nivel.lista_perguntas.Count; i++)
        {
            // The first right questions are answered rightly: PlayRound(7) on ten questions gives
            // seven right and three wrong, each followed by next and 0.4 s.
            Answer(i < right);
            Play.Run("click 980 595", "wait 0.4");
        }
    }
}
