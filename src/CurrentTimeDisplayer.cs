using UnityEngine;
using TMPro;

/// <summary>
/// Shows the GameManager playing time as mm:ss:cc.
/// </summary>
public class CurrentTimeDisplayer : MonoBehaviour
{
  public GameObject gameManager;
  private TextMeshProUGUI textMeshProUGUI;
  private int second;
  private int minute;
  private string secondString;
  private string minuteString;

  // Start is called before the first frame update
  void Start()
  {
    textMeshProUGUI = GetComponent<TextMeshProUGUI>();
  }

  // Update is called once per frame
  void Update()
  {
    float currentTime = gameManager.GetComponent<GameManager>().playingTime;
    second = (int)(System.Math.Floor(currentTime));
    // Whole minutes, e.g. 125 seconds gives 2 minutes and 5 seconds.
    minute = (second - second % 60) / 60;
    second = second % 60;
    // Hundredths of a second, e.g. 3.47 gives 47.
    float centiSecond = (float)(System.Math.Floor((currentTime - (float)System.Math.Floor(currentTime)) * 100));

    if (second < 10)
    {
      secondString = "0" + second;
    }
    else
    {
      secondString = second.ToString();
    }

    if (minute < 10)
    {
      minuteString = "0" + minute;
    }
    else
    {
      minuteString = minute.ToString();
    }

    textMeshProUGUI.text = minuteString + ":" + secondString + ":" + centiSecond.ToString();
    // A single digit gets a leading "0", e.g. "05", so the field keeps two digits.
    if (centiSecond < 10.0f)
    {
      textMeshProUGUI.text = textMeshProUGUI.text.Insert(textMeshProUGUI.text.Length - 1, "0");
    }
  }
}
