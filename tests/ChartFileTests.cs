/*
 * Exercises the chart file workflow: creating a chart through the New dialog, saving through the
 * Save check dialog, loading through the Load check dialog, and the automatic backup. Each test
 * drives the UI with Run commands and then asserts on GameManager fields, scene objects and the
 * bytes on disk. SaveChart fills every section with distinct values so a round trip through
 * saver.Save and saver.Load can tell the sections apart. The saved file is decoded with
 * Encoding.Unicode and searched for comma-joined values, with ~ between rows of one section.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

/// <summary>New chart, save, load and backups.</summary>
public class ChartFileTests : EditorTest
{
    /// <summary>
    /// One group holding one note whose first value is beat, so each difficulty in SaveChart can be
    /// told apart by that number; for example, Notes(3) shows up in the saved text as 3,4,1,1.
    /// </summary>
    List<List<List<float>>> Notes(float beat)
    {
        return new List<List<List<float>>> { new List<List<float>> { new List<float> { beat, 4, 1, 1 } } };
    }

    /// <summary>
    /// Finds palette swatches by their instantiated name; the load test compares a list taken
    /// before loading with one taken after.
    /// </summary>
    static List<UnityEngine.GameObject> Swatches()
    {
        return UnityEngine.Engine.objects.Where(o => o.name == "Swatch(Clone)").ToList();
    }

    /// <summary>A chart with something in every section, saved at path.</summary>
    void SaveChart(string path)
    {
        gameManager.saveDataPath = path;
        gameManager.composerName = "someone";
        // Two rows, so the saved text shows the row separator: 0,120~8,60.
        gameManager.bpm = new List<List<float>> { new List<float> { 0, 120 }, new List<float> { 8, 60 } };
        gameManager.easyNotes = Notes(1);
        gameManager.normalNotes = Notes(2);
        gameManager.hardNotes = Notes(3);
        gameManager.masterNotes = Notes(4);
        // A second master speed row after the default one, so only the master speed section saves
        // as 0,4,0,1~2,4,0,3.
        gameManager.masterNotesSpeed.Add(new List<float> { 2, 4, 0, 3 });
        // Saves straight to saveDataPath, with no check dialog.
        gameManager.saver.Save();
    }

    [Fact]
    public void NewChartWritesTheFileAndLoadsItWithTheMusic()
    {
        string wav = Wav("song.wav", 3);
        gameManager.composerName = "old";

        // One frame after CreateOK lets the new chart and its music finish loading before the
        // asserts.
        Run("press New", "type CreateFolder " + folder, "type CreateMusic " + wav, "type CreateName demo", "press CreateOK", "frames 1");

        Assert.True(File.Exists(folder + "/demo.dat"));
        Assert.Equal(folder + "/demo.dat", Scenes.Find<TMPro.TMP_InputField>("SaveDataPath").text);
        // Composer was set to "old" above, so the empty value shows that New resets it.
        Assert.Equal("", gameManager.composerName);
        Assert.Equal(3, AudioPlayer.musicLength, 2);
        Assert.Null(Scenes.Find("CreateCheck(Clone)"));
        Assert.True(gameManager.isAbleToOperate);
    }

    [Fact]
    public void NewChartStartsWithDefaultSpeedsAndNoOldNotes()
    {
        // A loaded chart with notes and an extra master speed, shown on Master, so any notes or
        // speed labels left over after New would be visible.
        SaveChart(folder + "/old.dat");
        gameManager.saver.Load();
        string wav = Wav("song.wav", 3);
        Run("press Master", "frames 2");

        Run("press New", "type CreateFolder " + folder, "type CreateMusic " + wav, "type CreateName fresh", "press CreateOK", "frames 2");

        Assert.Equal(new[] { "1" }, SpeedLabels());
        Assert.Equal(0, DrawnNotes());
        // Reads back the path New set, to check that every difficulty saved only the default speed
        // row.
        gameManager.saver.Load();
        foreach (List<List<float>> speeds in new[] { gameManager.easyNotesSpeed, gameManager.normalNotesSpeed, gameManager.hardNotesSpeed, gameManager.masterNotesSpeed })
        {
            Assert.Equal(new[] { 0f, 4, 0, 1 }, speeds.Single());
        }
    }

    [Theory]
    [InlineData(0, "saveDataPathが存在しないパスを指定しています。\n正しいパスを指定してください。")]
    [InlineData(1, "MusicPathが存在しないパスを指定しています。\n正しいパスを指定してください。")]
    [InlineData(2, "MusicNameを入力してください。")]
    [InlineData(3, "すでにそのデータは存在しています。\nLoadボタンからロードしてください。")]
    [InlineData(4, "音声ファイルの拡張子はmp3またはwavにしてください。")]
    public void NewChartChecksShowTheirOwnMessageAndChangeNothing(int check, string message)
    {
        string wav = Wav("song.wav", 1);
        // The .ogg file exists, so in case 4 only its extension is wrong.
        File.WriteAllText(folder + "/song.ogg", "");
        if (check == 3)
        {
            File.WriteAllText(folder + "/demo.dat", "");
        }

        Run("press New", "type CreateFolder " + folder + (check == 0 ? "/missing" : ""),
            "type CreateMusic " + (check == 1 ? folder + "/missing.wav" : check == 4 ? folder + "/song.ogg" : wav),
            "type CreateName " + (check == 2 ? "" : "demo"), "press CreateOK");

        Assert.Equal(message, ErrorText);
        // A failed check leaves saveDataPath empty, writes no file of its own, and keeps the
        // dialog open.
        Assert.Equal("", gameManager.saveDataPath);
        Assert.Equal(check == 3, File.Exists(folder + "/demo.dat"));
        Assert.NotNull(Scenes.Find("CreateCheck(Clone)"));
    }

    [Fact]
    public void SaveCheckAndYesWriteEverySection()
    {
        // Content is saved elsewhere first, so chart.dat does not yet exist and the check shows
        // the new-data message.
        SaveChart(folder + "/other.dat");
        Run("type SaveDataPath " + folder + "/chart.dat", "press Save");
        Assert.Equal("新しくセーブデータを作成します。よろしいですか？", Scenes.Find<TMPro.TextMeshProUGUI>("SaveCheckText").text);

        Run("press SaveYes");
        // The saving message is up right after Yes; the two frames that follow let the save
        // finish.
        Assert.Equal("データをセーブ中です。\nアプリを閉じないでください。", Scenes.Find<TMPro.TextMeshProUGUI>("SavingOrLoadingText").text);
        Run("frames 2");

        string saved = Encoding.Unicode.GetString(File.ReadAllBytes(folder + "/chart.dat"));
        foreach (string section in new[] { "someone", "0,120~8,60", "1,4,1,1", "2,4,1,1", "3,4,1,1", "4,4,1,1", "0,4,0,1~2,4,0,3" })
        {
            Assert.Contains(section, saved);
        }
        // Split gives one more piece than there are matches, so this counts exactly four copies of
        // the default speed row, one per difficulty, including the one at the start of
        // 0,4,0,1~2,4,0,3.
        Assert.Equal(4, saved.Split("0,4,0,1").Length - 1);
        Assert.Null(Scenes.Find("SavingOrLoading(Clone)"));
        Assert.True(gameManager.isAbleToOperate);
    }

    [Fact]
    public void BareFileNameIsSavedAndBackedUpInTheCurrentFolder()
    {
        string current = Directory.GetCurrentDirectory();
        // A bare file name resolves against the process's current directory, so it is pointed at
        // the test folder and restored in finally because later tests share the same process.
        Directory.SetCurrentDirectory(folder);
        try
        {
            Run("type SaveDataPath chart.dat", "press Save", "press SaveYes", "frames 2");
            // With isBackUp set, the next Save writes chart_backUp.dat beside the chart.
            gameManager.isBackUp = true;
            gameManager.saver.Save();

            Assert.True(File.Exists(folder + "/chart.dat"));
            Assert.True(File.Exists(folder + "/chart_backUp.dat"));
        }
        finally
        {
            Directory.SetCurrentDirectory(current);
        }
    }

    [Fact]
    public void FractionsReadBackUnderACommaDecimalLocale()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // Culture-sensitive formatting under de-DE writes 120.5 as 120,5, which would collide with
        // the comma between values; the asserts check that 120.5 and 0.5 read back unchanged.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            gameManager.bpm = new List<List<float>> { new List<float> { 0, 120.5f } };
            gameManager.easyNotesSpeed.Add(new List<float> { 2, 4, 1, 0.5f });
            gameManager.saveDataPath = folder + "/chart.dat";
            gameManager.saver.Save();
            gameManager.saver.Load();

            Assert.Equal(new[] { 0f, 120.5f }, gameManager.bpm.Single());
            Assert.Equal(new[] { 2f, 4, 1, 0.5f }, gameManager.easyNotesSpeed[1]);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Theory]
    [InlineData("chart.txt", "Save Data Pathのデータがバイナリ(dat)形式でないです。\nバイナリ(dat)形式のデータを指定してください。")]
    [InlineData("missing/chart.dat", "Save Dataが入るべきフォルダがありません。\n正しいパスを指定してください。")]
    public void SaveChecksThePathAndShowsItsError(string file, string message)
    {
        Run("type SaveDataPath " + folder + "/" + file, "press Save");

        Assert.Equal(message, ErrorText);
        // The error dialog blocks operation until ErrorClose removes it.
        Assert.False(gameManager.isAbleToOperate);
        Run("press ErrorClose");
        Assert.Null(Scenes.Find("Error(Clone)"));
        Assert.True(gameManager.isAbleToOperate);
    }

    [Fact]
    public void LoadCheckAndYesReadTheChartBack()
    {
        SaveChart(folder + "/chart.dat");
        string wav = Wav("song.wav", 3);
        // Reloading the scene means the chart exists only on disk; gameManager is fetched again
        // because the scene was rebuilt.
        Scenes.Load(Scenes.Making);
        Run("frames 1");
        gameManager = Scenes.Find<GameManager>("GameManager");
        List<UnityEngine.GameObject> swatches = Swatches();

        Run("type SaveDataPath " + folder + "/chart.dat", "type MusicPath " + wav, "press Load", "press LoadYes", "frames 4");

        Assert.Equal("someone", Scenes.Find<TMPro.TMP_InputField>("Composer").text);
        Assert.Equal(new[] { 0f, 120, 8, 60 }, gameManager.bpm.SelectMany(b => b));
        Assert.Equal(new[] { 1f, 4, 1, 1 }, gameManager.easyNotes.Single().Single());
        Assert.Equal(new[] { 4f, 4, 1, 1 }, gameManager.masterNotes.Single().Single());
        Assert.Equal(new[] { 0f, 4, 0, 1, 2, 4, 0, 3 }, gameManager.masterNotesSpeed.SelectMany(s => s));
        Assert.Equal(3, AudioPlayer.musicLength, 2);
        Assert.True(gameManager.isAbleToOperate);
        // Exactly three swatches, and the first swatch from before the load is gone, so loading
        // replaced the palette instead of adding to it.
        Assert.Equal(3, Swatches().Count);
        Assert.DoesNotContain(swatches[0], UnityEngine.Engine.objects);
    }

    [Theory]
    [InlineData("missing.dat", "song.wav", "Save Data Pathが見つかりません。\n正しくバイナリ(.dat)形式のファイルを指定しているか確認してください。")]
    [InlineData("chart.txt", "song.wav", "Save Data Pathのデータがバイナリ(dat)形式でないです。\nバイナリ(dat)形式のデータを指定してください。")]
    [InlineData("chart.dat", "missing.wav", "Music Pathが見つかりません。\n正しくmp3形式のファイルを指定しているか確認してください。")]
    [InlineData("chart.dat", "chart.txt", "Music Pathのデータが.mp3または.waveではありません。\n正しいデータを指定してください。")]
    public void LoadChecksThePathsAndShowsTheirErrors(string chart, string music, string message)
    {
        SaveChart(folder + "/chart.dat");
        // chart.txt is a byte copy of a valid chart, so as a chart or as music only its extension
        // is wrong.
        File.Copy(folder + "/chart.dat", folder + "/chart.txt");
        Wav("song.wav", 1);

        Run("type SaveDataPath " + folder + "/" + chart, "type MusicPath " + folder + "/" + music, "press Load");

        Assert.Equal(message, ErrorText);
        Assert.Null(Scenes.Find("LoadCheck(Clone)"));
    }

    [Fact]
    public void FileEndingAfterTheNoteSectionsLoadsWithDefaultSpeeds()
    {
        // With every speed list empty, SaveChart's added master row is the whole saved speed text:
        // 2,4,0,3.
        gameManager.easyNotesSpeed.Clear();
        gameManager.normalNotesSpeed.Clear();
        gameManager.hardNotesSpeed.Clear();
        gameManager.masterNotesSpeed.Clear();
        SaveChart(folder + "/chart.dat");
        byte[] saved = File.ReadAllBytes(folder + "/chart.dat");
        // Drops the last 4 * 20 + 2 * 7 = 94 bytes, the second term being 2,4,0,3 at two bytes per
        // UTF-16 character, so the file ends after the master note section.
        File.WriteAllBytes(folder + "/chart.dat", saved.Take(saved.Length - 4 * 20 - 2 * "2,4,0,3".Length).ToArray());
        // A stale row that Load must replace with the default when the speed section is absent.
        gameManager.masterNotesSpeed.Add(new List<float> { 1, 4, 0, 5 });

        gameManager.saver.Load();

        Assert.Equal(new[] { 4f, 4, 1, 1 }, gameManager.masterNotes.Single().Single());
        Assert.Equal(new[] { 0f, 4, 0, 1 }, gameManager.masterNotesSpeed.Single());
        Assert.Equal(new[] { 0f, 4, 0, 1 }, gameManager.easyNotesSpeed.Single());
    }

    [Fact]
    public void TwentiethNoteWritesABackupAndTheNextSaveGoesToTheChart()
    {
        gameManager.saveDataPath = folder + "/chart.dat";
        for (int i = 0; i < 19; i++)
        {
            gameManager.AddNotes(new List<float> { i, 4, 0, 1 }, -1);
        }
        // Nineteen added notes write nothing to disk yet.
        Assert.False(File.Exists(folder + "/chart_backUp.dat"));

        // The twentieth note writes only the backup; the chart file itself appears on the next
        // explicit Save.
        gameManager.AddNotes(new List<float> { 19, 4, 0, 1 }, -1);
        Assert.True(File.Exists(folder + "/chart_backUp.dat"));
        Assert.False(File.Exists(folder + "/chart.dat"));

        gameManager.saver.Save();
        Assert.True(File.Exists(folder + "/chart.dat"));
    }
}
