using UnityEngine;
using UnityEngine.Splines;

public class splinePosDetermine : MonoBehaviour
{
    public GameObject spline;
    private SplineContainer splineContainer;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Fetched every frame, so a reassigned spline applies on the next frame.
        splineContainer = spline.GetComponent<SplineContainer>();
    }
}
