using UnityEngine;

public class SaveLoadButtonManager : MonoBehaviour
{
    public int number;

    public GameObject GameManager;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// number selects the action: 1 loads, 0 saves and any other value creates a new chart; nothing
    /// happens while operation is disabled.
    /// </summary>
    public void SaveLoad(){
        if(GameManager.GetComponent<GameManager>().isAbleToOperate){
            if(number == 1){
                GameManager.GetComponent<GameManager>().LoadDataCheck();
            }else if(number == 0){
                GameManager.GetComponent<GameManager>().SaveDataCheck();
            }else{
                GameManager.GetComponent<GameManager>().CreateDataCheck();
            }
        }
    }
}
