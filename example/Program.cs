/*
 * Builds a small scene and replays input lines from standard input through it. BuildScene puts a
 * camera at z -10 and makes template objects with the false flag, which keeps them out of the
 * scene and the frame loop. It wires those templates together through public fields of a spline
 * template and a planner object, and the planner reads Assets/UploadAutoData.txt from beside the
 * program. Step turns one line into input state and frames, and Main feeds it every line until
 * input ends.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Splines;
using UnityEngine.UI;

public static class Program
{
    public static void BuildScene()
    {
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);

        // Only clones of these templates, made by Instantiate, join the scene and get Start and
        // Update calls.
        GameObject follower = new GameObject("follower", false);
        follower.AddComponent<SplineAnimate>();
        follower.AddComponent<makeZPositionRotation>();

        GameObject edgePoint = new GameObject("edgePoint", false);
        edgePoint.AddComponent<CircleCollider2D>().radius = 1;
        edgePoint.AddComponent<moveWithMouse>();
        edgePoint.AddComponent<makePositionZRotation>();

        GameObject knotTarget = new GameObject("knotTarget", false);
        knotTarget.AddComponent<moveToMouse>().objTransform = knotTarget.transform;

        GameObject splinePrefab = new GameObject("splinePrefab", false);
        SplineContainer container = splinePrefab.AddComponent<SplineContainer>();
        container.Spline.Add(new BezierKnot());
        splinePrefab.AddComponent<MeshFilter>().mesh = new Mesh();
        splinePrefab.AddComponent<Text>().text = "time:2";
        editSpline edit = splinePrefab.AddComponent<editSpline>();
        edit.MySpline = container;
        edit.KnotTarget = knotTarget;
        edit.edgePrefab = edgePoint;
        edit.followerPrefab = follower;

        GameObject planner = new GameObject("planner");
        planner.AddComponent<createBasePrefab>().splinePrefab = splinePrefab;
        followerController controller = planner.AddComponent<followerController>();
        controller.followerPrefab = follower;
        // If the file is missing, this throws before any input line is read.
        controller.textFile = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets", "UploadAutoData.txt")));
        planner.AddComponent<splinePosDetermine>().spline = splinePrefab;
    }

    public static void Step(string line)
    {
        // Line format is frame count, mouse x, mouse y, then held key names; for example, "3 600
        // 700 Mouse0" holds the left button at (600, 700) for three frames.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
        // Clearing first means any key not named on this line counts as released, and a key held
        // over several frames registers as a key-down only on the first.
        Input.held.Clear();
        for(int i = 3; i < words.Length; i ++)
            Input.held.Add(Enum.Parse<KeyCode>(words[i]));
        // A count of zero or less runs no frames, but the input state is still set.
        for(int i = int.Parse(words[0]); i > 0; i --)
            Host.RunFrame();
    }

    static void Main()
    {
        BuildScene();
        string line;
        while((line = Console.ReadLine()) != null)
            Step(line);
    }
}
