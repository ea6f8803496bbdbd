using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The note colour palette: one ColorRecorderManager swatch per colour, the current colour and
/// its three sliders.
/// </summary>
public class NotesSettingManager : MonoBehaviour
{
    public float up;

    public List<Color> colors = new List<Color>();
    public Color currentColor;

    public Vector3 mousePosition;

    public Slider colorSlider;
    public Slider whiteSlider;
    public Slider blackSlider;

    public GameObject colorRecorder;

    // Start is called before the first frame update
    void Start()
    {
        Loaded();
    }

    // Update is called once per frame
    void Update()
    {
        // The mouse in world units, as MouseChaserManager finds it
        mousePosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
    }

    /// <summary>
    /// Slider values for a colour: its hue, its whiteness (1 - s) * v and its blackness 1 - v.
    /// </summary>
    public void ColorToHSV(Color color, out float colorValue, out float whiteValue, out float blackValue)
    {
        Color.RGBToHSV(color, out float hue, out float saturation, out float value);

        colorValue = hue;
        whiteValue = (1 - saturation) * value;
        blackValue = 1 - value;
    }

    /// <summary>
    /// Remakes the palette's swatches as children and sets the sliders from currentColor.
    /// </summary>
    public void Loaded()
    {
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }

        for (int i = 0; i < colors.Count; i++)
        {
            Instantiate(colorRecorder, transform).GetComponent<ColorRecorderManager>().Create(this, i);
        }

        ColorToHSV(currentColor, out float tempColorSliderValue, out float tempWhiteSliderValue, out float tempBlackSliderValue);
        colorSlider.value = tempColorSliderValue;
        whiteSlider.value = tempWhiteSliderValue;
        blackSlider.value = tempBlackSliderValue;
    }
}
