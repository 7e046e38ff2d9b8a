using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does and feeds it the example's commands.</summary>
static class Play
{
    public static string NewPrefs() => Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    public static void Start(string scene, string prefs = null, string language = "en_GB", RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
    {
        Environment.SetEnvironmentVariable("LANGUAGE", language);
        Application.platform = platform;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Host.Boot(prefs ?? NewPrefs());
        Host.Execute("scene " + scene);
    }

    public static string Run(params string[] commands) => string.Concat(commands.Select(Host.Execute));

    /// <summary>Runs commands and returns what the game printed meanwhile.</summary>
    public static string Printed(params string[] commands)
    {
        var saved = Console.Out;
        var text = new StringWriter();
        Console.SetOut(text);
        try { Run(commands); }
        finally { Console.SetOut(saved); }
        return text.ToString();
    }

    /// <summary>The command that clicks the middle of the GUI button showing a text.</summary>
    public static string ClickText(string text)
    {
        var line = Screen().Split('\n').FirstOrDefault(l => l.StartsWith("gui Button") && l.Contains("\"" + text + "\"") && !l.Contains("disabled"));
        Assert.True(line != null, "no enabled button shows " + text);
        var r = line.Substring(line.IndexOf('[') + 1, line.IndexOf(']') - line.IndexOf('[') - 1).Split(' ', ',', 'x').Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        return FormattableString.Invariant($"click {r[0] + r[2] / 2:0} {r[1] + r[3] / 2:0}");
    }

    /// <summary>A world point in the commands' screen pixels, "X Y".</summary>
    public static string At(Vector3 world)
    {
        var p = Camera.main.WorldToScreenPoint(world);
        return FormattableString.Invariant($"{p.x:0} {UnityEngine.Screen.height - p.y:0}");
    }

    /// <summary>The command that clicks a world point.</summary>
    public static string ClickAt(Vector3 world) => "click " + At(world);

    public static string Screen() => Host.Execute("screen");

    /// <summary>On a game's menu, its back button loads the mini-games menu, and so does Escape after a fresh start.</summary>
    public static void BackAndEscapeLeave(string scene, string prefs)
    {
        Run("click 80 710", "wait 0.3");
        Assert.Equal("cena_menu_minijogos", Engine.LoadedLevelName);
        Start(scene, prefs);
        Run("wait 3", "key Escape");
        Assert.Equal(0, Application.loadedLevel);
    }

    /// <summary>The screen's line that draws a texture, or null.</summary>
    public static string Drawn(string texture) => Screen().Split('\n').FirstOrDefault(l => l.Contains("texture " + texture + " ") || l.EndsWith("texture " + texture));

    /// <summary>The alpha a texture is drawn with.</summary>
    public static float Alpha(string texture)
    {
        var line = Drawn(texture);
        Assert.True(line != null, texture + " is not drawn");
        var words = line.Split(' ');
        return float.Parse(words[System.Array.IndexOf(words, "alpha") + 1], System.Globalization.CultureInfo.InvariantCulture);
    }
}
