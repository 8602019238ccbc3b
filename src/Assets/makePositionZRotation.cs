using UnityEngine;

public class makePositionZRotation : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        var pos = gameObject.transform.position;
        // Stores the quaternion's z component, not an angle, in position z.
        pos.z = gameObject.transform.rotation.z;
        gameObject.transform.position = pos;
    }
}
