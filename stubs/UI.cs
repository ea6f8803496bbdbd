// A plain stand-in for the engine's UI and TextMeshPro components, so that the scripts run here:
// each holds the value the scripts read and write, and the host shows it.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = new Color(1, 1, 1);
    }

    /// <summary>Its image is the Image on the same object.</summary>
    public class Button : Component
    {
        public Image image => GetComponent<Image>();
    }

    public class Slider : Component
    {
        public float value;
    }
}

namespace TMPro
{
    public class TMP_InputField : Component
    {
        public string text = "";
    }

    public class TextMeshProUGUI : Component
    {
        public string text = "";
    }
}
