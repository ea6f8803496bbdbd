using UnityEngine;

public class MouseChaserManager : MonoBehaviour
{
    private Vector3 mousePosition, worldPosition;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        mousePosition = Input.mousePosition;
        // The z value of 10 sets how far from the camera the screen point is projected, so the
        // object follows the cursor on that plane.
        worldPosition = Camera.main.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, 10));
        this.transform.position = worldPosition;
    }
}
