/*
 * Drives the game scripts from standard input. Start points SceneManager at Scenes.Load, runs
 * every static method marked [RuntimeInitializeOnLoadMethod] in the scripts' assembly, builds the
 * title scene and runs one frame. Main then passes each line to Run until input ends or
 * Application.Quit sets Engine.quit. Run turns most commands into input state or a wired UI call
 * and then runs at least one frame through Engine.Step, so scripts react before the next line is
 * read. Engine.Step clears pressed keys, the click and the wheel at the end of that frame.
 */
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: starts the scripts, builds the scenes, runs frames and turns each typed
/// line into what a user does (see README.md for the commands).
/// </summary>
public static class Program
{
    /// <summary>
    /// One sixtieth of a second, about 0.0167, given as Time.deltaTime to every frame the host
    /// runs.
    /// </summary>
    public const float FrameTime = 1f / 60;

    public static void Main()
    {
        Start();
        Show();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // As in the engine, an exception is logged and the program goes on.
            try
            {
                Run(line);
            }
            catch (Exception exception)
            {
                // Wire and RuntimeInitializeOnLoadMethod calls go through reflection, which wraps
                // a script's exception in TargetInvocationException, so the inner message is the
                // one shown.
                Console.WriteLine((exception.InnerException ?? exception).Message);
            }
        }
    }

    /// <summary>Calls the [RuntimeInitializeOnLoadMethod] methods, then builds the title scene.</summary>
    public static void Start()
    {
        // Must be set before any script runs, since SceneManager.LoadScene calls through it.
        Engine.sceneLoader = Scenes.Load;
        foreach (MethodInfo method in typeof(GameManager).Assembly.GetTypes()
                     .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                     .Where(m => m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))))
        {
            method.Invoke(null, null);
        }
        Scenes.Load(Scenes.Title);
        // This first frame calls Start on the title scene's behaviours before any command is read.
        Engine.Step(FrameTime);
    }

    public static void Run(string line)
    {
        // At most three words, and the third keeps its spaces, so "type MusicName My Song" sets
        // the whole text "My Song".
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "frames":
                Frames(int.Parse(words[1]));
                return;
            case "key":
                Input.keysPressed.Add(Enum.Parse<KeyCode>(words[1]));
                break;
            case "hold":
                // hold takes any number of keys and ends with a frame count, so it is split again
                // without the limit: "hold LeftShift UpArrow 10" holds both keys for ten frames,
                // then lets go.
                words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                foreach (string key in words.Skip(1).SkipLast(1))
                {
                    Input.keysHeld.Add(Enum.Parse<KeyCode>(key));
                }
                Frames(int.Parse(words.Last()));
                Input.keysHeld.Clear();
                return;
            case "wheel":
                Input.scrollWheel = float.Parse(words[1]);
                break;
            case "mouse":
            case "click":
                // Split again so that extra words after the y coordinate are ignored rather than
                // joined into it.
                words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                // mouse only moves the pointer; click also presses the left button for the one
                // frame that follows.
                Input.mousePressed = words[0] == "click";
                break;
            case "press":
                Scenes.Find<Wire>(words[1]).Invoke();
                break;
            case "type":
                // The edit ends with Enter, which the note-speed field asks for.
                Scenes.Find<TMP_InputField>(words[1]).text = words.Length > 2 ? words[2] : "";
                Input.keysPressed.Add(KeyCode.Return);
                Scenes.Find<Wire>(words[1]).Invoke();
                break;
            case "slider":
                Scenes.Find<Slider>(words[1]).value = float.Parse(words[2]);
                // The ?. lets a slider without a Wire just keep the new value for scripts to read.
                Scenes.Find<Wire>(words[1])?.Invoke();
                break;
            case "show":
                Show();
                return;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                return;
        }
        // Every input command runs one frame so the scripts see it.
        Frames(1);
    }

    static void Frames(int count)
    {
        // Stops early once a script quits, so no frame runs after Application.Quit.
        for (int i = 0; i < count && !Engine.quit; i++)
        {
            Engine.Step(FrameTime);
        }
    }

    /// <summary>Writes what the screen shows, one live object a line.</summary>
    public static void Show()
    {
        Console.WriteLine($"window {Screen.width}x{Screen.height} {Screen.fullScreenMode}");
        foreach (GameObject gameObject in Engine.objects)
        {
            string line = "  " + gameObject.name;
            string text = gameObject.GetComponent<TextMeshProUGUI>()?.text ?? gameObject.GetComponent<TMP_InputField>()?.text;
            if (text != null)
            {
                line += " \"" + text.Replace("\n", "\\n") + "\"";
            }
            Color? color = gameObject.GetComponent<Image>()?.color ?? gameObject.GetComponent<SpriteRenderer>()?.color;
            if (color != null)
            {
                line += " " + color;
            }
            Slider slider = gameObject.GetComponent<Slider>();
            if (slider != null)
            {
                line += " value " + slider.value;
            }
            Vector3 position = gameObject.transform.position;
            // Sprites always show their position; other objects only when moved off the origin in
            // x or y.
            if (gameObject.GetComponent<SpriteRenderer>() != null || position.x != 0 || position.y != 0)
            {
                line += " at " + position;
            }
            Mesh mesh = gameObject.GetComponent<MeshFilter>()?.mesh;
            if (mesh != null)
            {
                line += $" mesh vertices {string.Join(" ", mesh.vertices)} triangles {string.Join(" ", mesh.triangles)} normals {string.Join(" ", mesh.normals)}";
            }
            Console.WriteLine(line);
        }
    }
}
