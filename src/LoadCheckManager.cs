using UnityEngine;

public class LoadCheckManager : MonoBehaviour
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
    /// <summary>
    /// Has to be called before PushYes or PushNo, which both use gameManager.
    /// </summary>
    public void Create(GameManager tempGameManager)
    {
        gameManager = tempGameManager;
    }

    /// <summary>
    /// Does not set isAbleToOperate here. Only the No path does that.
    /// </summary>
    public void PushYes()
    {
        gameManager.LoadData();
        Destroy(this.gameObject);
    }
    public void PushNo()
    {
        gameManager.isAbleToOperate = true;
        Destroy(this.gameObject);
    }
}
