/*
 * Lets the user draw a spline knot by knot with the mouse. Awake anchors knot 0 either at the
 * mouse or at the end marker left by the previous spline, and adds a live knot that follows
 * KnotTarget each frame. Left click fixes a point, right click switches between smooth and
 * straight tangents, and Return ends editing with a new "endpoint" marker. After that, every frame
 * moves the knots to their edge objects, so dragging those objects reshapes the curve.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Splines;
using UnityEngine.UI;

public class editSpline : MonoBehaviour
{
    private bool switchMode = true;
    private bool update = true;
    public SplineContainer MySpline;

    public GameObject KnotTarget;
    public GameObject edgePrefab;
    private Vector3 worldpos;
    private GameObject prevKnot;
    public GameObject followerPrefab;
    private int index = 0;
    private int arrIndex = 1;
    private List<GameObject> edgePointArr = new List<GameObject>();

    private void Awake(){
        
        BezierKnot newFirstKnot = MySpline.Spline.ToArray()[0];
        GameObject prevObject;
        // Counts the endpoint markers already in the scene; the count names this spline's own
        // marker and, when it is not zero, picks the previous marker to chain onto.
        while(GameObject.Find("endpoint"+index) != null){
            index ++;
        }
        switchMode = true;
        update = true;
        MySpline.Spline.Add(new BezierKnot());
        // KnotTarget is replaced by its clone, so from here on the field refers to the live object
        // and not the prefab.
        KnotTarget = Instantiate(KnotTarget);
        if(index == 0){
            prevObject = Instantiate(edgePrefab);
            worldpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            worldpos.z = 0;
            prevObject.transform.position = worldpos;
            newFirstKnot.Position = MySpline.transform.InverseTransformPoint(prevObject.transform.position);
            newFirstKnot.Rotation = (Quaternion.Inverse(MySpline.transform.rotation)) * prevObject.transform.rotation;
        }else
            prevObject = GameObject.Find("endpoint"+(index -1));
        edgePointArr.Add(prevObject);
        MySpline.Spline.SetKnot(0, newFirstKnot, BezierTangent.Out);
    }
    void Update()
    {
        if(update){
            // While editing, arrIndex is always the last knot, the one that tracks KnotTarget.
            var currKnot = MySpline.Spline.ToArray()[arrIndex];
            currKnot.Position = MySpline.transform.InverseTransformPoint(KnotTarget.transform.position);
            currKnot.Rotation = (Quaternion.Inverse(MySpline.transform.rotation)) * KnotTarget.transform.rotation;
            MySpline.Spline.SetKnot(arrIndex, currKnot, BezierTangent.Out);
            if (switchMode){
                MySpline.Spline.SetTangentMode(TangentMode.AutoSmooth);
            } else{
                MySpline.Spline.SetTangentMode(TangentMode.Linear);
            }
            if(Input.GetMouseButtonDown(0)){
                arrIndex ++;
                MySpline.Spline.Add(new BezierKnot());
                GameObject currObject = Instantiate(edgePrefab);
                Vector3 currPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                currPoint.z = 0;
                currObject.transform.position = currPoint; 
                edgePointArr.Add(currObject);
            }

            if(Input.GetMouseButtonDown(1)){
                switchMode = !switchMode;
            }
            if(Input.GetKeyDown(KeyCode.Return)){
                update = false;
                GameObject prevObject =Instantiate(edgePrefab);
                prevObject.name = "endpoint" + index;
                Vector3 currPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                currPoint.z = 0;
                prevObject.transform.position = currPoint;
                edgePointArr.Add(prevObject);
            }
        }
        // While editing, edgePointArr has arrIndex entries, so this loop pins every knot except
        // the live one; after Return it has one more entry, and the last knot is pinned to the
        // endpoint marker.
        for(int i = 0; i < edgePointArr.ToArray().Length; i ++){
            var currKnot = MySpline.Spline.ToArray()[i];
            currKnot.Position = MySpline.transform.InverseTransformPoint(edgePointArr[i].transform.position);
            MySpline.Spline.SetKnot(i, currKnot, BezierTangent.Out);
        }
    }
}
