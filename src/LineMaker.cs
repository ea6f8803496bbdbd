using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one NotesSpeedIndicator per entry of the current difficulty's speed list, remade
/// whenever that list or the difficulty changes.
/// </summary>
public class LineMaker : MonoBehaviour
{
    public GameObject notesSpeedIndicator;

    GameManager gameManager;

    List<NotesSpeedIndicator> indicators = new List<NotesSpeedIndicator>();

    // The speed list the indicators were made from, as text, to see when it changes
    string writtenSpeed;

    // Start is called before the first frame update
    void Start()
    {
        gameManager = GetComponent<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
        List<List<float>> notesSpeed = new List<List<float>>();

        if (gameManager.currentDiffuculty == 1)
        {
            notesSpeed = gameManager.easyNotesSpeed;
        }
        if (gameManager.currentDiffuculty == 2)
        {
            notesSpeed = gameManager.normalNotesSpeed;
        }
        if (gameManager.currentDiffuculty == 3)
        {
            notesSpeed = gameManager.hardNotesSpeed;
        }
        if (gameManager.currentDiffuculty == 4)
        {
            notesSpeed = gameManager.masterNotesSpeed;
        }

        string speedString = "";

        for (int i = 0; i < notesSpeed.Count; i++)
        {
            speedString = speedString + string.Join(",", notesSpeed[i]) + "~";
        }

        if (speedString != writtenSpeed)
        {
            writtenSpeed = speedString;

            for (int i = 0; i < indicators.Count; i++)
            {
                indicators[i].Destroy();
            }
            indicators.Clear();

            for (int i = 0; i < notesSpeed.Count; i++)
            {
                NotesSpeedIndicator indicator = Instantiate(notesSpeedIndicator).GetComponent<NotesSpeedIndicator>();
                indicator.Create(notesSpeed[i][0], notesSpeed[i][1], notesSpeed[i][2], gameManager, notesSpeed[i][3]);
                indicators.Add(indicator);
            }
        }
    }
}
