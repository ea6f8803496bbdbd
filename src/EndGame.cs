using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Quit confirmation dialog; Create must pass in the GameManager before Destroy is used.
/// </summary>
public class EndGame : MonoBehaviour
{
    GameManager gameManager;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void End(){
        Application.Quit();
    }

    /// <summary>
    /// Operation is re-enabled before the dialog removes itself, so dismissing it unlocks the
    /// editor.
    /// </summary>
    public void Destroy(){
        gameManager.isAbleToOperate = true;
        Destroy(gameObject);
    }

    public void Create(GameManager tempGameManager){
        gameManager = tempGameManager;
    }

}
