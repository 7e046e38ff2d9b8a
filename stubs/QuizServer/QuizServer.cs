// Stand-in for the quiz server the game posts to: it keeps users and scores in memory and
// answers set_quiz_user.php, set_quiz_score.php, get_quiz_scores.php and
// get_quiz_score_variables.php; anything it can't serve gets "erro".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public class QuizServer
{
    private readonly HttpListener listener = new HttpListener();
    private readonly Dictionary<string, int> users = new Dictionary<string, int>();
    private readonly List<(string user, string quiz, int score)> scores = new List<(string, string, int)>();
    private readonly int pointsBase;
    private readonly Dictionary<string, int> multipliers;

    /// <param name="prefix">Where it listens, such as http://127.0.0.1:8642/quiz/</param>
    /// <param name="pointsBase">The base points a right answer is worth.</param>
    /// <param name="multipliers">The multiplier of levels C, B, A and S.</param>
    public QuizServer(string prefix, int pointsBase, int[] multipliers)
    {
        listener.Prefixes.Add(prefix);
        this.pointsBase = pointsBase;
        this.multipliers = new[] { "C", "B", "A", "S" }.Zip(multipliers).ToDictionary(p => p.First, p => p.Second);
    }

    public void Start()
    {
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                string reply;
                lock (users) reply = Answer(context.Request);
                var body = Encoding.UTF8.GetBytes(reply);
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }) { IsBackground = true }.Start();
    }

    public void Stop() => listener.Close();

    private static Dictionary<string, string> Form(HttpListenerRequest request)
    {
        var text = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
        return text.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
            .ToDictionary(p => Uri.UnescapeDataString(p[0].Replace('+', ' ')), p => p.Length > 1 ? Uri.UnescapeDataString(p[1].Replace('+', ' ')) : string.Empty);
    }

    private string Answer(HttpListenerRequest request)
    {
        var form = Form(request);
        string Field(string name) => form.TryGetValue(name, out var v) ? v.Trim() : string.Empty;
        switch (request.Url.Segments.Last())
        {
            case "set_quiz_user.php":
                if (Field("username") == string.Empty) return "erro";
                if (!users.TryGetValue(Field("username"), out int id)) users[Field("username")] = id = users.Count + 1;
                return id.ToString();
            case "set_quiz_score.php":
                if (!users.ContainsKey(Field("username")) || Field("quiz") == string.Empty || !int.TryParse(Field("score"), out int score)) return "erro";
                scores.Add((Field("username"), Field("quiz"), score));
                return "ok";
            case "get_quiz_scores.php":
                if (!int.TryParse(Field("numero"), out int count)) return "erro";
                return string.Join("#", scores.Where(s => s.quiz == Field("quiz")).GroupBy(s => s.user)
                    .Select(g => (user: g.Key, best: g.Max(s => s.score))).OrderByDescending(b => b.best).Take(count).Select(b => b.user + ";" + b.best));
            case "get_quiz_score_variables.php":
                return multipliers.TryGetValue(Field("dificuldade"), out int multiplier) ? pointsBase + "#" + multiplier : "erro";
            default:
                return "erro";
        }
    }

    /// <summary>Usage: QuizServer [--prefix URL] [--base N] [--multipliers C,B,A,S]</summary>
    public static void Main(string[] args)
    {
        string prefix = "http://127.0.0.1:8642/quiz/";
        int pointsBase = 10;
        int[] multipliers = { 1, 2, 3, 4 };
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--prefix") prefix = args[i + 1];
            if (args[i] == "--base") pointsBase = int.Parse(args[i + 1]);
            if (args[i] == "--multipliers") multipliers = args[i + 1].Split(',').Select(int.Parse).ToArray();
        }
        var server = new QuizServer(prefix, pointsBase, multipliers);
        server.Start();
        Console.WriteLine("Quiz server stand-in listening at " + prefix);
        Thread.Sleep(Timeout.Infinite);
    }
}
