/*
 * One script is shared by many input fields. pathNumber chooses which GameManager value a field
 * controls: 1 save path, 2 music path, 3 beat divide, 4 BPM, 5 music name, 6 composer, 7 notes
 * speed. Replace pushes the field's text into the GameManager, fixing bad numbers and normalizing
 * paths to forward slashes. Loaded pulls the name fields (5, 6) back from the GameManager, and
 * Change pulls the path fields (1, 2) back.
 */
using UnityEngine;
using TMPro;

public class ReplacePath : MonoBehaviour
{
    public TMP_InputField inputField;
    public int pathNumber;
    public GameObject gameManager;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Replace()
    {
        // Each check is separate, but a given pathNumber matches only one of them.
        if (pathNumber == 1)
        {
            inputField.text = inputField.text.Replace("\\","/");
            gameManager.GetComponent<GameManager>().saveDataPath = inputField.text;
        }
        if(pathNumber == 2)
        {
            inputField.text = inputField.text.Replace("\\", "/");
            gameManager.GetComponent<GameManager>().musicDataPath = inputField.text;
        }
        if(pathNumber == 3)
        {
            // Beat divide is floored to a whole number and clamped to at least 1, so "2.7" gives 2
            // and "0.5" or an empty field gives 1.
            if(inputField.text == "" || (int)System.Math.Floor(float.Parse(inputField.text)) < 1)
            {
                gameManager.GetComponent<GameManager>().beatDivide = 1;
                inputField.text = "1";
            } else
            {
                gameManager.GetComponent<GameManager>().beatDivide = (int)System.Math.Floor(float.Parse(inputField.text));
            }
        }
        if(pathNumber == 4&& gameManager.GetComponent<GameManager>().isAbleToOperate)
        {
            // An empty or non-positive BPM becomes "1", so "-3" or "0" gives 1. The value is
            // applied only while operation is allowed.
            if(inputField.text == "" || float.Parse(inputField.text) <= 0)
            {
                inputField.text = "1";
            }
            gameManager.GetComponent<GameManager>().PutBpmIn(float.Parse(inputField.text));
        }
        if(pathNumber == 5)
        {
            gameManager.GetComponent<GameManager>().musicName = inputField.text;
        }
        if(pathNumber == 6)
        {
            gameManager.GetComponent<GameManager>().composerName = inputField.text;
        }
        if(pathNumber == 7 && gameManager.GetComponent<GameManager>().isAbleToOperate)
        {
            // The speed is applied only in the frame Return is pressed. Unlike BPM, only an empty
            // field is replaced with "1".
            if(Input.GetKeyDown(KeyCode.Return))//エンターキーの時
            {
                if (inputField.text == "")
                {
                    inputField.text = "1";
                }
                gameManager.GetComponent<GameManager>().PutNotesSpeedIn(float.Parse(inputField.text));
            }
        }
    }
    /// <summary>
    /// This is the reverse direction for the name fields, refilling them from the GameManager.
    /// </summary>
    public void Loaded()
    {
        if (pathNumber == 5)
        {
            inputField.text = gameManager.GetComponent<GameManager>().musicName;
        }
        if(pathNumber == 6)
        {
            inputField.text = gameManager.GetComponent<GameManager>().composerName;
        }
    }
    public void Change()
    {
        if(pathNumber == 1)
        {
            inputField.text = gameManager.GetComponent<GameManager>().saveDataPath;
        }
        if (pathNumber == 2)
        {
            inputField.text = gameManager.GetComponent<GameManager>().musicDataPath;
        }
    }
}
