/*
 * One class serves two roles. On the editor button, CreateUI opens the copy dialog from the copyUI
 * prefab and blocks other operations. On the dialog, the Source buttons pick a source difficulty
 * and the Change buttons copy that difficulty's notes and speed lists into a target difficulty in
 * GameManager. ChangeClear empties the picked source, and Remove re-enables operations, calls
 * notesMaker.Write and closes the dialog. The difficulty field links the two steps: while it is 0,
 * every Change call does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CopyButtonManager : MonoBehaviour
{
    /// <summary>
    /// Prefab for the dialog; it must carry a CopyButtonManager, because CreateUI calls Create on
    /// it.
    /// </summary>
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
        // The dialog opens only while a difficulty change is allowed. isAbleToOperate stays false
        // until Remove.
        if (gameManager.isAbleToChangeDifficulty)
        {
            gameManager.isAbleToOperate = false;

            GameObject UI = Instantiate(copyUI);
            // The new dialog receives this GameManager through Create.
            UI.GetComponent<CopyButtonManager>().Create(gameManager);
        }
    }

    public void Create(GameManager manager)
    {
        gameManager = manager;
    }

    public void SourceEasy()
    {
        difficulty = 1;
        // The chosen source button turns full white and the other three are dimmed to half grey.
        // The other Source methods follow the same pattern.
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

    public void ChangeEasy(){
        // No case matches the target itself, so picking Easy as the source leaves easyNotes
        // unchanged.
        switch(difficulty){
            case 2:
                // The lists are copied, not shared, so a later edit to one difficulty leaves the
                // other as it was.
                gameManager.easyNotes = gameManager.normalNotes.ConvertAll(x => x.ConvertAll(y => new List<float>(y)));
                // The speed lists are two levels deep, and each row becomes a new List<float>; the
                // notes above are rebuilt down to their innermost List<float>.
                gameManager.easyNotesSpeed = gameManager.normalNotesSpeed.ConvertAll(x => new List<float>(x));
                break;
            case 3:
                gameManager.easyNotes = gameManager.hardNotes.ConvertAll(x => x.ConvertAll(y => new List<float>(y)));
                gameManager.easyNotesSpeed = gameManager.hardNotesSpeed.ConvertAll(x => new List<float>(x));
                break;
            case 4:
                gameManager.easyNotes = gameManager.masterNotes.ConvertAll(x => x.ConvertAll(y => new List<float>(y)));
                gameManager.easyNotesSpeed = gameManager.masterNotesSpeed.ConvertAll(x => new List<float>(x));
                break;
        }
    }

    /// <summary>
    /// Same pattern with Normal as the target; a source of 2 does nothing.
    /// </summary>
    public void ChangeNormal(){
        switch(difficulty){
            case 1:
                gameManager.normalNotes = gameManager.easyNotes.ConvertAll(x => x.ConvertAll(y => new List<float>(y)));
                gameManager.normalNotesSpeed = gameManager.easyNotesSpeed.ConvertAll(x => new List<float>(x));
                break;
            case 3:
                gameManager.normalNotes = gameManager.hardNotes.ConvertAll(x => x.ConvertAll(y => new List<float>(y)));
                gameManager.normalNotesSpeed = gameManager.hardNotesSpeed.ConvertAll(x => new List<float>(x));
                break;
            case 4:
                gameManager.normalNotes = gameManager.masterNotes.ConvertAll(x => x.ConvertAll(y => new List<float>(y)));
                gameManager.normalNotesSpeed = gameManager.masterNotesSpeed.ConvertAll(x => new List<float>(x));
                break;
        }
    }

    /// <summary>
    /// Same pattern with Hard as the target; a source of 3 does nothing.
    /// </summary>
    public void ChangeHard(){
        switch(difficulty){
            case 1:
                gameManager.hardNotes = gameManager.easyNotes.ConvertAll(x => x.ConvertAll(y => new List<float>(y)));
                gameManager.hardNotesSpeed = gameManager.easyNotesSpeed.ConvertAll(x => new List<float>(x));
                break;
            case 2:
                gameManager.hardNotes = gameManager.normalNotes.ConvertAll(x => x.ConvertAll(y => new List<float>(y)));
                gameManager.hardNotesSpeed = gameManager.normalNotesSpeed.ConvertAll(x => new List<float>(x));
                break;
            case 4:
                gameManager.hardNotes = gameManager.masterNotes.ConvertAll(x => x.ConvertAll(y => new List<float>(y)));
                gameManager.hardNotesSpeed = gameManager.masterNotesSpeed.ConvertAll(x => new List<float>(x));
                break;
        }
    }

    /// <summary>
    /// Same pattern with Master as the target; a source of 4 does nothing.
    /// </summary>
    public void ChangeMaster(){
        switch(difficulty){
            case 1:
                gameManager.masterNotes = gameManager.easyNotes.ConvertAll(x => x.ConvertAll(y => new List<float>(y)));
                gameManager.masterNotesSpeed = gameManager.easyNotesSpeed.ConvertAll(x => new List<float>(x));
                break;
            case 2:
                gameManager.masterNotes = gameManager.normalNotes.ConvertAll(x => x.ConvertAll(y => new List<float>(y)));
                gameManager.masterNotesSpeed = gameManager.normalNotesSpeed.ConvertAll(x => new List<float>(x));
                break;
            case 3:
                gameManager.masterNotes = gameManager.hardNotes.ConvertAll(x => x.ConvertAll(y => new List<float>(y)));
                gameManager.masterNotesSpeed = gameManager.hardNotesSpeed.ConvertAll(x => new List<float>(x));
                break;
        }
    }

    /// <summary>
    /// Clears the difficulty picked by a Source button, not a target. Its notes become empty and
    /// its speed list becomes one default row, {0, 4, 0, 1}.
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

    public void Remove()
    {
        // Operations are re-enabled and notesMaker.Write runs before the dialog object is
        // destroyed.
        gameManager.isAbleToOperate = true;
        gameManager.notesMaker.Write();
        Destroy(gameObject);
    }
}
