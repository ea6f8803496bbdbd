/*
 * Highlights and handles a note-type button. Types 3, 4 and 5 toggle GameManager flags:
 * isPushNotingOn, isEndWithUnpress and isStartWithUnpress. Any other value selects
 * currentNotesType. Each frame Update tints the button white when its flag is on or its type is
 * selected, and grey otherwise. Clicks take effect only while GameManager.isAbleToOperate is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotesTypeButtonManager : MonoBehaviour
{
    public int notesType = 0;
    /// <summary>
    /// ノーツ速度
    /// 1: 全体速度変化
    /// 2: 今後のノーツ速度変化
    /// 3: ノーツの長さ
    /// 4: 終点で離さないと終わらないフラグ
    /// 5: 始点から離さにゃならん
    /// </summary>

    public GameObject gameManager;

    /// <summary>
    /// The button whose image colour shows this state.
    /// </summary>
    public Button thisButton;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // For types 3 to 5 the highlight follows a flag, not currentNotesType.
        if(notesType == 3){
            if(gameManager.GetComponent<GameManager>().isPushNotingOn){
                thisButton.image.color = new Color(1, 1, 1, 1);
            }else{
                thisButton.image.color = new Color(0.5f, 0.5f, 0.5f, 1);
            }
        }else if(notesType == 4){
            if(gameManager.GetComponent<GameManager>().isEndWithUnpress){
                thisButton.image.color = new Color(1, 1, 1, 1);
            }else{
                thisButton.image.color = new Color(0.5f, 0.5f, 0.5f, 1);
            }
        }else if(notesType == 5){
            if(gameManager.GetComponent<GameManager>().isStartWithUnpress){
                thisButton.image.color = new Color(1, 1, 1, 1);
            }else{
                thisButton.image.color = new Color(0.5f, 0.5f, 0.5f, 1);
            }
        }else{
            if(notesType == gameManager.GetComponent<GameManager>().currentNotesType){
                thisButton.image.color = new Color(1, 1, 1, 1);
            }else{
                thisButton.image.color = new Color(0.5f, 0.5f, 0.5f, 1);
            }
        }
    }

    public void OnClick()
    {
        if(gameManager.GetComponent<GameManager>().isAbleToOperate){
            if(notesType == 3){
                if(gameManager.GetComponent<GameManager>().isPushNotingOn){
                    gameManager.GetComponent<GameManager>().isPushNotingOn = false;
                }else{
                    gameManager.GetComponent<GameManager>().isPushNotingOn = true;
                }

                // Whichever way type 3 was toggled, currentNotesType becomes 4 when
                // isEndWithUnpress is on and 3 when it is off. Example: turning isPushNotingOn off
                // while isEndWithUnpress is true still selects type 4.
                if(gameManager.GetComponent<GameManager>().isEndWithUnpress){
                    gameManager.GetComponent<GameManager>().currentNotesType = 4;
                }else{
                    gameManager.GetComponent<GameManager>().currentNotesType = 3;
                }
            }else if(notesType == 4){
                // Toggling type 4 or 5 only flips its flag; currentNotesType keeps its value.
                if(gameManager.GetComponent<GameManager>().isEndWithUnpress){
                    gameManager.GetComponent<GameManager>().isEndWithUnpress = false;
                }else{
                    gameManager.GetComponent<GameManager>().isEndWithUnpress = true;
                }
            }else if(notesType == 5){
                if(gameManager.GetComponent<GameManager>().isStartWithUnpress){
                    gameManager.GetComponent<GameManager>().isStartWithUnpress = false;
                }else{
                    gameManager.GetComponent<GameManager>().isStartWithUnpress = true;
                }
            }else{
                // Values 1 and 2, and any value outside 3 to 5, become currentNotesType directly.
                gameManager.GetComponent<GameManager>().currentNotesType = notesType;
            }
        }
    }
}
