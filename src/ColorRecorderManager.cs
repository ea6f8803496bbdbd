/*
 * A clickable swatch for one entry of NotesSettingManager.colors. Create must be called first: it
 * binds the manager and the index, copies that color and tints the sprite. Each frame the swatch
 * places itself in a column at x 8.5. A left click inside its collider makes its color the current
 * one and sets the manager's three sliders from ColorToHSV.
 */
using UnityEngine;

public class ColorRecorderManager : MonoBehaviour
{
    public SpriteRenderer myRenderer;

    NotesSettingManager notesSettingManager;

    int listNumber = 0;
    /// <summary>
    /// colorsの何番目の色を保存蔵か
    /// </summary>

    Color color;

    public Collider2D myCollider;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The last entry sits highest, and each earlier one is 0.5 lower. Example: with up 0 and 3
        // colors, index 2 is at y 2.5 and index 0 at 1.5.
        transform.position = new Vector3(8.5f, notesSettingManager.up+2.5f - 0.5f * (notesSettingManager.colors.Count - listNumber - 1), 0);

        if(Input.GetMouseButtonDown(0) && myCollider.OverlapPoint(notesSettingManager.mousePosition)){
            notesSettingManager.currentColor = color;
            notesSettingManager.ColorToHSV(color, out float tempColorSliderValue, out float tempWhiteSliderValue, out float tempBlackSliderValue);
            notesSettingManager.colorSlider.value = tempColorSliderValue;
            notesSettingManager.whiteSlider.value = tempWhiteSliderValue;
            notesSettingManager.blackSlider.value = tempBlackSliderValue;
        }
    }

    public void Create(NotesSettingManager manager, int number){
        notesSettingManager = manager;
        listNumber = number;

        // Color is a struct, so later changes to the list entry do not reach this swatch.
        color = notesSettingManager.colors[listNumber];

        myRenderer.color = color;
    }
}
