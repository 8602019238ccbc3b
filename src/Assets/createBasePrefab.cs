/*
 * Spawns a copy of the spline prefab when S is pressed and names it "spline" plus a counter.
 * Return closes the open spline, so the next S press makes a new one with the next number. The
 * flags keep one spline open at a time.
 */
using UnityEngine;
using UnityEngine.Splines;
using UnityEngine.UI;

public class createBasePrefab : MonoBehaviour
{
    public GameObject splinePrefab;
    
    private bool keyDownEnter = false;
    private bool splineUp = false;
    private bool keyDownS = false;
    private int splineIndex = 0;
    public void StartSpline(){
        MeshFilter sharedMesh = splinePrefab.GetComponent<MeshFilter>();
        sharedMesh.mesh = Instantiate(sharedMesh).mesh;
        // The clone is renamed at once, so only one "(Clone)" is ever found here, and
        // followerController can look the splines up as spline0, spline1 and so on.
        if(GameObject.Find("splinePrefab(Clone)") != null)
            GameObject.Find("splinePrefab(Clone)").name = "spline"+splineIndex;
        
    }
    // Update is called once per frame
    void Update()
    {
        if(Input.GetKey(KeyCode.Return) && keyDownEnter == false){
            keyDownEnter = true;
            if(splineUp)
                splineIndex ++;
            splineUp = false;
        } else if(!Input.GetKey(KeyCode.Return))
            keyDownEnter = false;

        if(Input.GetKey(KeyCode.S) && keyDownS == false){
            if(!splineUp){
                StartSpline();
                splineUp = true;
            }
            keyDownS = true;    
        } else{
            keyDownS = false;
        }
    }
}
