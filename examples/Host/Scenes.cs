/*
 * Builds each scene from plain objects on the stubbed engine. Load clears every live object, then
 * builds Making for that name and Title for any other. Scripts get their inspector values and
 * references set directly. Buttons, input fields and sliders get a Wire naming the method their
 * event calls. Dialogs and repeated pieces are built live, then passed to Engine.Prefab, which
 * takes them out of the scene so scripts can Instantiate copies. Find looks objects up by name for
 * the host's commands and for GameManager's input fields, so every name a command uses must be
 * made here.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the two scenes as their scene files would hold them: objects, components, inspector
/// values, wiring and the prefabs the scripts instantiate.
/// </summary>
public static class Scenes
{
    public const string Title = "Title";
    public const string Making = "Making";

    /// <summary>Builds the named scene in place of the current one.</summary>
    public static void Load(string sceneName)
    {
        Engine.Clear();
        if (sceneName == Making)
        {
            BuildMaking();
        }
        else
        {
            BuildTitle();
        }
    }

    /// <summary>The live object of that name made last, so a dialog's copy is found.</summary>
    public static GameObject Find(string name)
    {
        // Prefab originals have left Engine.objects, so only instantiated copies match. A copy's
        // children keep their names, since only the root gets "(Clone)". When several copies are
        // open, the newest wins, and an unknown name gives null.
        return Engine.objects.LastOrDefault(o => o.name == name);
    }

    public static T Find<T>(string name)
    {
        // An unknown name throws NullReferenceException here, which Main reports as its message.
        return Find(name).GetComponent<T>();
    }

    static void BuildTitle()
    {
        // The title scene has no GameManager; the Start button reaches Making through the scene
        // name set here.
        GoToMaking goToMaking = Make("Start").AddComponent<GoToMaking>();
        goToMaking.makingScene = Making;
        Click(goToMaking.gameObject, goToMaking, "PushButton");
        GameObject website = Make("Website");
        Click(website, website.AddComponent<GoToWebsite>(), "GoToPrideto");
        Make("ListStringer").AddComponent<ListStringer>();
        GameObject meshTest = Make("MeshTest");
        meshTest.AddComponent<MeshFilter>();
        meshTest.AddComponent<MeshTest>();
    }

    static void BuildMaking()
    {
        GameObject managerObject = Make("GameManager");
        GameManager gameManager = managerObject.AddComponent<GameManager>();
        managerObject.AddComponent<Saver>();
        LineMaker lineMaker = managerObject.AddComponent<LineMaker>();
        // With beatLinePosition 1, NotesMaker places notes one world unit apart per beat, 3 units
        // below the object's centre at the current beat.
        gameManager.beatDivide = 4;
        gameManager.beatLinePosition = 1;
        gameManager.normalScrollSpeed = 5;
        gameManager.fastScrollSpeed = 20;
        gameManager.slowScrollSpeed = 1;

        AudioPlayerManager audioPlayer = Make("AudioPlayer").AddComponent<AudioPlayerManager>();
        audioPlayer.gameManager = managerObject;
        audioPlayer.audioSource = audioPlayer.gameObject.AddComponent<AudioSource>();
        gameManager.audioPlayer = audioPlayer.gameObject;

        NotesMaker notesMaker = Make("NotesMaker").AddComponent<NotesMaker>();
        notesMaker.gameManager = gameManager;
        GameObject note = Make("Note");
        note.AddComponent<SpriteRenderer>();
        // The note gets a SpriteRenderer so Show lists each copy with its position, then becomes
        // the prefab NotesMaker copies once per note.
        notesMaker.notesObject = Engine.Prefab(note);
        gameManager.notesMaker = notesMaker;

        NotesSpeedIndicator speedLabel = Make("SpeedLabel").AddComponent<NotesSpeedIndicator>();
        // The text is a child of the label, and Instantiate repoints canvas and text at each
        // copy's own child.
        speedLabel.canvas = Text("SpeedText", speedLabel.gameObject);
        speedLabel.text = speedLabel.canvas.GetComponent<TextMeshProUGUI>();
        lineMaker.notesSpeedIndicator = Engine.Prefab(speedLabel.gameObject);

        NotesSettingManager settings = Make("NotesSettingManager").AddComponent<NotesSettingManager>();
        // NotesSettingManager.Start sets the sliders from currentColor: for (1, 0.5, 0.5),
        // ColorToHSV gives hue 0, white 0.5 and black 0.
        settings.colors = new List<Color> { new Color(1, 0.5f, 0.5f), new Color(0, 1, 0), new Color(0.5f, 0.5f, 1) };
        settings.currentColor = settings.colors[0];
        settings.colorSlider = Make("ColorSlider").AddComponent<Slider>();
        settings.whiteSlider = Make("WhiteSlider").AddComponent<Slider>();
        settings.blackSlider = Make("BlackSlider").AddComponent<Slider>();
        ColorRecorderManager swatch = Make("Swatch").AddComponent<ColorRecorderManager>();
        swatch.myRenderer = swatch.gameObject.AddComponent<SpriteRenderer>();
        swatch.myCollider = swatch.gameObject.AddComponent<Collider2D>();
        // At the default 1080-pixel height the camera shows 5 units per 540 pixels, so this
        // half-unit box is about 54 pixels square.
        swatch.myCollider.size = new Vector2(0.5f, 0.5f);
        settings.colorRecorder = Engine.Prefab(swatch.gameObject);
        gameManager.notesSettingManager = settings;

        GameObject mainCamera = Make("Main Camera");
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        // With the z of 10 that NotesSettingManager passes to ScreenToWorldPoint, this z of -10
        // puts the mouse's world point at z 0, where notes are placed.
        mainCamera.transform.position = new Vector3(0, 0, -10);
        GameObject mouse = Make("Mouse");
        mouse.tag = "Mouse";
        mouse.AddComponent<MouseChaserManager>();
        mouse.AddComponent<Collider2D>();
        mouse.AddComponent<SpriteRenderer>();
        Make("ScrollCollider").AddComponent<ScrollColliderManager>().gameManager = managerObject;

        string[] fields = { "SaveDataPath", "MusicPath", "BeatDivide", "Bpm", "MusicName", "Composer", "NotesSpeed" };
        for (int i = 0; i < fields.Length; i++)
        {
            ReplacePath replacePath = Make(fields[i]).AddComponent<ReplacePath>();
            replacePath.inputField = Field(replacePath.gameObject, replacePath, "Replace");
            // Numbers follow the array from 1: SaveDataPath gets 1 and NotesSpeed 7, so reordering
            // the names renumbers the fields.
            replacePath.pathNumber = i + 1;
            replacePath.gameManager = managerObject;
        }
        // These look up the fields just made, so they must come after the loop.
        gameManager.saveDataPathInput = Find("SaveDataPath");
        gameManager.musicDataPathInput = Find("MusicPath");
        gameManager.musicNameInput = Find("MusicName");
        gameManager.composerNameInput = Find("Composer");

        string[] difficulties = { "Easy", "Normal", "Hard", "Master" };
        for (int i = 0; i < difficulties.Length; i++)
        {
            DifficultyButtonManager difficulty = Make(difficulties[i]).AddComponent<DifficultyButtonManager>();
            // Difficulties are numbered 1 to 4, the values LineMaker and NotesMaker compare
            // currentDiffuculty with.
            difficulty.difficulty = i + 1;
            difficulty.gameManager = managerObject;
            difficulty.thisButton = Click(difficulty.gameObject, difficulty, "OnClick");
        }
        for (int i = 1; i <= 5; i++)
        {
            NotesTypeButtonManager notesType = Make("NotesType" + i).AddComponent<NotesTypeButtonManager>();
            notesType.notesType = i;
            notesType.gameManager = managerObject;
            notesType.thisButton = Click(notesType.gameObject, notesType, "OnClick");
        }
        PlayButtonManager play = Make("Play").AddComponent<PlayButtonManager>();
        play.gameManager = managerObject;
        Click(play.gameObject, play, "OnClick");
        string[] saveLoad = { "Save", "Load", "New" };
        for (int i = 0; i < saveLoad.Length; i++)
        {
            SaveLoadButtonManager button = Make(saveLoad[i]).AddComponent<SaveLoadButtonManager>();
            // Save is 0, Load 1 and New 2.
            button.number = i;
            button.GameManager = managerObject;
            Click(button.gameObject, button, "SaveLoad");
        }
        CopyButtonManager copy = Make("Copy").AddComponent<CopyButtonManager>();
        copy.gameManager = gameManager;
        // Two CopyButtonManager components: this one sits on the Copy button with CreateUI wired
        // to it, while the dialog prefab's copy holds the source and change buttons.
        copy.copyUI = CopyDialog();
        Click(copy.gameObject, copy, "CreateUI");
        // A plain button wired straight to GameManager.CreateEditDisplay, with no component of its
        // own.
        Click(Make("WindowSize"), gameManager, "CreateEditDisplay");
        PathGetter pickSaveData = Make("PickSaveData").AddComponent<PathGetter>();
        pickSaveData.gameManager = gameManager;
        pickSaveData.isSaveData = true;
        Click(pickSaveData.gameObject, pickSaveData, "Get");
        PathGetter pickMusic = Make("PickMusic").AddComponent<PathGetter>();
        pickMusic.gameManager = gameManager;
        pickMusic.musicPathInput = gameManager.musicDataPathInput;
        Click(pickMusic.gameObject, pickMusic, "Get");
        GameObject time = Text("Time", null);
        time.AddComponent<CurrentTimeDisplayer>().gameManager = managerObject;
        Make("NewBehaviourScript").AddComponent<NewBehaviourScript>();

        ErrorUIManager error = Make("Error").AddComponent<ErrorUIManager>();
        error.text = Text("ErrorText", error.gameObject);
        Click(Make("ErrorClose", error.gameObject), error, "DestroyThis");
        // The text and close button are children, so Instantiate repoints error.text and the close
        // Wire's target at the copy.
        gameManager.errorObject = Engine.Prefab(error.gameObject);

        LoadCheckManager loadCheck = Make("LoadCheck").AddComponent<LoadCheckManager>();
        Click(Make("LoadYes", loadCheck.gameObject), loadCheck, "PushYes");
        Click(Make("LoadNo", loadCheck.gameObject), loadCheck, "PushNo");
        gameManager.loadCheck = Engine.Prefab(loadCheck.gameObject);

        SaveCheckManager saveCheck = Make("SaveCheck").AddComponent<SaveCheckManager>();
        saveCheck.text = Text("SaveCheckText", saveCheck.gameObject);
        Click(Make("SaveYes", saveCheck.gameObject), saveCheck, "PushYes");
        Click(Make("SaveNo", saveCheck.gameObject), saveCheck, "PushNo");
        gameManager.saveCheckObject = Engine.Prefab(saveCheck.gameObject);

        CreateCheckManager createCheck = Make("CreateCheck").AddComponent<CreateCheckManager>();
        createCheck.saveDataPathInputField = Field(Make("CreateFolder", createCheck.gameObject), createCheck, "ReplaceSaveDataPath");
        createCheck.musicPathInputField = Field(Make("CreateMusic", createCheck.gameObject), createCheck, "ReplaceMusicDataPath");
        createCheck.musicNameInputField = Field(Make("CreateName", createCheck.gameObject), createCheck, "ReplaceMusicName");
        Click(Make("CreateFolderPick", createCheck.gameObject), createCheck, "GetSaveDataPath");
        Click(Make("CreateMusicPick", createCheck.gameObject), createCheck, "GetMusicPath");
        Click(Make("CreateOK", createCheck.gameObject), createCheck, "Create");
        Click(Make("CreateCancel", createCheck.gameObject), createCheck, "Cancel");
        gameManager.createCheck = Engine.Prefab(createCheck.gameObject);

        SavingOrLoadingManager savingOrLoading = Make("SavingOrLoading").AddComponent<SavingOrLoadingManager>();
        savingOrLoading.text = Text("SavingOrLoadingText", savingOrLoading.gameObject);
        gameManager.savingOrLoading = Engine.Prefab(savingOrLoading.gameObject);

        EndGame endGame = Make("EndGame").AddComponent<EndGame>();
        Click(Make("End", endGame.gameObject), endGame, "End");
        Click(Make("EndCancel", endGame.gameObject), endGame, "Destroy");
        gameManager.endGame = Engine.Prefab(endGame.gameObject);

        DisplaySizeEditManager displaySize = Make("DisplaySize").AddComponent<DisplaySizeEditManager>();
        GameObject sizeSlider = Make("SizeSlider", displaySize.gameObject);
        // Connect without Click: the slider's value-change event, fired by the host's slider
        // command after it sets the value.
        Connect(sizeSlider, displaySize, "SliderChanged");
        displaySize.slider = sizeSlider.AddComponent<Slider>();
        displaySize.text = Text("SizeText", displaySize.gameObject).GetComponent<TextMeshProUGUI>();
        displaySize.button = Click(Make("FullScreen", displaySize.gameObject), displaySize, "PushFullScreen");
        Click(Make("SizeOK", displaySize.gameObject), displaySize, "OK");
        Click(Make("SizeCancel", displaySize.gameObject), displaySize, "Cancel");
        gameManager.displaySizeObject = Engine.Prefab(displaySize.gameObject);
    }

    static GameObject CopyDialog()
    {
        CopyButtonManager dialog = Make("CopyDialog").AddComponent<CopyButtonManager>();
        dialog.easyButton = Click(Make("SourceEasy", dialog.gameObject), dialog, "SourceEasy");
        dialog.normalButton = Click(Make("SourceNormal", dialog.gameObject), dialog, "SourceNormal");
        dialog.hardButton = Click(Make("SourceHard", dialog.gameObject), dialog, "SourceHard");
        dialog.masterButton = Click(Make("SourceMaster", dialog.gameObject), dialog, "SourceMaster");
        foreach (string change in new[] { "ChangeEasy", "ChangeNormal", "ChangeHard", "ChangeMaster", "ChangeClear" })
        {
            Click(Make(change, dialog.gameObject), dialog, change);
        }
        Click(Make("CopyClose", dialog.gameObject), dialog, "Remove");
        return Engine.Prefab(dialog.gameObject);
    }

    /// <summary>
    /// Each object joins Engine.objects when made; a null parent leaves it at the root.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parent?.transform;
        return gameObject;
    }

    static GameObject Text(string name, GameObject parent)
    {
        GameObject gameObject = Make(name, parent);
        gameObject.AddComponent<TextMeshProUGUI>();
        return gameObject;
    }

    /// <summary>Makes the object a button whose click calls target's method.</summary>
    static Button Click(GameObject gameObject, MonoBehaviour target, string method)
    {
        // The Image goes first, so Button.image, which reads the Image on the same object, finds
        // it; Show lists its colour.
        gameObject.AddComponent<Image>();
        Connect(gameObject, target, method);
        return gameObject.AddComponent<Button>();
    }

    /// <summary>Makes the object an input field whose end of edit calls target's method.</summary>
    static TMP_InputField Field(GameObject gameObject, MonoBehaviour target, string method)
    {
        // With no Image, Show lists an input field by its text alone.
        Connect(gameObject, target, method);
        return gameObject.AddComponent<TMP_InputField>();
    }

    static void Connect(GameObject gameObject, MonoBehaviour target, string method)
    {
        // Wire.Invoke looks the method up by name with no argument types, so it must be public and
        // parameterless.
        Wire wire = gameObject.AddComponent<Wire>();
        wire.target = target;
        wire.method = method;
    }
}
