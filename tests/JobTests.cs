/*
 * Tests the scene that Program builds by feeding input lines through Program.Step, then reading
 * back spline knots, object positions and written text. The constructor wipes the static scene,
 * behaviour list and input, then rebuilds, so each test starts fresh. With the camera at x=y=0,
 * screen (500, 500) is world (0, 0) and every 100 pixels is one unit. The expected coordinates
 * below follow from that mapping.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Splines;
using Xunit;

public class JobTests
{
    public JobTests()
    {
        // Without this, objects from an earlier test stay in the static scene, and Find could
        // return them.
        Host.Clear();
        Program.BuildScene();
    }

    static void Play(params string[] lines)
    {
        foreach(string line in lines)
            Program.Step(line);
    }

    static BezierKnot[] Knots(string name)
    {
        return GameObject.Find(name).GetComponent<SplineContainer>().Spline.ToArray();
    }

    static void Near(float x, float y, Vector3 point, float tolerance = 0.001f)
    {
        Assert.Equal(x, point.x, tolerance);
        Assert.Equal(y, point.y, tolerance);
    }

    [Fact]
    public void BuildFileWritesOneTrajectoryPerAction()
    {
        followerController controller = GameObject.Find("planner").GetComponent<followerController>();
        // Each ACTION block becomes one trajectory and one action method, and the 0,0,0,0 row adds
        // no pose. Per the expected text, row 5,10,0.5,0.1 gives Pose2d(144, -72, 0.5) with 0.1,
        // and -5,2.5 gives (36, 72). So x is 14.4 times the row's second value and y is -14.4
        // times its first.
        string built = controller.buildFile("ACTION\n0,0,0,0\n5,10,0.5,0.1\nACTION\n-5,2.5,0,0\n", "class A {\nREPLACESTRING\n}");
        Assert.Equal("class A {\n" +
            "\r\t\tSampleMecanumDrive drive = new SampleMecanumDrive(hardwareMap);\r\n\r\r\n" +
            "   // We want to start the bot at x: 10, y: -8, heading: 90 degrees\r\r\n" +
            "\t\tPose2d startPose = new Pose2d(0, 0, Math.toRadians(0));\r\n\n\r" +
            "\t\tdrive.setPoseEstimate(startPose);\n\t\twaitForStart();\n\t\tif (isStopRequested()) return;" +
            "\t\n\t\tTrajectory traj1 = drive.trajectoryBuilder(startPose)" +
            "\n\t\t\t.splineToSplineHeading(new Pose2d(144, -72,0.5),0.1)" +
            "\n\t\t\t.build();\t\n\t\tTrajectory traj2 = drive.trajectoryBuilder(traj1.end())" +
            "\n\t\t\t.splineToSplineHeading(new Pose2d(36, 72,0),0)" +
            "\n\t\t\t.build();\n\t\taction0();\n\t\tdrive.followTrajectory(traj1);\n\t\taction1();\n\t\tdrive.followTrajectory(traj2);\n\t}" +
            "\n\n\tpublic void action0(){\n\t\r\n\t}\n\n\tpublic void action1(){\n\t\r\n\t}\n}", built);
    }

    [Fact]
    public void SStartsAPathChainedOnTheLastEndpoint()
    {
        Play("1 500 500 S");
        Near(0, 0, Knots("spline0")[0].Position);
        Play("1 600 700 Return", "1 800 500 S", "1 800 500");
        // Return at (600, 700) puts endpoint0 at (1, 2), and the next S at (800, 500) still starts
        // spline1 at (1, 2), not at the mouse's (3, 0).
        Near(1, 2, GameObject.Find("endpoint0").transform.position);
        Near(1, 2, Knots("spline1")[0].Position);
    }

    [Fact]
    public void ClicksPlaceKnotsAndRightClickMakesThePathStraight()
    {
        Play("1 500 500 S", "1 600 800", "2 800 800");
        // Before any click, the next knot tracks the mouse, and (800, 800) is world (3, 3).
        Near(3, 3, Knots("spline0")[1].Position);
        Play("1 700 500 Mouse0", "1 700 700", "1 700 700 Mouse0", "1 900 900 Mouse1", "1 900 700 Return");
        BezierKnot[] knots = Knots("spline0");
        // Clicks at (2, 0) and (2, 2) fix knots, the right click makes the path Linear, and Return
        // at (4, 2) ends it, leaving four knots.
        Assert.Equal(4, knots.Length);
        Near(0, 0, knots[0].Position);
        Near(2, 0, knots[1].Position);
        Near(2, 2, knots[2].Position);
        Near(4, 2, knots[3].Position);
        Near(4, 2, GameObject.Find("endpoint0").transform.position);
        Assert.Equal(TangentMode.Linear, GameObject.Find("spline0").GetComponent<SplineContainer>().Spline.GetTangentMode(0));
    }

    [Fact]
    public void DraggingAndTurningAPlacedPointMovesItsKnot()
    {
        Play("1 500 500 S", "1 700 500 Mouse0", "1 900 500 Return", "2 700 500 Mouse0", "2 700 700 Mouse0", "1 700 700");
        // Holding the left button on the knot at (2, 0) and moving to (700, 700) drags it to (2,
        // 2).
        Near(2, 2, Knots("spline0")[1].Position);
        Play("1 700 700 Mouse1", "2 500 700 Mouse1");
        // A right-button drag of 200 pixels to the left leaves about 0.707, the square root of one
        // half, in the knot's z.
        Assert.Equal(MathF.Sqrt(0.5f), Knots("spline0")[1].Position.z, 0.001f);
    }

    [Fact]
    public void FollowerRunsThePathsInOrder()
    {
        Play("1 500 500 S", "1 700 500 Return", "1 700 500 S", "1 700 700 Return", "57 700 700");
        // At 1/60 s per frame, each step of about 60 frames moves half a path. That gives (1, 0)
        // on spline0, then its end (2, 0), then (2, 1) halfway up spline1.
        Near(1, 0, GameObject.Find("follower(Clone)").transform.position, 0.05f);
        Play("60 700 700");
        Near(2, 0, GameObject.Find("follower(Clone)").transform.position);
        Play("60 700 700");
        Near(2, 1, GameObject.Find("follower(Clone)").transform.position, 0.05f);
    }

    [Fact]
    public void CtrlWWritesTheAutonomousClass()
    {
        string home = Environment.GetEnvironmentVariable("HOME");
        string temp = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(temp, "Desktop"));
        // The Java file is read back from HOME/Desktop/unityOutput, so HOME points at a temp
        // folder, and both settings are restored in finally.
        Environment.SetEnvironmentVariable("HOME", temp);
        CultureInfo culture = CultureInfo.CurrentCulture;
        // German culture writes decimal commas, so the number pattern below, which allows only
        // digits, '-', '.' and 'E', fails if output follows the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try{
            Play("1 500 500 S", "1 700 500 Return", "1 700 500 S", "1 900 700 Return", "1 900 700 Mouse1", "2 700 700 Mouse1", "1 900 700 LeftControl W", "150 900 700");
        } finally{
            Environment.SetEnvironmentVariable("HOME", home);
            CultureInfo.CurrentCulture = culture;
        }
        string java = File.ReadAllText(Path.Combine(temp, "Desktop", "unityOutput", "UploadAutoData.java"));
        Assert.Contains("public class UploadAutoData extends LinearOpMode {", java);
        Assert.Contains("Trajectory traj1 = drive.trajectoryBuilder(startPose)\n\t\t\t.splineToSplineHeading(", java);
        Assert.Contains("Trajectory traj2 = drive.trajectoryBuilder(traj1.end())\n\t\t\t.splineToSplineHeading(", java);
        Assert.DoesNotContain("traj3", java);
        Assert.Contains("public void action1(){", java);
        Assert.DoesNotContain("REPLACESTRING", java);
        Assert.EndsWith("\n}\n", java);
        Match last = Regex.Match(java.Split('\n').Last(line => line.Contains("splineToSplineHeading")), @"Pose2d\(([-\d.E]+), ([-\d.E]+),([-\d.E]+)\),([-\d.E]+)\)$");
        Assert.True(last.Success);
        double[] pose = Enumerable.Range(1, 4).Select(i => double.Parse(last.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();
        // The endpoint (4, 2) gives 14.4 times 2 = 28.8 and -14.4 times 4 = -57.6, the same
        // mapping as in the buildFile test.
        Assert.Equal(28.8, pose[0], 3.0);
        Assert.Equal(-57.6, pose[1], 3.0);
        Assert.Equal(Math.PI / 2, pose[2], 0.2);
        Assert.Equal(-Math.PI / 4, pose[3], 0.1);
    }

    [Fact]
    public void PathsAreNamedInOrderWhateverIsPressedBetween()
    {
        Play("1 500 500 S", "1 500 500", "1 500 800 S", "1 900 500 Return", "1 900 500", "1 900 500 Return", "1 900 500", "1 800 500 S");
        // The S pressed at (500, 800) while a path was open left no collider at world (0, 3), and
        // the extra presses made no spline2.
        Assert.False(Physics2D.GetRayIntersection(Camera.main.ScreenPointToRay(new Vector3(500, 800, 0))).collider);
        Assert.NotNull(GameObject.Find("spline1"));
        Assert.Null(GameObject.Find("spline2"));
        // Find sees only scene objects, so this shows that every clone of the template was
        // renamed.
        Assert.Null(GameObject.Find("splinePrefab(Clone)"));
    }
}
