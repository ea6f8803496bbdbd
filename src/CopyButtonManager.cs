using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Copy dialog: the source difficulty is chosen with the Source buttons, then a Change button
/// writes it into the target difficulty.
/// </summary>
public class CopyButtonManager : MonoBehaviour
{
    public GameObject copyUI;
    public GameManager gameManager;
        
    public int difficulty = 0;
    /// <summary>
    /// どの難易度を選択しているか
    /// 0: 何も選択してない
    /// 1: 選択 簡単だった
    /// 2: 選択 普通だった
    /// 3: 選択 難しかった
    /// 4: 選択 超絶難しかった
    /// </summary>

    public Button easyButton;
    public Button normalButton;
    public Button hardButton;
    public Button masterButton;

    public void CreateUI()
    {
        if (gameManager.isAbleToChangeDifficulty)
        {
            gameManager.isAbleToOperate = false;

            // The dialog is a fresh instance, so its gameManager must be handed over through
            // Create before any button on it is used.
            GameObject UI = Instantiate(copyUI);
            UI.GetComponent<CopyButtonManager>().Create(gameManager);
        }
    }

    public void Create(GameManager manager)
    {
        gameManager = manager;
    }

    /// <summary>
    /// The chosen source is shown at full brightness and the other three are dimmed to half.
    /// </summary>
    public void SourceEasy()
    {
        difficulty = 1;
        easyButton.image.color = new Color(1, 1, 1);
        normalButton.image.color = new Color(0.5f, 0.5f, 0.5f);
        hardButton.image.color = new Color(0.5f, 0.5f, 0.5f);
        masterButton.image.color = new Color(0.5f, 0.5f, 0.5f);
    }

    public void SourceNormal()
    {
        difficulty = 2;
        easyButton.image.color = new Color(0.5f, 0.5f, 0.5f);
        normalButton.image.color = new Color(1, 1, 1);
        hardButton.image.color = new Color(0.5f, 0.5f, 0.5f);
        masterButton.image.color = new Color(0.5f, 0.5f, 0.5f);
    }

    public void SourceHard()
    {
        difficulty = 3;
        easyButton.image.color = new Color(0.5f, 0.5f, 0.5f);
        normalButton.image.color = new Color(0.5f, 0.5f, 0.5f);
        hardButton.image.color = new Color(1, 1, 1);
        masterButton.image.color = new Color(0.5f, 0.5f, 0.5f);
    }

    public void SourceMaster()
    {
        difficulty = 4;
        easyButton.image.color = new Color(0.5f, 0.5f, 0.5f);
        normalButton.image.color = new Color(0.5f, 0.5f, 0.5f);
        hardButton.image.color = new Color(0.5f, 0.5f, 0.5f);
        masterButton.image.color = new Color(1, 1, 1);
    }

    /// <summary>
    /// Each Change method copies the selected source into the difficulty named in the method; a
    /// source equal to the target, or none selected (0), does nothing.
    /// </summary>
    public void ChangeEasy(){
        switch(difficulty){
            case 2:
                // Only the list references are assigned, so afterwards both difficulties share the
                // same lists until one of them is replaced.
                gameManager.normalNotes = gameManager.easyNotes;
                gameManager.normalNotesSpeed = gameManager.easyNotesSpeed;
                break;
            case 3:
                gameManager.hardNotes = gameManager.easyNotes;
                gameManager.hardNotesSpeed = gameManager.easyNotesSpeed;
                break;
            case 4:
                gameManager.masterNotes = gameManager.easyNotes;
                gameManager.masterNotesSpeed = gameManager.easyNotesSpeed;
                break;
        }
    }

    public void ChangeNormal(){
        switch(difficulty){
            case 1:
                gameManager.easyNotes = gameManager.normalNotes;
                gameManager.easyNotesSpeed = gameManager.normalNotesSpeed;
                break;
            case 3:
                gameManager.hardNotes = gameManager.normalNotes;
                gameManager.hardNotesSpeed = gameManager.normalNotesSpeed;
                break;
            case 4:
                gameManager.masterNotes = gameManager.normalNotes;
                gameManager.masterNotesSpeed = gameManager.normalNotesSpeed;
                break;
        }
    }

    public void ChangeHard(){
        switch(difficulty){
            case 1:
                gameManager.easyNotes = gameManager.hardNotes;
                gameManager.easyNotesSpeed = gameManager.hardNotesSpeed;
                break;
            case 2:
                gameManager.normalNotes = gameManager.hardNotes;
                gameManager.normalNotesSpeed = gameManager.hardNotesSpeed;
                break;
            case 4:
                gameManager.masterNotes = gameManager.hardNotes;
                gameManager.masterNotesSpeed = gameManager.hardNotesSpeed;
                break;
        }
    }

    public void ChangeMaster(){
        switch(difficulty){
            case 1:
                gameManager.easyNotes = gameManager.masterNotes;
                gameManager.easyNotesSpeed = gameManager.masterNotesSpeed;
                break;
            case 2:
                gameManager.normalNotes = gameManager.masterNotes;
                gameManager.normalNotesSpeed = gameManager.masterNotesSpeed;
                break;
            case 3:
                gameManager.hardNotes = gameManager.masterNotes;
                gameManager.hardNotesSpeed = gameManager.masterNotesSpeed;
                break;
        }
    }

    /// <summary>
    /// Clears the selected difficulty to no notes and a single default speed entry of {0, 4, 0, 1};
    /// nothing happens when difficulty is 0.
    /// </summary>
    public void ChangeClear(){
        switch(difficulty){
            case 1:
                gameManager.easyNotes = new List<List<List<float>>>();
                gameManager.easyNotesSpeed = new List<List<float>>(){new List<float>(){0, 4, 0, 1}};
                break;
            case 2:
                gameManager.normalNotes = new List<List<List<float>>>();
                gameManager.normalNotesSpeed = new List<List<float>>(){new List<float>(){0, 4, 0, 1}};
                break;
            case 3:
                gameManager.hardNotes = new List<List<List<float>>>();
                gameManager.hardNotesSpeed = new List<List<float>>(){new List<float>(){0, 4, 0, 1}};
                break;
            case 4:
                gameManager.masterNotes = new List<List<List<float>>>();
                gameManager.masterNotesSpeed = new List<List<float>>(){new List<float>(){0, 4, 0, 1}};
                break;
        }
    }

    /// <summary>
    /// Operation is re-enabled and notesMaker.Write() runs before the dialog destroys itself.
    /// </summary>
    public void Remove()
    {
        gameManager.isAbleToOperate = true;
        gameManager.notesMaker.Write();
        Destroy(gameObject);
    }
}
