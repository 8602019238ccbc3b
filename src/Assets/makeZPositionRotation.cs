using UnityEngine;

public class makeZPositionRotation : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        var rot = gameObject.transform.rotation;
        // Position z goes into the raw quaternion z component, not an angle.
        rot.z = gameObject.transform.position.z;
        gameObject.transform.rotation = rot;
    }
}
