using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scene through its typed commands, with prefs in a temporary file and the log
// that the game prints.
public abstract class GameTest : IDisposable
{
    readonly StringWriter log = new StringWriter();
    readonly string prefs = Path.GetTempFileName();
    protected string Log => log.ToString();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYER_PREFS_FILE", prefs);
        Environment.SetEnvironmentVariable("TJ_CHANNEL", null);
        Environment.SetEnvironmentVariable("TJ_AD_OPEN", null);
        Console.SetOut(log);
        Restart();
    }

    // A new start of the game: the statics that a new process begins with, then the scene.
    protected static void Restart()
    {
        var statics = BindingFlags.NonPublic | BindingFlags.Static;
        ((IList)typeof(AudioManager).GetField("AudioSrc", statics).GetValue(null)).Clear();
        typeof(PlayerControler).GetField("ClickScreenCounts", statics).SetValue(null, 0);
        Program.Build();
    }

    protected static void Type(params string[] commands)
    {
        foreach (var command in commands) Program.Command(command);
    }

    protected static void Taps(int count) => Type(Enumerable.Repeat("tap 540 960", count).ToArray());

    // Runs frame by frame and notes what `read` says after each.
    protected static List<string> Frames(int count, Func<string> read) =>
        Enumerable.Range(0, count).Select(_ => { Type("wait 0.02"); return read(); }).ToList();

    protected static Transform Find(string path)
    {
        Transform found = null;
        var level = Engine.Roots.Select(g => g.transform);
        foreach (var name in path.Split('/'))
        {
            found = level.FirstOrDefault(t => t.name == name);
            if (found == null) return null;
            level = found.Cast<Transform>();
        }
        return found;
    }

    protected static string At(string path) => Find(path).localPosition.ToString();
    protected static string Sprite(string path) => Find(path).GetComponent<Image>().sprite.name;
    protected static string Text(string name) => Find("BackGround/" + name).GetComponent<Text>().text;
    protected static bool RatePanelShown => Find("RatePanel/RataPanelObject").gameObject.activeSelf;
    protected int Count(string logged) => Log.Split(logged).Length - 1;

    public void Dispose() => File.Delete(prefs);
}
