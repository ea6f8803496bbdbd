using UnityEngine;
using UnityEngine.SceneManagement;

public class GoToMaking : MonoBehaviour
{

    public SceneObject makingScene;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void PushButton()
    {
        // Switches to the scene stored in makingScene, relying on the cast of SceneObject to
        // string.
        SceneManager.LoadScene((string)makingScene);
    }
}
