/*
 * Opens a single-file dialog and stores the chosen path on the GameManager: the save-data path
 * (.dat filter) when isSaveData is set, otherwise the music path with no filter. It then calls
 * Change on the ReplacePath component of the matching input object.
 */
using System.IO;
using UnityEngine;
using SFB;

public class PathGetter : MonoBehaviour
{
  public GameManager gameManager;
  public bool isSaveData;
  public GameObject musicPathInput;

  // Start is called before the first frame update
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {

  }

  public void Get()
  {
    if (isSaveData)
    {
      string[] paths = StandaloneFileBrowser.OpenFilePanel("Open File", "", "dat", false);

      // An empty result means no file was picked, and the stored path is left unchanged.
      if (paths.Length > 0)
      {
        gameManager.saveDataPath = paths[0];
        gameManager.saveDataPathInput.GetComponent<ReplacePath>().Change();
      }
    }
    else
    {
      string[] paths = StandaloneFileBrowser.OpenFilePanel("Open File", "", "", false);

      if (paths.Length > 0)
      {
        gameManager.musicDataPath = paths[0];
        musicPathInput.GetComponent<ReplacePath>().Change();
      }
    }
  }
}
