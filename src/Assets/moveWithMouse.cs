/*
 * Lets the user drag the object with the left mouse button and turn it with the right, so its up
 * axis points at the cursor. onHover returns the object under the mouse from a 2D raycast, and the
 * CircleCollider2D radius is changed to steer what that raycast hits.
 */
using UnityEngine;

public class moveWithMouse : MonoBehaviour
{
    public GameObject onHover(){
        RaycastHit2D hit;
        hit = Physics2D.GetRayIntersection(Camera.main.ScreenPointToRay(Input.mousePosition));
        if(hit.collider)
            return hit.collider.gameObject;
        return null;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The radius grows to 70 while dragging and 100 while turning, so the cursor stays over
        // the object when it moves quickly. It drops to 0 whenever something is hovered with no
        // button held, and is 1 when nothing is.
        if(onHover() !=null && onHover().Equals(gameObject) && Input.GetMouseButton(0)){
            gameObject.GetComponent<CircleCollider2D>().radius = 70;
            Vector2 mousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            Vector3 worldPos = Camera.main.ScreenToWorldPoint(mousePos);
            worldPos.z= 0;
            gameObject.transform.position = worldPos;

        } else if(onHover() !=null && onHover().Equals(gameObject) && Input.GetMouseButton(1)){
            gameObject.GetComponent<CircleCollider2D>().radius = 100;
            Vector2 mousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            Vector3 worldPos = Camera.main.ScreenToWorldPoint(mousePos);
            Vector2 lookDir = new Vector2(worldPos.x - transform.position.x, worldPos.y - transform.position.y);
            transform.up = lookDir;
        }else if(onHover() != null) {
            gameObject.GetComponent<CircleCollider2D>().radius = 0;
        } else{
            gameObject.GetComponent<CircleCollider2D>().radius = 1;
        }
    }
}
