/*
 * Play/stop toggle: the button shows green while GameManager.isPlaying is true and white
 * otherwise. A click calls GameManager.StopMusic or PlayMusic, depending on that flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayButtonManager : MonoBehaviour
{
    Button button;

    public GameObject gameManager;
    
    GameManager gameManagerScript;

    // Start is called before the first frame update
    void Start()
    {
        // The Button and GameManager are cached here, so Update and OnClick depend on Start having
        // run.
        button = GetComponent<Button>();
        gameManagerScript = gameManager.GetComponent<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if(gameManagerScript.isPlaying){
            button.image.color = new Color(0f, 1f, 0.3f, 1);
        }else{
            button.image.color = new Color(1, 1, 1, 1);
        }
    }

    public void OnClick(){
        if(gameManagerScript.isPlaying){
            gameManagerScript.StopMusic();
        }else{
            gameManagerScript.PlayMusic();
        }
    }
}
