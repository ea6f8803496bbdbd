/*
 * Drives the window-size and quit dialogs, the title scene and the path pickers through scripted
 * presses, then checks the screen mode, the operate flag and the resulting fields. Dialogs block
 * editor operation while open and restore it when closed.
 */
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>Window size, quit, the title scene, file pickers and the title's small scripts.</summary>
public class WindowTests : EditorTest
{
    [Fact]
    public void WindowSizeDialogSetsTheResolutionOnOkOnly()
    {
        // A slider value of 50 halves 1920×1080 to 960×540. Pressing FullScreen toggles the
        // starting full-screen mode to windowed.
        Run("press WindowSize", "slider SizeSlider 50");
        Assert.Equal("50%", Scenes.Find<TextMeshProUGUI>("SizeText").text);
        Run("press FullScreen", "press SizeOK");
        Assert.Equal((960, 540, FullScreenMode.Windowed), (Screen.width, Screen.height, Screen.fullScreenMode));
        Assert.True(gameManager.isAbleToOperate);

        // The dialog reopens without the earlier slider setting, and a second toggle returns to
        // full screen at 1920×1080.
        Run("press WindowSize", "press FullScreen", "press SizeOK");
        Assert.Equal((1920, 1080, FullScreenMode.FullScreenWindow), (Screen.width, Screen.height, Screen.fullScreenMode));

        // Cancel discards both the slider and the toggle, and closes the dialog.
        Run("press WindowSize", "slider SizeSlider 30", "press FullScreen", "press SizeCancel");
        Assert.Equal((1920, 1080, FullScreenMode.FullScreenWindow), (Screen.width, Screen.height, Screen.fullScreenMode));
        Assert.Null(Scenes.Find("DisplaySize(Clone)"));
        Assert.True(gameManager.isAbleToOperate);
    }

    [Fact]
    public void EscapeOpensTheQuitDialogWhoseEndQuits()
    {
        Run("key Escape");
        Assert.False(gameManager.isAbleToOperate);
        // A second Escape while the dialog is open must not create another one.
        Run("key Escape");
        Assert.Single(Engine.objects.FindAll(o => o.name == "EndGame(Clone)"));

        Run("press EndCancel");
        Assert.True(gameManager.isAbleToOperate);
        Assert.Null(Scenes.Find("EndGame(Clone)"));
        Assert.False(Engine.quit);

        Run("key Escape", "press End");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void TitleSetsTheWindowAndItsButtonsOpenTheEditorAndTheWebsite()
    {
        // The title scene uses a windowed 1344×756 window and has no game manager until Start is
        // pressed.
        Program.Start();
        Assert.Equal((1344, 756, FullScreenMode.Windowed), (Screen.width, Screen.height, Screen.fullScreenMode));
        Assert.Null(Scenes.Find("GameManager"));

        Run("press Website");
        Assert.Contains("https://prideto.jp/games/notesMaker/", output.ToString());

        Run("press Start");
        Assert.Null(Scenes.Find("Start"));
        Assert.NotNull(Scenes.Find("GameManager"));
    }

    [Fact]
    public void PickedAndTypedPathsFillTheFields()
    {
        string chart = Path.Combine(folder, "chart.dat");
        File.WriteAllText(chart, "");
        File.WriteAllText(folder + "/notes.txt", "");
        // The four answers feed the picks below in order.
        Typed(chart, folder + "/notes.txt", "", folder);

        Run("press PickSaveData");
        Assert.Equal(chart, gameManager.saveDataPath);
        Assert.Equal(chart, Scenes.Find<TMP_InputField>("SaveDataPath").text);
        // The text file and the empty answer are not accepted, so the save path stays on the
        // chart.
        Run("press PickSaveData", "press PickSaveData");
        Assert.Equal(chart, gameManager.saveDataPath);

        Run("press New", "press CreateFolderPick");
        Assert.Equal(folder, Scenes.Find<TMP_InputField>("CreateFolder").text);

        // Backslashes in a typed path are stored and shown as forward slashes.
        Run(@"type MusicPath C:\music\song.wav");
        Assert.Equal("C:/music/song.wav", gameManager.musicDataPath);
        Assert.Equal("C:/music/song.wav", Scenes.Find<TMP_InputField>("MusicPath").text);
    }

    [Fact]
    public void PointerFollowsTheMouseAndTitleScriptsRunAtStart()
    {
        // A horizontal offset of half the screen height from the centre maps to 5 world units.
        Run($"mouse {Screen.width / 2f + Screen.height / 2f} {Screen.height / 2f}");
        Assert.Equal(new Vector3(5, 0, 0), Scenes.Find("Mouse").transform.position);

        Scenes.Load(Scenes.Title);
        Run("frames 1");

        Mesh mesh = Scenes.Find<MeshFilter>("MeshTest").mesh;
        // The title's mesh script builds a single triangle with winding 0, 2, 1, all normals
        // facing back, and vertex 2 at (0, 1, 0).
        Assert.Equal(new[] { 0, 2, 1 }, mesh.triangles);
        Assert.Equal(new[] { Vector3.back, Vector3.back, Vector3.back }, mesh.normals);
        Assert.Equal(new Vector3(0, 1, 0), mesh.vertices[2]);
        Assert.Equal("22", output.ToString().Trim());
    }
}
