/*
 * Replays the drawn splines in order with one animated follower and can record the run as a Java
 * trajectory program. Update computes the follower's heading from its movement and starts
 * "spline0", "spline1" and so on whenever playback stops, going back to 0 when the next name is
 * missing. Ctrl+W restarts from the first spline in recording mode: samples go into dataString,
 * with an ACTION line before each spline. When playback goes back to 0, buildFile turns the
 * samples into code inside the text asset, and the result is written to the desktop.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Globalization;
using UnityEngine;
using UnityEngine.Splines;
using UnityEngine.UI;
public class followerController : MonoBehaviour
{
    private List<GameObject> followerList = new List<GameObject>();
    private int index = 0;
    public GameObject followerPrefab;
    private SplineAnimate animator;
    private GameObject follower;
    private bool saveData = true;
    private bool beginSave = false;
    private string dataString = string.Empty;
    private float timeCounter = 0;
    private string outputFolder = "unityOutput";
    private float firstx;
    private float firsty;
    private bool getFirstPos = true;
    private bool oneRestart = false;
    public TextAsset textFile;
    private string text;
    public float speedUpForSave = 3;
    /// <summary>
    /// Both start at 0.01, so Update skips the heading on the first frame, before a real previous
    /// position exists.
    /// </summary>
    public float lastX = 0.01f;
    public float lastY = 0.01f;
    public double tangent = 0;
    // Start is called before the first frame update
    void Start()
    {
        follower = Instantiate(followerPrefab);
        animator = follower.GetComponent<SplineAnimate>();
        animator.Pause();
        text = textFile.text;
    }

    // Update is called once per frame
    void Update()
    {
        if(lastX != 0.01f && lastY != 0.01f){
            // Heading of the last frame's movement as a full-circle angle measured from +y.
            // Example: dx = -1 and dy = 1 give atan(-1) = -π/4, plus π is 3π/4, minus π/2 is π/4;
            // dx = -1 and dy = -1 give π/4 - π - π/2 = -5π/4, which wraps to 3π/4.
            tangent = Math.Atan((follower.transform.position.y - lastY)/(follower.transform.position.x - lastX));
            if(follower.transform.position.y - lastY > 0 && follower.transform.position.x - lastX < 0){
                tangent += Math.PI;
            }
            if(follower.transform.position.y - lastY < 0 && follower.transform.position.x - lastX < 0){
                tangent -= Math.PI;
            }
            tangent -= Math.PI/2;
            if(tangent < -Math.PI){
                tangent += 2*Math.PI;
            }
        }
        // Set by Ctrl+W; resets the animation without playing it, so the lookup below starts again
        // at spline0.
        if(oneRestart){
            animator.Restart(false);
            oneRestart= false;
        }
        var objName = "spline" + index;
        if(!animator.IsPlaying){
            
            if(GameObject.Find(objName) == null){
                index = 0;
                
                if(beginSave){
                    beginSave = false;
                    saveData = true;
                    getFirstPos = true;
                    var buildData = buildFile(dataString, text);
                    Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) +"/"+ outputFolder);
                    File.WriteAllText(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) +"/"+ outputFolder +"/UploadAutoData.java", buildData);
                }
            }else if(GameObject.Find(objName) != null){
                animator.Container = GameObject.Find(objName).GetComponent<SplineContainer>();
                animator.Restart(true);
                // The duration is the number after the first colon in the spline object's Text;
                // with a text ending in ":6" and speedUpForSave 3, recording plays that spline in
                // 2 seconds.
                animator.Duration = float.Parse(GameObject.Find(objName).GetComponent<UnityEngine.UI.Text>().text.Split(":")[1]);
                if(beginSave){
                    animator.Duration = animator.Duration/speedUpForSave;
                }
                index ++;
                if(beginSave){
                    dataString += "ACTION\n";
                }
            }
        }
        if(beginSave){
            timeCounter += Time.deltaTime;
            // Takes at most one sample per frame, at least 0.05 s apart, with positions relative
            // to the first sample. For a pure z rotation the quaternion's z is sin(θ/2), so
            // 2·asin(z) gives θ in radians.
            if(timeCounter >= 0.05){
                if(getFirstPos){
                    getFirstPos = false;
                    firstx = follower.transform.position.x;
                    firsty = follower.transform.position.y;
                }
                timeCounter = 0;
                dataString += (follower.transform.position.x - firstx).ToString(CultureInfo.InvariantCulture) + "," + (follower.transform.position.y - firsty).ToString(CultureInfo.InvariantCulture) + "," + (Math.Asin(follower.transform.rotation.z)*2).ToString(CultureInfo.InvariantCulture) + ","+tangent.ToString(CultureInfo.InvariantCulture)+"\n";
            }
        }
        if(Input.GetKey(KeyCode.W) && Input.GetKey(KeyCode.LeftControl) && saveData == true){
            index = 0;
            beginSave = true;
            timeCounter = 0;
            oneRestart = true;
            dataString = "";
        }
        lastX = follower.transform.position.x;
        lastY = follower.transform.position.y;
        Debug.Log(tangent/Math.PI*180);
    }
    /// <summary>
    /// Builds the Java body: a drive setup header, one trajectory per ACTION line chained from the
    /// previous trajectory's end, and one splineToSplineHeading per sample. Each empty actionN() is
    /// called before its trajectory is followed, and the result replaces REPLACESTRING in
    /// replaceData.
    /// </summary>
    public String buildFile(String inputData, String replaceData){
        string funcData = "";
        int actionIndex = 0;
        String prevTrajEnd = "startPose";

        funcData += "\r\t\tSampleMecanumDrive drive = new SampleMecanumDrive(hardwareMap);\r\n" +"\r\r\n"+
        "   // We want to start the bot at x: 10, y: -8, heading: 90 degrees\r" +"\r\n"+
        "\t\tPose2d startPose = new Pose2d(0, 0, Math.toRadians(0));\r\n"+"\n"+"\r"+
        "\t\tdrive.setPoseEstimate(startPose);\n"+
        "\t\twaitForStart();\n"+
        "\t\tif (isStopRequested()) return;";
        // Length-1 drops the empty piece after the final newline, and the entry at index 1, the
        // first sample after the opening ACTION, is skipped.
        for(int i =0; i < inputData.Split("\n").Length-1; i ++){
            var TimeData = inputData.Split("\n")[i];
            if(TimeData.Contains("ACTION")){
                if(actionIndex != 0)
                    funcData += "\n\t\t\t.build();";
                actionIndex += 1;
                funcData += "\t\n\t\tTrajectory traj" + actionIndex + " = drive.trajectoryBuilder(" + prevTrajEnd + ")";
                prevTrajEnd = "traj" + actionIndex + ".end()";
                continue; 
            } else if(i == 1)
                continue;
            var timeStampData = TimeData.Split(",");
            Debug.Log(timeStampData[1]);
            // Axes are swapped and 5 units scale to 72: the sample "1,2.5,0.3,0.1" becomes
            // Pose2d(36, -14.4,0.3), 0.1.
            funcData += "\n\t\t\t.splineToSplineHeading(new Pose2d(" + ((float.Parse(timeStampData[1], CultureInfo.InvariantCulture)/5)*72).ToString(CultureInfo.InvariantCulture) + ", " + ((float.Parse(timeStampData[0], CultureInfo.InvariantCulture)/5)*-72).ToString(CultureInfo.InvariantCulture) + "," + timeStampData[2] + ")," + timeStampData[3] + ")";
        }
        funcData += "\n\t\t\t.build();";
        for(int i = 0; i <  actionIndex; i ++){
            funcData += "\n\t\taction" + i + "();";
            funcData += "\n\t\tdrive.followTrajectory(traj" + (i + 1) + ");";
        }
        funcData += "\n\t}";
        for(int i = 0; i <  actionIndex; i ++){ 
            funcData += "\n\n\tpublic void action" + i + "(){\n\t\r\n\t}";
        }
        return replaceData.Replace("REPLACESTRING",funcData);
    }

}
