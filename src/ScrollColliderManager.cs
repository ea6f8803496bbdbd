using UnityEngine;

public class ScrollColliderManager : MonoBehaviour
{
    public GameObject gameManager;

    GameManager gameManagerScript;

    // Start is called before the first frame update
    void Start()
    {
        gameManagerScript = gameManager.GetComponent<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Both trigger handlers test for the "Mouse" tag and take no action when it matches.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other) {
        if(other.gameObject.tag == "Mouse"){
        }
    }

    void OnTriggerExit2D(Collider2D other) {
        if(other.gameObject.tag == "Mouse"){
        }
    }
}
