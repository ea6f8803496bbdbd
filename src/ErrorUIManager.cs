using UnityEngine;

/// <summary>
/// Error dialog. Closing it hands input back to the editor.
/// </summary>
public class ErrorUIManager : MonoBehaviour
{
    public GameObject text;
    GameManager gameManager;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    public void DestroyThis()
    {
        gameManager.isAbleToOperate = true;
        Destroy(this.gameObject);
    }
    public void Create(string message, GameManager tempGameManager)
    {
        text.GetComponent<TMPro.TextMeshProUGUI>().text = message;
        gameManager = tempGameManager;
    }
}
