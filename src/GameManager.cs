/*
 * Runs the chart editor for a rhythm game: it keeps the tempo map, the note groups for each of
 * four difficulties and their note-speed changes, and turns the editor position playingTime
 * (seconds) into a whole beat, a fractional remainder and a subdivision index. Each frame, Update
 * moves playingTime by wheel or arrow input within 0 and the music length, toggles playback with
 * Space, and ticks several frame countdowns that run redraws, loads and saves one or two frames
 * later. Loading and saving are two-step: a check method validates paths and opens a confirmation
 * object, then LoadData or SaveData is called once to show a progress object and again from Update
 * to do the work. isAbleToOperate is the shared lock that dialog-opening methods set false. Edits
 * choose the easy, normal, hard or master list through currentDiffuculty.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.Linq;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Counts AddNotes calls since the last automatic backup; when it reaches 20, AddNotes resets
    /// it to 0 and calls saver.Save with isBackUp set.
    /// </summary>
    private int putNotesCount;

    /// <summary>
    /// Set true by AddNotes just before its automatic save; nothing in this class sets it back to
    /// false.
    /// </summary>
    public bool isBackUp;

    /// <summary>
    /// Editor position in seconds; the scroll code in Update keeps it between 0 and the audio
    /// player's musicLength.
    /// </summary>
    public float playingTime;
    private float startTime;

    public int currentBeat;

    /// <summary>
    /// Each entry is [beat, bpm], kept in beat order by PutBpmIn; CalculateCurrntBeat walks the
    /// entries in that order.
    /// </summary>
    public List<List<float>> bpm = new List<List<float>>();

    /// <summary>
    /// Outer lists hold note groups ordered by the value [0] + [2] / [1] of each group's first
    /// entry, the same beat-plus-fraction form used by the notesSpeed entries; AddNotes either
    /// inserts a new group or appends to an existing one.
    /// </summary>
    public List<List<List<float>>> easyNotes = new List<List<List<float>>>(), normalNotes = new List<List<List<float>>>(), hardNotes = new List<List<List<float>>>(), masterNotes = new List<List<List<float>>>();

    public string saveDataPath;
    public string musicDataPath;

    /// <summary>
    /// Number of subdivisions per beat; CalculateCurrntBeat uses it to turn the fractional beat
    /// into currentDivide.
    /// </summary>
    public float beatDivide;

    public string currentBpm;

    public string musicName;
    public string composerName;

    public GameObject loadCheck;
    public GameObject errorObject;
    public GameObject saveCheckObject;
    public GameObject audioPlayer;

    public int currentDiffuculty = 1; //1=EASY,2=NORMAL,3=HARD,4=MASTER
    public int currentNotesType;//1=エアなし、2=エアあり

    public GameObject musicNameInput, composerNameInput, saveDataPathInput, musicDataPathInput;

    public bool isPlaying;
    public bool isAbleToScroll = true;

    private float scrollSpeed;
    public float normalScrollSpeed;
    public float fastScrollSpeed;
    public float slowScrollSpeed;

    public Saver saver;

    public GameObject savingOrLoading;
    GameObject currentSavingOrLoading;

    /// <summary>
    /// Mark that the second phase of LoadData or SaveData is pending; they share the wait counter,
    /// which Update decrements until it reaches 0.
    /// </summary>
    private bool isSave, isLoad;
    private int wait;

    public bool isAbleToOperate = true;

    public float beatLinePosition;
    public LineMaker lineMaker;

    /// <summary>
    /// Fractional part of the beat from the latest CalculateCurrntBeat call, from 0 up to but not
    /// including 1.
    /// </summary>
    public float beatRemainder;

    /// <summary>
    /// Frame countdown set to 2 by PutBpmIn and PutNotesSpeedIn; when Update brings it to 0, it
    /// clears notesMaker.notes and redraws.
    /// </summary>
    public int destroyLines;
    /// <summary>
    /// Set to 2 by LoadData and only counted down in Update.
    /// </summary>
    public int destroyNotes;

    public bool isPushNoting;
    public bool isEndWithUnpress = true;
    public bool isStartWithUnpress;
    /// <summary>
    /// Set to 2 by DeleteNotes and counted down once per frame in Update.
    /// </summary>
    public int reloadNotes;

    public bool isPushNotingOn;

    /// <summary>
    /// Index of the group created by AddNotes with position -2; FinishPushNoting sets it back to
    /// -1.
    /// </summary>
    public int pushNotingInfo = -1;

    public int flickCondition = 1;

    /// <summary>
    /// Frames left before Update sets isAbleToOperate back to true; 0 means no pending unlock.
    /// </summary>
    public int isAbleToSetOperateTrue;

    /// <summary>
    /// Group index and in-group index of the note last added by AddNotes, read by CancelUnpress.
    /// </summary>
    int cancelListPositionFirst;
    int cancelListPositionSecond;

    public int cullentPushNotesLength;
    public int cullentPushNotesPosition;

    public bool isAbleToChangeDifficulty = true;

    public NotesMaker notesMaker;
    public bool isWrite;
    int waitWrite;

    public GameObject createCheck;
    public GameObject endGame;

    public bool isFullScreen = true;
    public int displaySize = 100;
    public GameObject displaySizeObject;

    /// <summary>
    /// Unity calls this static method once at startup without needing an instance, so the window is
    /// set to 1344×756 windowed even before any GameManager exists.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void Initialize()
    {
        Screen.SetResolution(1344, 756, FullScreenMode.Windowed);
    }

    /// <summary>
    /// Each entry is [beat, subdivision count, subdivision index, speed]; the entry starts at beat
    /// 0 + 0/4 with speed 1.
    /// </summary>
    public List<float> pushNotingNotes = new List<float>();

    public List<List<float>> notesSpeed = new List<List<float>>() { new List<float>() { 0, 4, 0, 1 } };
    /// <summary>
    /// notesSpeed is pointed at one of these four lists by PutNotesSpeedIn, so edits made through
    /// it go straight into the list for that difficulty.
    /// </summary>
    public List<List<float>> easyNotesSpeed = new List<List<float>>() { new List<float>() { 0, 4, 0, 1 } };
    public List<List<float>> normalNotesSpeed = new List<List<float>>() { new List<float>() { 0, 4, 0, 1 } };
    public List<List<float>> hardNotesSpeed = new List<List<float>>() { new List<float>() { 0, 4, 0, 1 } };
    public List<List<float>> masterNotesSpeed = new List<List<float>>() { new List<float>() { 0, 4, 0, 1 } };

    /// <summary>
    /// Subdivision index within the current beat, set by CalculateCurrntBeat and used by
    /// PutNotesSpeedIn.
    /// </summary>
    private float currentDivide;

    public bool isColorNoting;

    public NotesSettingManager notesSettingManager;
    // Start is called before the first frame update
    void Start()
    {
        // Both components are taken from this same GameObject, so Saver and LineMaker must be
        // attached next to GameManager.
        saver = this.GetComponent<Saver>();
        lineMaker = this.GetComponent<LineMaker>();
    }

    // Update is called once per frame
    void Update()
    {
        // Recomputing here also refreshes beatRemainder and currentDivide as side effects.
        currentBeat = CalculateCurrntBeat(playingTime);

        //スクロール速度の変更
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            scrollSpeed = fastScrollSpeed;
        }
        else if (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt))
        {
            scrollSpeed = slowScrollSpeed;
        }
        else
        {
            scrollSpeed = normalScrollSpeed;
        }


        // Manual scrolling is only allowed while the music is stopped.
        if (isAbleToScroll && !isPlaying)
        {

            // A positive wheel value moves forward and is clamped to musicLength. The else branch
            // also runs when the wheel is idle, but it then adds 0.
            if (Input.GetAxis("Mouse ScrollWheel") > 0)
            {
                if (playingTime < audioPlayer.GetComponent<AudioPlayerManager>().musicLength)
                {
                    playingTime += Input.GetAxis("Mouse ScrollWheel") * scrollSpeed;
                    if (playingTime > audioPlayer.GetComponent<AudioPlayerManager>().musicLength)
                    {
                        playingTime = audioPlayer.GetComponent<AudioPlayerManager>().musicLength;
                    }
                }
            }
            else
            {
                if (playingTime > 0)
                {
                    playingTime += Input.GetAxis("Mouse ScrollWheel") * scrollSpeed;
                    if (playingTime <= 0)
                    {
                        playingTime = 0;
                    }
                }
            }

            //時間の前進
            if (Input.GetKey(KeyCode.UpArrow))
            {
                if (playingTime < audioPlayer.GetComponent<AudioPlayerManager>().musicLength)
                {
                    playingTime += Time.deltaTime * scrollSpeed;

                    // With Left Control held, two more steps are added, so the move is three times
                    // the normal step; with scrollSpeed 2 and deltaTime 0.016 it is 0.032 + 0.064
                    // = 0.096 s.
                    if (Input.GetKey(KeyCode.LeftControl))
                    {
                        playingTime += Time.deltaTime * scrollSpeed * 2;
                    }
                    if (playingTime > audioPlayer.GetComponent<AudioPlayerManager>().musicLength)
                    {
                        playingTime = audioPlayer.GetComponent<AudioPlayerManager>().musicLength;
                    }
                }
            }

            //時間の後退
            if (Input.GetKey(KeyCode.DownArrow))
            {
                if (playingTime > 0)
                {
                    playingTime -= Time.deltaTime * scrollSpeed;

                    if (Input.GetKey(KeyCode.LeftControl))
                    {
                        playingTime -= Time.deltaTime * scrollSpeed * 2;
                    }

                    if (playingTime <= 0)
                    {
                        playingTime = 0;
                    }
                }
            }

            // Redraws the notes on any frame with scroll input, even if clamping left playingTime
            // unchanged.
            if (Input.GetAxis("Mouse ScrollWheel") != 0 || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow))
            {

                notesMaker.Write();
                    
            }
        }

        // Releasing the left mouse button alone does not end push-noting; Control must also be
        // held, unless isColorNoting is set.
        if (isPushNoting)
        {
            if (!Input.GetMouseButton(0))
            {
                if (Input.GetKey(KeyCode.RightControl) || Input.GetKey(KeyCode.LeftControl) || isColorNoting)
                {
                    FinishPushNoting();
                }
            }
        }

        // LoadData sets wait to 2 when it creates the progress object, so the real load runs two
        // frames after that object appears.
        if (isLoad)
        {
            if (wait == 0)
            {
                LoadData();
            }
            else
            {
                wait--;
            }
        }

        // Same two-frame delay as loading, sharing the wait counter.
        if (isSave)
        {
            if (wait == 0)
            {
                SaveData();
            }
            else
            {
                wait--;
            }
        }

        if (destroyLines > 0)
        {
            destroyLines--;
            if (destroyLines == 0)
            {
                notesMaker.notes.Clear();
                notesMaker.Write();
            }
        }

        if (destroyNotes > 0)
        {
            destroyNotes--;
        }

        if (reloadNotes > 0)
        {
            reloadNotes--;
        }

        if (isAbleToSetOperateTrue > 0)
        {
            isAbleToSetOperateTrue--;
            if (isAbleToSetOperateTrue == 0)
            {
                isAbleToOperate = true;
            }
        }

        // One-shot redraw request that is cleared after it is served.
        if (isWrite)
        {
            notesMaker.Write();
            isWrite=false;
        }

        // While playing, the notes are redrawn every frame to follow the music.
        if (isPlaying)
        {
            notesMaker.Write();
        }

        // Delayed redraw, set to 2 by LoadData so the notes are drawn two frames after the data
        // loads.
        if (waitWrite > 0)
        {
            waitWrite--;
            if (waitWrite == 0)
            {
                notesMaker.Write();
            }
        }

        // Escape opens the end dialog only when no other dialog holds the lock, and it takes the
        // lock itself.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (isAbleToOperate)
            {
                isAbleToOperate = false;

                Instantiate(endGame).GetComponent<EndGame>().Create(this);

            }
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (isAbleToOperate)
            {
                if (isPlaying)
                {
                    StopMusic();
                }
                else
                {
                    PlayMusic();
                }
            }
        }

    }

    /// <summary>
    /// Stops playback and takes the operation lock before it checks anything; on failure only
    /// ErrorMessage is called, and this method does not release the lock. The save path must exist
    /// and contain ".dat" or ".DAT" somewhere in the path, and the music file must exist.
    /// </summary>
    public void LoadDataCheck()
    {
        StopMusic();
        isAbleToOperate = false;

        if (File.Exists(saveDataPath))
        {
            if (saveDataPath.Contains(".dat") || saveDataPath.Contains(".DAT"))
            {
                if (File.Exists(musicDataPath))
                {
                    // The extension check ignores case, so ".MP3" or ".WAV" is taken too.
                    if (Path.GetExtension(musicDataPath).ToLower() == ".mp3" || Path.GetExtension(musicDataPath).ToLower() == ".wav")
                    {
                        Instantiate(loadCheck).GetComponent<LoadCheckManager>().Create(this);
                    }
                    else
                    {
                        ErrorMessage("Music Pathのデータが.mp3または.waveではありません。\n正しいデータを指定してください。");
                    }
                }
                else
                {
                    ErrorMessage("Music Pathが見つかりません。\n正しくmp3形式のファイルを指定しているか確認してください。");
                }
            }
            else
            {
                ErrorMessage("Save Data Pathのデータがバイナリ(dat)形式でないです。\nバイナリ(dat)形式のデータを指定してください。");
            }
        }
        else
        {
            ErrorMessage("Save Data Pathが見つかりません。\n正しくバイナリ(.dat)形式のファイルを指定しているか確認してください。");
        }

    }

    /// <summary>
    /// Asks to overwrite when the save file exists; otherwise asks to create it, but only if its
    /// parent folder exists. The path has to pass the same ".dat"/".DAT" substring test as loading.
    /// </summary>
    public void SaveDataCheck()
    {
        StopMusic();
        isAbleToOperate = false;

        if (saveDataPath.Contains(".dat") || saveDataPath.Contains(".DAT"))
        {
            if (File.Exists(saveDataPath))
            {
                CreateSaveCheck("現在存在するセーブデータを上書きします。よろしいですか？");
            }
            else
            {
                string str = saveDataPath;
                // Trims characters back to the last '/' or system separator to get the folder. A
                // bare file name shrinks to an empty string, the current folder.
                while (str.Length > 0 && str.Substring(str.Length - 1) != "/" && str.Substring(str.Length - 1) != Path.DirectorySeparatorChar.ToString())
                {
                    str = str.Remove(str.Length - 1);
                }


                // For "charts/song.dat" the trimmed str is "charts/", so creation is offered only
                // when that folder exists.
                if (str.Length == 0 || Directory.Exists(str))
                {
                    CreateSaveCheck("新しくセーブデータを作成します。よろしいですか？");
                }
                else
                {
                    ErrorMessage("Save Dataが入るべきフォルダがありません。\n正しいパスを指定してください。");
                }
            }
        }
        else
        {
            ErrorMessage("Save Data Pathのデータがバイナリ(dat)形式でないです。\nバイナリ(dat)形式のデータを指定してください。");
        }
    }

    /// <summary>
    /// Opens the create confirmation only when no other dialog holds the lock.
    /// </summary>
    public void CreateDataCheck()
    {
        if (isAbleToOperate)
        {
            Instantiate(createCheck).GetComponent<CreateCheckManager>().CreatedThis(this);
            isAbleToOperate = false;
        }
    }

    /// <summary>
    /// Called twice. With isLoad false it shows a progress object and sets wait to 2. Update then
    /// calls it again, and this time it rewinds and loads the music, calls saver.Load, lets the two
    /// UI objects refresh from the loaded data, resets playingTime, removes the progress object,
    /// releases the lock and schedules a redraw.
    /// </summary>
    public void LoadData()
    {
        if (isLoad)
        {
            destroyNotes = 2;
            audioPlayer.GetComponent<AudioPlayerManager>().audioSource.time = 0;

            audioPlayer.GetComponent<AudioPlayerManager>().LoadMusic(musicDataPath);
            saver.Load();
            composerNameInput.GetComponent<ReplacePath>().Loaded();
            notesSettingManager.Loaded();

            playingTime = 0;

            currentSavingOrLoading.GetComponent<SavingOrLoadingManager>().Destroy();

            isLoad = false;
            isAbleToOperate = true;

            waitWrite = 2;
        }
        else
        {

            currentSavingOrLoading = Instantiate(savingOrLoading);
            currentSavingOrLoading.GetComponent<SavingOrLoadingManager>().Create("データをロード中です。\nアプリを閉じないでください。");
            wait = 2;
            isLoad = true;


        }
    }

    /// <summary>
    /// Two-phase like LoadData: the first call shows progress and arms isSave, and the second, made
    /// from Update after two frames, calls saver.Save, removes the progress object and releases the
    /// lock.
    /// </summary>
    public void SaveData()
    {
        if (isSave)
        {
            saver.Save();

            currentSavingOrLoading.GetComponent<SavingOrLoadingManager>().Destroy();
            isSave = false;
            isAbleToOperate = true;
        }
        else
        {

            currentSavingOrLoading = Instantiate(savingOrLoading);
            currentSavingOrLoading.GetComponent<SavingOrLoadingManager>().Create("データをセーブ中です。\nアプリを閉じないでください。");
            wait = 2;
            isSave = true;


        }

    }

    public void ErrorMessage(string message)
    {
        Instantiate(errorObject).GetComponent<ErrorUIManager>().Create(message, this);
    }

    public void CreateSaveCheck(string message)
    {
        Instantiate(saveCheckObject).GetComponent<SaveCheckManager>().Create(this, message);
    }

    /// <summary>
    /// isPlaying disables manual scrolling in Update and makes it redraw the notes every frame.
    /// </summary>
    public void PlayMusic()
    {
        isPlaying = true;
        audioPlayer.GetComponent<AudioPlayerManager>().PlayMusic();
    }

    public void StopMusic()
    {
        isPlaying = false;
        audioPlayer.GetComponent<AudioPlayerManager>().StopMusic();

    }

    /// <summary>
    /// Puts a tempo change at currentBeat, keeping the list in beat order. With [[0,120],[16,180]]
    /// and currentBeat 8, setting 150 inserts at index 1 to give [[0,120],[8,150],[16,180]]. An
    /// entry already at that beat is replaced. Into an empty list, the first tempo always goes at
    /// beat 0.
    /// </summary>
    public void PutBpmIn(float bpmToPutIn)
    {
        int settingPosition = 0;

        if (bpm.Count==0)
        {
            bpm.Add(new List<float> { 0,bpmToPutIn});

            settingPosition = 0;
        }
        else if (bpm[0].Count == 0)
        {
            bpm[0] = new List<float> { 0, bpmToPutIn };
            settingPosition = 0;
        }
        else 
        {
            settingPosition = bpm.Count;

            bool isSameBeat=false;

            for (int i = 0; i < bpm.Count; i++)
            {

                if (bpm[i][0] > currentBeat)
                {
                    settingPosition = i;
                    isSameBeat = false;
                    break;
                }
                else if (bpm[i][0] == currentBeat)
                {
                    settingPosition = i;
                    isSameBeat = true;
                    break;
                }
            }

            if (isSameBeat)
            {
                bpm[settingPosition] = new List<float> { currentBeat, bpmToPutIn };

                destroyLines = 2;
            }
            else
            {
                bpm.Insert(settingPosition, new List<float> { currentBeat, bpmToPutIn });
                destroyLines = 2;
            }
            
        }

        // Removes the following entry if it now has the same bpm, so no change point repeats its
        // neighbour's tempo.
        if (settingPosition != bpm.Count - 1 && bpm[settingPosition][1] == bpm[settingPosition + 1][1])
        {
            bpm.RemoveAt(settingPosition+1);
        }

        // Removes the new entry when it matches the one before it; setting 120 at beat 8 after
        // [0,120] leaves the list as it was. Both removals can happen in one call.
        if (settingPosition != 0 && bpm[settingPosition][1] == bpm[settingPosition - 1][1])
        {
            bpm.RemoveAt(settingPosition);
        }


        // Logs the tempo map as "beat-bpm," pairs.
        string concat="";

        for (int i = 0; i < bpm.Count; i++)
        {
            concat = concat + bpm[i][0].ToString() + "-" + bpm[i][1].ToString() + ",";
        }

        Debug.Log(concat);



    }

    /// <summary>
    /// Adds or replaces a speed change for the current difficulty at the exact sub-beat position
    /// currentBeat + currentDivide / beatDivide. Because notesSpeed is assigned the difficulty's
    /// own list, every insert and removal below edits that list, and the copy back at the end sets
    /// the same reference again.
    /// </summary>
    public void PutNotesSpeedIn(float speed)
    {
        if (currentDiffuculty == 1)
        {
            notesSpeed = easyNotesSpeed;
        }

        if (currentDiffuculty == 2)
        {
            notesSpeed = normalNotesSpeed;
        }

        if (currentDiffuculty == 3)
        {
            notesSpeed = hardNotesSpeed;
        }

        if (currentDiffuculty == 4)
        {
            notesSpeed = masterNotesSpeed;
        }



        int settingPosition = 0;

        if (notesSpeed.Count == 0)
        {
            notesSpeed.Add(new List<float> { 0,4,0, speed });

            settingPosition = 0;
        }
        else if (notesSpeed[0].Count == 0)
        {
            notesSpeed[0] = new List<float> { 0, 4, 0, speed};
            settingPosition = 0;
        }
        else
        {
            settingPosition = notesSpeed.Count;

            bool isSameBeat = false;

            // With currentBeat 3, currentDivide 2 and beatDivide 4, this gives 3.5; from
            // [[0,4,0,1]], no entry lies later, so [3,4,2,speed] is appended.
            float beatToWrite = currentBeat + currentDivide / beatDivide;

            for (int i = 0; i < notesSpeed.Count; i++)
            {

                if (notesSpeed[i][0] + notesSpeed[i][2] / notesSpeed[i][1] > beatToWrite)
                {
                    settingPosition = i;
                    isSameBeat = false;
                    break;
                }
                else if (notesSpeed[i][0] + notesSpeed[i][2] / notesSpeed[i][1] == beatToWrite)
                {
                    settingPosition = i;
                    isSameBeat = true;
                    break;
                }
            }

            if (isSameBeat)
            {
                notesSpeed[settingPosition] = new List<float> {currentBeat, beatDivide, currentDivide, speed };

                destroyLines = 2;
            }
            else
            {
                notesSpeed.Insert(settingPosition, new List<float> { currentBeat, beatDivide, currentDivide, speed });
                destroyLines = 2;
            }

        }

        // Same neighbour merging as PutBpmIn; appending speed 1 after [0,4,0,1] removes the new
        // entry right away.
        if (settingPosition != notesSpeed.Count - 1 && notesSpeed[settingPosition][3] == notesSpeed[settingPosition + 1][3])
        {
            notesSpeed.RemoveAt(settingPosition + 1);
        }

        if (settingPosition != 0 && notesSpeed[settingPosition][3] == notesSpeed[settingPosition - 1][3])
        {
            notesSpeed.RemoveAt(settingPosition);
        }


        string concat = "";

        for (int i = 0; i < notesSpeed.Count; i++)
        {
            concat = concat + notesSpeed[i][0].ToString() + "-" + notesSpeed[i][1].ToString() + "-" + notesSpeed[i][2].ToString() + "-" + notesSpeed[i][3].ToString() + ",";
        }

        Debug.Log(concat);

        


        if (currentDiffuculty == 1)
        {
            easyNotesSpeed = notesSpeed;
        }

        if (currentDiffuculty == 2)
        {
            normalNotesSpeed = notesSpeed;
        }

        if (currentDiffuculty == 3)
        {
            hardNotesSpeed = notesSpeed;
        }

        if (currentDiffuculty == 4)
        {
            masterNotesSpeed = notesSpeed;
        }

    }

    /// <summary>
    /// Converts seconds to beats by walking the tempo segments. Segment i lasts (beat of i+1 − beat
    /// of i) / (bpm/60) seconds. With [[0,120],[8,60]] and 5 s, segment 0 takes 8/2 = 4 s, which
    /// leaves 1 s at beat 8, then 1 × 60/60 = 1 gives beat 9. With an empty bpm list it returns 0
    /// and leaves beatRemainder unchanged.
    /// </summary>
    public int CalculateCurrntBeat(float currentSecond)
    {
        int currentBeat = 0;

        bool isLast = true;

        float beatPosition = 0;

        for (int i = 0; i < bpm.Count - 1; i++)
        {

            if (currentSecond <= (bpm[i + 1][0] - bpm[i][0]) / (bpm[i][1] / 60))
            {
                beatPosition = currentSecond * (bpm[i][1] / 60);

                currentBeat += (int)Mathf.Floor(currentSecond * (bpm[i][1] / 60));
                beatRemainder = currentSecond * (bpm[i][1] / 60) - Mathf.Floor(currentSecond * (bpm[i][1] / 60));
                isLast = false;
                break;
            }
            else
            {
                currentSecond = currentSecond - (bpm[i + 1][0] - bpm[i][0]) / (bpm[i][1] / 60);
                // The beat span is cast to int; spans written by PutBpmIn are whole numbers
                // because currentBeat is an int.
                currentBeat += (int)(bpm[i + 1][0] - bpm[i][0]);
            }


        }

        // Reached when playingTime lies past the last tempo change, which then sets the rate from
        // there on.
        if (isLast)
        {

            if (bpm.Count > 0)
            {
                beatPosition = currentSecond * (bpm[bpm.Count - 1][1] / 60);

                currentBeat += (int)Mathf.Floor(currentSecond * (bpm[bpm.Count - 1][1] / 60));
                beatRemainder = currentSecond * (bpm[bpm.Count - 1][1] / 60) - Mathf.Floor(currentSecond * (bpm[bpm.Count - 1][1] / 60));

            }
        }

        beatPosition = beatPosition - Mathf.Floor(beatPosition);

        // Splits the fractional beat into beatDivide equal parts; a fraction of 0.6 with
        // beatDivide 4 gives floor(0.6 / 0.25) = 2.
        currentDivide = Mathf.Floor(beatPosition / (1 / beatDivide));

        return currentBeat;
    }

    /// <summary>
    /// A negative notesPositionInList makes a new group, inserted before the first group that
    /// starts strictly later, so groups at equal times keep their insertion order; -2 also stores
    /// that group index in pushNotingInfo. A non-negative value appends the note to that existing
    /// group. In both cases, the position of the added note is recorded for CancelUnpress.
    /// </summary>
    public void AddNotes(List<float> notesList, int notesPositionInList)
    {
        putNotesCount++;

        List<List<List<float>>> notesListToSame = new List<List<List<float>>>();
        

        if (currentDiffuculty == 1)
        {
            notesListToSame = easyNotes;
        }
        if (currentDiffuculty == 2)
        {
            notesListToSame = normalNotes;
        }
        if (currentDiffuculty == 3)
        {
            notesListToSame = hardNotes;
        }
        if (currentDiffuculty == 4)
        {
            notesListToSame = masterNotes;
        }

        if (notesPositionInList < 0)
        {
            bool isPutted=false;

            for (int i = 0; i < notesListToSame.Count; i++)
            {
                if ((notesListToSame[i][0][0] + notesListToSame[i][0][2] / notesListToSame[i][0][1]) > (notesList[0] + notesList[2] / notesList[1]))
                {
                    notesListToSame.Insert(i, new List<List<float>> { notesList });

                    cancelListPositionFirst = i;
                    cancelListPositionSecond = 0;
                    isPutted = true;

                    if (notesPositionInList == -2)
                    {
                        pushNotingInfo = i;
                        break;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            if (!isPutted) {
                notesListToSame.Add(new List<List<float>> { notesList });

                cancelListPositionFirst = notesListToSame.Count-1;
                cancelListPositionSecond = 0;

                if (notesPositionInList == -2)
                {
                    pushNotingInfo = notesListToSame.Count - 1;
                }
            }


        }
        else if (notesPositionInList >= 0)
        {
            notesListToSame[notesPositionInList].Add(notesList);

            cancelListPositionFirst = notesPositionInList;
            cancelListPositionSecond = notesListToSame[notesPositionInList].Count-1;
        }

        if (currentDiffuculty == 1)
        {
            easyNotes = notesListToSame;
        }
        else if (currentDiffuculty == 2)
        {
            normalNotes = notesListToSame;
        }
        else if (currentDiffuculty == 3)
        {
            hardNotes = notesListToSame;
        }
        else if (currentDiffuculty == 4)
        {
            masterNotes = notesListToSame;
        }

        // Every 20th added note triggers an automatic save to saveDataPath.
        if (putNotesCount >= 20)
        {

            putNotesCount = 0;
            isBackUp = true;
            saver.Save();
            Debug.Log(saveDataPath);

        }
    }

    /// <summary>
    /// Removes the whole group at list[0] for the current difficulty; the other elements of list
    /// are not read here.
    /// </summary>
    public void DeleteNotes(List<int> list)
    {
        
        if(currentDiffuculty == 1)
        {
            easyNotes.RemoveAt(list[0]);
        }
        else if (currentDiffuculty == 2)
        {
            normalNotes.RemoveAt(list[0]);
        }
        else if (currentDiffuculty == 3)
        {
            hardNotes.RemoveAt(list[0]);
        }
        else if (currentDiffuculty == 4)
        {
            masterNotes.RemoveAt(list[0]);
        }

        reloadNotes = 2;
    }

    /// <summary>
    /// Finds the group last touched by AddNotes for the current difficulty and logs when it holds
    /// more than one note; the note lists are not modified here.
    /// </summary>
    public void CancelUnpress()
    {
        List<List<List<float>>> notesListToSame = new List<List<List<float>>>();

        if (currentDiffuculty == 1)
        {
            notesListToSame = easyNotes;
        }
        if (currentDiffuculty == 2)
        {
            notesListToSame = normalNotes;
        }
        if (currentDiffuculty == 3)
        {
            notesListToSame = hardNotes;
        }
        if (currentDiffuculty == 4)
        {
            notesListToSame = masterNotes;
        }
        if (notesListToSame[cancelListPositionFirst].Count != 1)
        {
            Debug.Log("CancelUnpress");
        }

        if (currentDiffuculty == 1)
        {
            easyNotes = notesListToSame;
        }
        else if (currentDiffuculty == 2)
        {
            normalNotes = notesListToSame;
        }
        else if (currentDiffuculty == 3)
        {
            hardNotes = notesListToSame;
        }
        else if (currentDiffuculty == 4)
        {
            masterNotes = notesListToSame;
        }
    }

    /// <summary>
    /// Ends push-noting: it clears the flags, runs CancelUnpress when isEndWithUnpress is false,
    /// lets the difficulty be changed again, then redraws.
    /// </summary>
    public void FinishPushNoting()
    {
        Debug.Log("finish");
        isPushNoting = false;
        pushNotingInfo = -1;

        if (!isEndWithUnpress)
        {
            CancelUnpress();
        }

        isAbleToChangeDifficulty = true;

        notesMaker.Write();
    }


    /// <summary>
    /// Opens the display-size editor only when no other dialog holds the lock, and it takes the
    /// lock itself.
    /// </summary>
    public void CreateEditDisplay()
    {
        if (isAbleToOperate)
        {
            Instantiate(displaySizeObject).GetComponent<DisplaySizeEditManager>().Create(this);
            isAbleToOperate = false;
        }
        
    }


    


}
