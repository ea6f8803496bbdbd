/*
 * A dialog that creates a new chart data file. Browse buttons or typed input fill a save folder,
 * an audio file path and a name, and paths are stored with forward slashes. CreatedThis must pass
 * in the GameManager before Create or Cancel runs, because both use it. Create checks its inputs
 * in a fixed order and stops at the first failure, showing the message through
 * GameManager.ErrorMessage. If every check passes, it writes the paths into the GameManager,
 * resets the chart data, saves and reloads, loads the audio and closes the dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System;
using SFB;

public class CreateCheckManager : MonoBehaviour
{
    /// <summary>
    /// Null until CreatedThis runs.
    /// </summary>
    GameManager gameManager;
    public GameObject musicDataPathInput;

    /// <summary>
    /// Set only by ReplaceMusicName from the name field, so an untouched field leaves it null and
    /// Create rejects it.
    /// </summary>
    string musicName;
    string saveDataPath;
    string musicDataPath;

    //入力欄の取得
    public TMP_InputField saveDataPathInputField;
    public TMP_InputField musicPathInputField;
    public TMP_InputField musicNameInputField;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    //フォルダパス取得
    public void GetSaveDataPath()
    {
        string[] paths = StandaloneFileBrowser.OpenFolderPanel("", "", false);
        // A dialog closed without a choice gives no entries, so the stored path stays unchanged.
        if (paths.Length > 0)
        {
            saveDataPath = paths[0];
            // Backslashes become forward slashes so the path matches typed paths handled by
            // ReplaceSaveDataPath and the trailing "/" test in Create.
            saveDataPath = saveDataPath.Replace("\\", "/");
            saveDataPathInputField.text = saveDataPath;
        }
    }
    //ファイルパス取得
    public void GetMusicPath()
    {
        string[] paths = StandaloneFileBrowser.OpenFilePanel("Open File", "", "", false);
        if (paths.Length > 0)
        {
            musicDataPath = paths[0];
            musicDataPath = musicDataPath.Replace("\\", "/");
            musicPathInputField.text = musicDataPath;
        }
    }

    //データの作成
    public void Create()
    {
        // Adds a trailing slash so the file name can be appended directly. The empty check keeps
        // Substring from running on an empty string, and an empty path then fails the
        // Directory.Exists test below.
        if (!string.IsNullOrEmpty(saveDataPath) && saveDataPath.Substring(saveDataPath.Length - 1) != "/")
        {
            saveDataPath = saveDataPath + "/";
        }
        // For example, "C:/charts" and "song" give "C:/charts/song.dat".
        string fullPath = saveDataPath + musicName + ".dat";
        if (!System.IO.Directory.Exists(saveDataPath))
        {
            gameManager.ErrorMessage("saveDataPathが存在しないパスを指定しています。\n正しいパスを指定してください。");
            return;
        }
        if (!System.IO.File.Exists(musicDataPath))
        {
            gameManager.ErrorMessage("MusicPathが存在しないパスを指定しています。\n正しいパスを指定してください。");
            return;
        }
        if (string.IsNullOrEmpty(musicName))
        {
            gameManager.ErrorMessage("MusicNameを入力してください。");
            return;
        }
        // An existing file is never overwritten here; the user is sent to loading instead.
        if (System.IO.File.Exists(fullPath))
        {
            gameManager.ErrorMessage("すでにそのデータは存在しています。\nLoadボタンからロードしてください。");
            return;
        }
        // The extension check ignores case, so ".MP3" is taken too.
        if (System.IO.Path.GetExtension(musicDataPath).ToLower() != ".mp3" && System.IO.Path.GetExtension(musicDataPath).ToLower() != ".wav")
        {
            gameManager.ErrorMessage("音声ファイルの拡張子はmp3またはwavにしてください。");
            return;
        }
        // The GameManager gets the full file path, not the folder.
        gameManager.saveDataPath = fullPath;
        gameManager.musicDataPath = musicDataPath;
        gameManager.saveDataPathInput.GetComponent<TMP_InputField>().text = fullPath;
        gameManager.musicDataPathInput.GetComponent<TMP_InputField>().text = musicDataPath;
        // Every chart list is replaced with an empty one, and every speed list with its single
        // default entry, so nothing from the previously open chart leaks into the new file.
        gameManager.bpm = new List<List<float>>();
        gameManager.easyNotes = new List<List<List<float>>>();
        gameManager.normalNotes = new List<List<List<float>>>();
        gameManager.hardNotes = new List<List<List<float>>>();
        gameManager.masterNotes = new List<List<List<float>>>();
        // Each difficulty gets its own new list instance, so editing one speed list does not
        // change the others.
        gameManager.easyNotesSpeed = new List<List<float>>(){new List<float>(){0, 4, 0, 1}};
        gameManager.normalNotesSpeed = new List<List<float>>(){new List<float>(){0, 4, 0, 1}};
        gameManager.hardNotesSpeed = new List<List<float>>(){new List<float>(){0, 4, 0, 1}};
        gameManager.masterNotesSpeed = new List<List<float>>(){new List<float>(){0, 4, 0, 1}};
        gameManager.composerName = "";
        gameManager.isWrite = true;
        // Save runs before Load, and both see the fields reset above.
        gameManager.saver.Save();
        gameManager.saver.Load();
        gameManager.audioPlayer.GetComponent<AudioPlayerManager>().LoadMusic(musicDataPath);
        // Operation is re-enabled before the dialog destroys itself; Cancel does the same without
        // changing anything.
        gameManager.isAbleToOperate = true;
        Destroy(this.gameObject);
    }
    //キャンセルを押したとき
    public void Cancel()
    {
        gameManager.isAbleToOperate = true;
        Destroy(this.gameObject);
    }
    //パスを直接入力したとき
    public void ReplaceSaveDataPath()
    {
        // The normalized text is written back into the field as well as stored.
        saveDataPathInputField.text = saveDataPathInputField.text.Replace("\\", "/");
        saveDataPath = saveDataPathInputField.text;
    }
    //パスを直接入力したとき
    public void ReplaceMusicDataPath()
    {
        musicPathInputField.text = musicPathInputField.text.Replace("\\", "/");
        musicDataPath = musicPathInputField.text;
    }
    //曲名を入力したとき
    public void ReplaceMusicName()
    {
        musicName = musicNameInputField.text;
    }
    //作成時
    public void CreatedThis(GameManager tempGameManager)
    {
        gameManager = tempGameManager;
    }

}
