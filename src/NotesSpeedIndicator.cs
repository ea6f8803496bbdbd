/*
 * A label that shows a speed value at a fixed beat and follows the chart as playback moves. Create
 * sets the beat and the GameManager, and it must run before the first Update, which reads both.
 */
using Unity.Collections;
using UnityEngine;
using TMPro;
using static UnityEngine.GraphicsBuffer;

public class NotesSpeedIndicator : MonoBehaviour
{
    public TextMeshProUGUI text;
    public GameObject canvas;
    GameManager gameManager;

    float position;
    float beat;
    float divide;
    float divideNumber;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The distance is in beats from the current playback point. For example, beat 4 with 1 of
        // 2 divisions is 4.5, and at currentBeat 3 with remainder 0.25 it is 1.25 beats ahead.
        position = beat + divideNumber / divide - gameManager.currentBeat - gameManager.beatRemainder;
        // The x position is fixed. The y position scales the beat distance by beatLinePosition and
        // shifts it down by 3.
        canvas.transform.position = new Vector3(-6.75f, position * gameManager.beatLinePosition - 3f, 0);
    }

    public void Create(float tempBeat, float tempDivide, float tempDivideNumber, GameManager tempGameManager, float speed)
    {
        beat = tempBeat;
        divide = tempDivide;
        divideNumber = tempDivideNumber;
        text.text = speed.ToString();
        gameManager = tempGameManager;
    }

    public void Destroy()
    {
        // The call with an argument goes to Unity's Object.Destroy, not to this method.
        Destroy(this.gameObject);
    }
}
