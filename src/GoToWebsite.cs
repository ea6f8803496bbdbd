using UnityEngine;

public class GoToWebsite : MonoBehaviour
{

  // Start is called before the first frame update
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {

  }

  /// <summary>
  /// Opens the project page in the system browser.
  /// </summary>
  public void GoToPrideto()
  {
    Application.OpenURL("https://prideto.jp/games/notesMaker/");
  }
}
