using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws the current difficulty's chart: one object per note, as a child of this object.
/// </summary>
public class NotesMaker : MonoBehaviour
{
    public GameManager gameManager;
    public GameObject notesObject;

    public List<GameObject> notes = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // DeleteNotes asks for a redraw by setting reloadNotes, which GameManager counts down
        if (gameManager.reloadNotes == 1)
        {
            Write();
        }
    }

    /// <summary>
    /// The old objects are found as children, since GameManager may clear notes before calling
    /// this; a note {beat, beatDivide, divide, ...} sits at the height NotesSpeedIndicator uses.
    /// The beat is worked out from playingTime first, so a scroll in this frame is included.
    /// </summary>
    public void Write()
    {
        gameManager.currentBeat = gameManager.CalculateCurrntBeat(gameManager.playingTime);

        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
        notes.Clear();

        List<List<List<float>>> notesList = new List<List<List<float>>>();

        if (gameManager.currentDiffuculty == 1)
        {
            notesList = gameManager.easyNotes;
        }
        if (gameManager.currentDiffuculty == 2)
        {
            notesList = gameManager.normalNotes;
        }
        if (gameManager.currentDiffuculty == 3)
        {
            notesList = gameManager.hardNotes;
        }
        if (gameManager.currentDiffuculty == 4)
        {
            notesList = gameManager.masterNotes;
        }

        for (int i = 0; i < notesList.Count; i++)
        {
            for (int j = 0; j < notesList[i].Count; j++)
            {
                float position = notesList[i][j][0] + notesList[i][j][2] / notesList[i][j][1] - gameManager.currentBeat - gameManager.beatRemainder;

                GameObject note = Instantiate(notesObject, transform);
                note.transform.position = new Vector3(transform.position.x, position * gameManager.beatLinePosition - 3f, 0);
                notes.Add(note);
            }
        }
    }
}
