/*
 * Runs the quiz scene, "2", against a local QuizServer started for each test on a free loopback
 * port, with Host.QuizServer pointed at it and set back on Dispose. xUnit builds a new instance
 * per test, so every test gets its own server and address. LogIn fills the login popup by clicks
 * and typed text, and the tests then read login state from the scene's controller through
 * Quiz.Manager.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class QuizServerTests : IDisposable
{
    /// <summary>
    /// Read when the instance is built, before the constructor body replaces the address.
    /// </summary>
    private readonly string saved = Host.QuizServer;
    private readonly QuizServer server;

    private static int FreePort()
    {
        // Port 0 lets the system choose a free port; the listener is stopped at once so QuizServer
        // can bind it.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    public QuizServerTests()
    {
        Host.QuizServer = $"http://127.0.0.1:{FreePort()}/quiz/";
        server = new QuizServer(Host.QuizServer, 10, new[] { 1, 2, 3, 4 });
        server.Start();
    }

    public void Dispose()
    {
        server.Stop();
        Host.QuizServer = saved;
    }

    private static void LogIn(string name)
    {
        // 1000 700 opens the login popup, 700 320 and 700 400 focus the name and e-mail fields,
        // and 1010 550 confirms.
        Play.Run("click 1000 700", "click 700 320", "type " + name, "click 700 400", "type " + name + "@example.pt", "click 1010 550", "wait 0.3");
    }

    [Fact]
    public async System.Threading.Tasks.Task Login_keeps_the_user_id_and_enables_the_scores_popup_which_fetches_the_highscores()
    {
        // A user and a score of 42 are stored first through the server's form endpoints, so the
        // scores popup has a row to show and the login below is expected to get id 2.
        var client = new HttpClient();
        (await client.PostAsync(Host.QuizServer + "set_quiz_user.php", new StringContent("username=Rui&email=r", null, "application/x-www-form-urlencoded"))).EnsureSuccessStatusCode();
        (await client.PostAsync(Host.QuizServer + "set_quiz_score.php", new StringContent("username=Rui&quiz=quiz&score=42", null, "application/x-www-form-urlencoded"))).EnsureSuccessStatusCode();
        Play.Start("2");
        Play.Run("wait 3");
        Assert.Contains("disabled", Play.Drawn("bt_score"));

        // Confirming with nothing typed leaves userID at -1.
        Play.Run("click 1000 700", "click 1010 550", "wait 0.3");
        Assert.Equal(-1, Quiz.Manager.userID);

        // Only a name is typed; the loading text shows until the wait, and the stored name is the
        // typed one cut to its first 14 characters.
        Play.Run("click 1000 700", "click 700 320", "type Bartolomeu Dias Pereira", "click 1010 550");
        Assert.Contains("\"A carregar. Por favor aguarde...\"", Play.Screen());
        Play.Run("wait 0.3");
        Assert.DoesNotContain("A carregar", Play.Screen());
        Assert.Equal("Bartolomeu Dia", Quiz.Manager.username);
        Assert.Equal(2, Quiz.Manager.userID);
        Assert.DoesNotContain("disabled", Play.Drawn("bt_score"));

        // 1216 716 opens the scores popup with the seeded row; the level buttons behind it are
        // disabled until 1010 550 closes it.
        Play.Run("click 1216 716", "wait 0.3");
        var screen = Play.Screen();
        Assert.Contains("\"Rui\"", screen);
        Assert.Contains("\"42\"", screen);
        Assert.Contains("disabled", Play.Drawn("bt_menu_difficulty_C"));
        Play.Run("click 1010 550");
        Assert.DoesNotContain("\"Rui\"", Play.Screen());
    }

    [Fact]
    public void A_player_not_logged_in_is_warned_before_a_level_and_with_no_server_stays_logged_out()
    {
        // With the server down the login fails and leaves userID -1 and an empty name.
        server.Stop();
        Play.Start("2");
        Play.Run("wait 3");
        LogIn("Ana");
        Assert.Equal(-1, Quiz.Manager.userID);
        Assert.Equal(string.Empty, Quiz.Manager.username);

        // Not logged in, 200 470 brings the warning, 230 560 closes it and stays in level choice,
        // and 780 470 with OK at 1010 550 starts level A.
        Play.Run("click 200 470", "wait 0.3");
        Assert.Contains("Não fez login.", Play.Screen());
        Play.Run("click 230 560", "wait 0.5");
        Assert.Equal(Estado_de_Jogo_QnA.Difficulty, Quiz.Manager.game_state);
        Assert.DoesNotContain("Não fez login.", Play.Screen());

        Play.Run("click 780 470", "wait 0.3", "click 1010 550", "wait 0.1");
        Assert.Equal(Estado_de_Jogo_QnA.Loading_Playing, Quiz.Manager.game_state);
        Assert.Equal(Nivel_QnA.A, Quiz.Manager.nivel.dificuldade);
    }

    [Fact]
    public void Rounds_played_while_logged_in_are_saved_and_the_final_scores_list_them_best_first()
    {
        // On Android next at the end asks for an ad, and resume goes on at once.
        Play.Start("2", platform: RuntimePlatform.Android);
        Play.Run("wait 3");
        LogIn("Ana");
        Quiz.ChooseLevel(200);
        Quiz.PlayRound(10);
        Play.Run("click 980 595", "resume", "wait 0.2");
        // The row at 397,239 holds the first player's name.
        Assert.Contains(Play.Screen().Split('\n'), l => l.StartsWith("gui Label [397,239") && l.EndsWith("\"Ana\""));
        Play.Run("click 1010 550", "wait 3.5");
        Assert.DoesNotContain("\"Ana\"", Play.Screen());

        // The name field still holds the three letters typed before, so three backspaces clear it
        // for the second login.
        Play.Run("click 1000 700", "click 700 320", "key Backspace", "key Backspace", "key Backspace");
        LogIn("Bea");
        Quiz.ChooseLevel(200);
        Quiz.PlayRound(10);
        Play.Run("click 980 595", "wait 3.2");
        // Labels at x 397 are names and at x 634 scores, so rows alternate name and score: the
        // second player must come first with a higher score than the first.
        var rows = Play.Screen().Split('\n').Where(l => l.StartsWith("gui Label [397,") || l.StartsWith("gui Label [634,")).ToList();
        Assert.Contains("\"Bea\"", rows[0]);
        Assert.Contains("\"Ana\"", rows[2]);
        Assert.True(int.Parse(rows[1].Split('"')[1]) > int.Parse(rows[3].Split('"')[1]));
    }
}
