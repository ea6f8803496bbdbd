/*
 * A dialog for the window's size and mode. Create copies the GameManager's full-screen flag and
 * size percentage into local fields and shows them on the slider and label. The slider and button
 * change only these copies. OK writes them back and applies the resolution, and Cancel discards
 * them. Each frame the button is tinted white when full screen is on and dark grey when it is off.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class DisplaySizeEditManager : MonoBehaviour
{
    GameManager gameManager;

    bool isFullScreen;
    int displaySize;
    public Slider slider;
    public TextMeshProUGUI text;
    public Button button;
    // Update is called once per frame
    void Update()
    {
        if (isFullScreen)
        {
            button.image.color = new Color(1, 1, 1);
        } else
        {
            button.image.color = new Color(0.3f, 0.3f, 0.3f);
        }
    }
    public void Create(GameManager tempGameManager)
    {
        gameManager = tempGameManager;
        isFullScreen = gameManager.isFullScreen;
        displaySize = gameManager.displaySize;
        slider.value = displaySize;
        text.text = displaySize + "%";
    }
    public void Cancel()
    {

        gameManager.isAbleToOperate = true;
        Destroy(this.gameObject);
    }
    public void OK()
    {
        gameManager.isFullScreen = isFullScreen;
        gameManager.displaySize = displaySize;
        if (isFullScreen)
        {
            // Full screen always uses 1920x1080 and ignores the percentage.
            Screen.SetResolution(1920, 1080, FullScreenMode.FullScreenWindow);
        } else
        {
            // Integer math multiplies before dividing: 75% gives 1440x810, and 33% gives 633x356
            // after truncation.
            Screen.SetResolution(1920 * displaySize / 100, 1080 * displaySize / 100, FullScreenMode.Windowed);
        }
        gameManager.isAbleToOperate = true;
        Destroy(this.gameObject);

    }
    public void PushFullScreen()
    {
        if (isFullScreen)
        {
            isFullScreen = false;
        } else
        {
            isFullScreen = true;
        }
    }

    public void SliderChanged()
    {
        // The cast drops any fraction of the slider value.
        displaySize = (int)slider.value;
        text.text = displaySize + "%";
    }
}
