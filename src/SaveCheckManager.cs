using UnityEngine;

public class SaveCheckManager : MonoBehaviour
{
    GameManager gameManager;
    public GameObject text;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Create(GameManager tempGameManager, string message)
    {
        gameManager = tempGameManager;
        text.GetComponent<TMPro.TextMeshProUGUI>().text = message;
    }
    /// <summary>
    /// Does not set isAbleToOperate here. Only the No path does that.
    /// </summary>
    public void PushYes()
    {
        gameManager.SaveData();
        Destroy(this.gameObject);
    }
    public void PushNo()
    {
        gameManager.isAbleToOperate = true;
        Destroy(this.gameObject);
    }
}
