// Stand-in for Unity's application services: Application (scene loading, quit, platform,
// language, reachability), Screen, Time, PlayerPrefs kept in a file, Resources, Debug, TextAsset,
// WWW over real HTTP and file://, and audio sources that keep time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English, Portuguese, Spanish, Unknown }

    public static class Application
    {
        /// <summary>A setting of the host; the desktop player unless it says otherwise.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        /// <summary>A setting of the host; local network unless it says otherwise.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>From the environment's language (LANGUAGE, LC_ALL or LANG).</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var lang = new[] { "LANGUAGE", "LC_ALL", "LANG" }.Select(Environment.GetEnvironmentVariable).FirstOrDefault(v => !string.IsNullOrEmpty(v)) ?? "en";
                // Any language other than Portuguese or Spanish gives English here, French too,
                // while Unity has a value of its own for French and for many other languages.
                return lang.StartsWith("pt") ? SystemLanguage.Portuguese : lang.StartsWith("es") ? SystemLanguage.Spanish : SystemLanguage.English;
            }
        }

        public static int loadedLevel => Engine.LoadedLevel;
        public static void LoadLevel(int index) => Engine.RequestLoad(index);
        public static void LoadLevel(string name) => Engine.RequestLoad(name);

        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
            Engine.QuitRequested = true;
            Console.WriteLine("Application quit");
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is a plain number that the host may set and that never changes by itself,
        /// unlike Unity, where Screen.width and height are read-only and follow the window.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 800;
        /// <summary>
        /// Only stored in this stub, while Unity's sleepTimeout also decides whether the device may
        /// dim its screen and sleep.
        /// </summary>
        public static int sleepTimeout { get; set; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Always the engine's fixed step, unlike Unity, where deltaTime is the measured length of
        /// the last frame.
        /// </summary>
        public static float deltaTime => Engine.Step;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) { Engine.Errors.Add(message.ToString()); Console.WriteLine("Error: " + message); }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, int> values;
        /// <summary>The file the preferences are kept in between runs; a setting of the host.</summary>
        public static string FilePath { get; set; } = "playerprefs.txt";

        private static Dictionary<string, int> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, int>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath).Where(l => l.Contains('=')))
                        values[line.Substring(0, line.LastIndexOf('='))] = int.Parse(line.Substring(line.LastIndexOf('=') + 1), CultureInfo.InvariantCulture);
                return values;
            }
        }

        /// <summary>Forgets what was read, so the next call reads FilePath again.</summary>
        public static void Reload() => values = null;
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void Save() => File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>The host's side: what the build would have put under a Resources folder.</summary>
        public static void Register(string path, Object asset) => assets[path] = asset;

        public static Object Load(string path, Type type) => assets.TryGetValue(path, out var a) && type.IsInstanceOfType(a) ? a : null;
        /// <summary>
        /// Does nothing here, while Unity's call frees the loaded assets that nothing refers to any
        /// more.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public class WWWForm
    {
        private readonly List<string> fields = new List<string>();
        public void AddField(string name, string value) => fields.Add(Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value ?? string.Empty));
        public void AddField(string name, int value) => AddField(name, value.ToString(CultureInfo.InvariantCulture));
        internal string Encoded => string.Join("&", fields);
    }

    /// <summary>A download over HTTP or file://, read a chunk a frame so its progress can be followed.</summary>
    public class WWW
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private const int Chunk = 16 * 1024;
        private readonly string url;
        private readonly WWWForm form;
        private Stream stream;
        private long length = -1;
        private readonly MemoryStream body = new MemoryStream();

        public string text { get; private set; } = string.Empty;
        public string error { get; private set; }
        public float progress { get; private set; }
        public bool isDone { get; private set; }

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            this.form = form;
            Engine.downloads.Add(this);
        }

        internal void Advance()
        {
            try
            {
                if (stream == null) Open();
                if (isDone) return;
                var buffer = new byte[Chunk];
                int n = stream.Read(buffer, 0, Chunk);
                body.Write(buffer, 0, n);
                progress = length > 0 ? Math.Min(1f, body.Length / (float)length) : 0.5f;
                if (n > 0) return;
                stream.Dispose();
                text = Encoding.UTF8.GetString(body.ToArray());
                progress = 1;
                isDone = true;
            }
            catch (Exception e)
            {
                error = e.InnerException?.Message ?? e.Message;
                isDone = true;
            }
        }

        private void Open()
        {
            if (url.StartsWith("file://"))
            {
                var path = new Uri(url).LocalPath;
                stream = File.OpenRead(path);
                length = new FileInfo(path).Length;
                return;
            }
            var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (form != null) request.Content = new StringContent(form.Encoded, Encoding.UTF8, "application/x-www-form-urlencoded");
            var response = client.Send(request, HttpCompletionOption.ResponseHeadersRead);
            if (!response.IsSuccessStatusCode)
            {
                error = (int)response.StatusCode + " " + response.ReasonPhrase;
                isDone = true;
                return;
            }
            length = response.Content.Headers.ContentLength ?? -1;
            stream = response.Content.ReadAsStream();
        }
    }

    public class AudioClip : Object
    {
        public float length { get; }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        private float startedAt = float.NegativeInfinity;
        internal readonly List<(AudioClip clip, float at)> shots = new List<(AudioClip, float)>();

        /// <summary>
        /// Plays no sound, unlike Unity; the source only keeps time, so isPlaying turns false once
        /// the clip's length has passed since Play.
        /// </summary>
        public bool isPlaying => clip != null && (loop ? startedAt > float.NegativeInfinity : Time.time < startedAt + clip.length);
        public void Play() => startedAt = Time.time;
        public void PlayOneShot(AudioClip c) { if (c != null) shots.Add((c, Time.time)); }

        internal IEnumerable<string> Sounding()
        {
            shots.RemoveAll(s => Time.time > s.at + s.clip.length);
            return shots.Select(s => s.clip.name);
        }
    }
}
