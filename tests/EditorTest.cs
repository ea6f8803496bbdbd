using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NAudio.Wave;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh making scene, built by the host's own scene code, with the host's
/// commands for what a user does and a folder of its own.
/// </summary>
public abstract class EditorTest : IDisposable
{
    protected readonly string folder = Directory.CreateTempSubdirectory().FullName;
    protected readonly StringWriter output = new StringWriter();
    protected GameManager gameManager;

    protected EditorTest()
    {
        Console.SetOut(output);
        Engine.quit = false;
        Engine.sceneLoader = Scenes.Load;
        Screen.SetResolution(1344, 756, FullScreenMode.Windowed);
        Scenes.Load(Scenes.Making);
        Run("frames 1");
        gameManager = Scenes.Find<GameManager>("GameManager");
    }

    protected AudioPlayerManager AudioPlayer => Scenes.Find<AudioPlayerManager>("AudioPlayer");

    protected string ErrorText => Scenes.Find("ErrorText")?.GetComponent<TextMeshProUGUI>().text;

    protected static int DrawnNotes()
    {
        return Engine.objects.Count(o => o.name == "Note(Clone)");
    }

    /// <summary>The texts of the speed labels shown.</summary>
    protected static IEnumerable<string> SpeedLabels()
    {
        return Engine.objects.Where(o => o.name == "SpeedText").Select(o => o.GetComponent<TextMeshProUGUI>().text);
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Run(line);
        }
    }

    /// <summary>What the user types into the next file panels.</summary>
    protected static void Typed(params string[] lines)
    {
        Console.SetIn(new StringReader(string.Join("\n", lines) + "\n"));
    }

    /// <summary>A silent mono WAV of that length.</summary>
    protected string Wav(string name, int seconds)
    {
        string path = Path.Combine(folder, name);
        using (WaveFileWriter writer = new WaveFileWriter(path, new WaveFormat(8000, 16, 1)))
        {
            writer.Write(new byte[16000 * seconds], 0, 16000 * seconds);
        }
        return path;
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }
}
