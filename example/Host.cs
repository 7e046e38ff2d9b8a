// The host's part that Unity plays for the game: it boots the engine stand-in, loads the first
// scene, runs frames at a fixed step and turns input commands, one a line, into pointer, key,
// touch and text input; `screen` prints what the last frame drew.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Host
{
    /// <summary>The quiz server's base URL the quiz scene points its controller at.</summary>
    public static string QuizServer = "http://127.0.0.1:8642/quiz/";

    /// <summary>Starts afresh: every object gone, preferences read from the given file.</summary>
    public static void Boot(string prefsPath)
    {
        // Scenes.Register returns at once after its first call, so booting again keeps the same
        // build order without adding the scenes a second time.
        Scenes.Register();
        Engine.Reset();
        PlayerPrefs.FilePath = prefsPath;
        // FilePath is set before Reload so that the preferences come from the file just named
        // rather than from the previous one.
        PlayerPrefs.Reload();
    }

    /// <summary>
    /// Parsing with the invariant culture makes "1.5" read the same on any machine; a comma decimal
    /// such as "1,5" throws a FormatException instead.
    /// </summary>
    private static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    /// <summary>
    /// The loop stops early once a quit has been requested, so a long wait after a quit runs no
    /// further frames.
    /// </summary>
    private static void Frames(int n) { for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame(); }
    /// <summary>
    /// Commands give y from the top of the screen, while Unity's pointer coordinates count from the
    /// bottom; with a height of 800, a command y of 100 becomes 700.
    /// </summary>
    private static void Pointer(float x, float y) => Input.MoveMouse(x, UnityEngine.Screen.height - y);

    /// <summary>Runs one command; returns what it prints.</summary>
    public static string Execute(string line)
    {
        // Empty entries are dropped so that repeated spaces don't make blank arguments; a command
        // given too few arguments throws IndexOutOfRangeException when a[1] or a later index is
        // read.
        var a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return string.Empty;
        switch (a[0])
        {
            case "scene":
                // A number loads by build index and any other word loads by name; the index is
                // boxed to object so both branches of ?: share a type. For example, "scene 2"
                // loads cena_qna and "scene cena_tutorial" loads by name.
                Engine.LoadScene(int.TryParse(a[1], out int index) ? index : (object)a[1]);
                Frames(1);
                break;
            // Seconds become a frame count: with a step of 0.02 s, "wait 0.5" gives 0.5 / 0.02 =
            // 25 frames. Math.Round sends exact halves to the even number.
            case "wait": Frames((int)Math.Round(F(a[1]) / Engine.Step)); break;
            case "click":
                // The press and the release land on different frames, so scripts that poll the
                // button see the down and the up separately; two frames run after the release.
                Pointer(F(a[1]), F(a[2])); Input.PressMouse(); Frames(1);
                Input.ReleaseMouse(); Frames(2);
                break;
            case "drag":
                Pointer(F(a[1]), F(a[2])); Input.PressMouse(); Frames(1);
                // The pointer moves in ten equal steps, one frame each, from the start point to
                // the end point. For example, "drag 0 0 100 0" visits x = 10, 20, … 100.
                for (int i = 1; i <= 10; i++) { Pointer(F(a[1]) + (F(a[3]) - F(a[1])) * i / 10, F(a[2]) + (F(a[4]) - F(a[2])) * i / 10); Frames(1); }
                Input.ReleaseMouse(); Frames(1);
                break;
            case "swipe":
                float h = UnityEngine.Screen.height;
                // Touches flip y by the screen height, as the pointer does; the Moved and Ended
                // phases both sit at the end point, one frame each.
                Input.SetTouch(F(a[1]), h - F(a[2]), TouchPhase.Began); Frames(1);
                Input.SetTouch(F(a[3]), h - F(a[4]), TouchPhase.Moved); Frames(1);
                Input.SetTouch(F(a[3]), h - F(a[4]), TouchPhase.Ended); Frames(1);
                break;
            case "key": Input.PressKey(Key(a[1])); Frames(1); Input.ReleaseKey(Key(a[1])); Frames(1); break;
            // The key stays down through later commands until a matching release.
            case "hold": Input.PressKey(Key(a[1])); Frames(1); break;
            case "release": Input.ReleaseKey(Key(a[1])); Frames(1); break;
            // The text is taken from the trimmed line after "type ", so its inner spaces survive,
            // unlike the split words; a bare "type" throws ArgumentOutOfRangeException.
            case "type": Input.Type(line.Trim().Substring(5)); Frames(1); break;
            case "send":
                var target = GameObject.Find(a[1]);
                // A missing object is reported and no frame runs.
                if (target == null) return "no object " + a[1] + "\n";
                // Words after the method name are rejoined with single spaces into one string
                // argument; with none, null is sent.
                target.SendMessage(a[2], a.Length > 3 ? string.Join(" ", a.Skip(3)) : null);
                Frames(1);
                break;
            case "pause": Engine.Broadcast("OnApplicationPause", true); Frames(1); break;
            case "resume": Engine.Broadcast("OnApplicationPause", false); Frames(1); break;
            // The file is read and its tags listed without running any frame.
            case "xml": return ReadXml(File.ReadAllText(a[1]));
            case "screen": return TextScreen.Render();
            case "quit": Application.Quit(); break;
            default: return "unknown command: " + a[0] + "\n";
        }
        return string.Empty;
    }

    /// <summary>
    /// Key names match case-insensitively, so "space" gives KeyCode.Space; an unknown name throws
    /// ArgumentException.
    /// </summary>
    private static KeyCode Key(string name) => (KeyCode)Enum.Parse(typeof(KeyCode), name, true);

    /// <summary>Each tag TinyXmlReader finds: its name, opening or closing, and an opening tag's content.</summary>
    public static string ReadXml(string xml)
    {
        var sb = new StringBuilder();
        var reader = new TinyXmlReader(xml);
        while (reader.Read())
            sb.AppendLine(reader.isOpeningTag ? "open " + reader.tagName + " \"" + reader.content + "\"" : "close " + reader.tagName);
        return sb.ToString();
    }

    public static void Main(string[] args)
    {
        string prefs = "playerprefs.txt", scene = "0";
        // Options are read as name and value pairs. An unknown name is skipped together with its
        // value, and a trailing argument without a value is ignored.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--prefs": prefs = args[i + 1]; break;
                case "--scene": scene = args[i + 1]; break;
                case "--quiz-server": QuizServer = args[i + 1]; break;
                case "--loading-url": Scenes.LoadingUrl = args[i + 1]; break;
                case "--seed": UnityEngine.Random.InitState(int.Parse(args[i + 1])); break;
                case "--platform": Application.platform = Enum.Parse<RuntimePlatform>(args[i + 1]); break;
                case "--network": Application.internetReachability = Enum.Parse<NetworkReachability>(args[i + 1]); break;
                case "--screen":
                    var wh = args[i + 1].Split('x');
                    // The value has the form WIDTHxHEIGHT, such as 1280x800.
                    UnityEngine.Screen.width = int.Parse(wh[0]); UnityEngine.Screen.height = int.Parse(wh[1]);
                    break;
            }
        }
        // Boot runs after the options, so screen size, platform and seed are already set when the
        // first scene is built.
        Boot(prefs);
        Console.Write(Execute("scene " + scene));
        string line;
        // Commands are read until a quit is requested or the input ends.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            Console.Write(Execute(line));
        // Preferences are written only here, once the loop has ended.
        PlayerPrefs.Save();
    }
}
