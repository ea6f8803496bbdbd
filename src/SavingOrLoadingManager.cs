using UnityEngine;

/// <summary>
/// Progress message. It does not touch isAbleToOperate, so whoever creates it also destroys it.
/// </summary>
public class SavingOrLoadingManager : MonoBehaviour
{
    public GameObject text;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    public void Create(string message)
    {
        text.GetComponent<TMPro.TextMeshProUGUI>().text = message;
    }
    public void Destroy()
    {
        Destroy(this.gameObject);
    }
}
