/*
 * Keeps objTransform under the mouse on the z = 0 plane each frame until Return is pressed; after
 * that it stays where it was left.
 */
using UnityEngine;

public class moveToMouse : MonoBehaviour
{
    public Transform objTransform;
    Vector3 worldPos;
    private bool moveTrue = true;

    void Start()
    {
        Vector2 mousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        worldPos = Camera.main.ScreenToWorldPoint(mousePos);
        objTransform.SetPositionAndRotation(worldPos, objTransform.rotation);
    }

    // Update is called once per frame
    void Update()
    {
        if(moveTrue){
            Vector2 mousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            // The point is flattened to z = 0; Start sets no such depth, but the first Update
            // overrides the position it set.
            worldPos = Camera.main.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, Camera.main.nearClipPlane));
            worldPos.z = 0;
            objTransform.position = worldPos;
            
            if(Input.GetKeyDown(KeyCode.Return)){
                moveTrue = false;
            }
        }
    }
}
