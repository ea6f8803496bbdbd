using UnityEngine;
using UnityEngine.UI;

public class DifficultyButtonManager : MonoBehaviour
{
    public int difficulty = 0;
    /// <summary>
    /// 難易度
    /// 1: easy
    /// 2: normal
    /// 3: hard
    /// 4: master
    /// </summary>

    public GameObject gameManager;

    public Button thisButton;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The highlight is recomputed every frame, so it follows currentDiffuculty however that
        // value changes.
        if(difficulty == gameManager.GetComponent<GameManager>().currentDiffuculty){
            thisButton.image.color = new Color(1, 1, 1, 1);
        }else{
            thisButton.image.color = new Color(0.5f, 0.5f, 0.5f, 1);
        }
    }

    public void OnClick()
    {
        if(gameManager.GetComponent<GameManager>().isAbleToChangeDifficulty){
            gameManager.GetComponent<GameManager>().currentDiffuculty = difficulty;
            // Setting destroyNotes and destroyLines to 2 and calling Write() after the difficulty
            // switch redraws the newly selected chart.
            gameManager.GetComponent<GameManager>().destroyNotes = 2;
            gameManager.GetComponent<GameManager>().destroyLines = 2;
            gameManager.GetComponent<GameManager>().notesMaker.Write();
        }
    }
}
