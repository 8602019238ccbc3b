// Stand-in for the Unity engine (not rebuilt here): input set by the host, time, log, camera, 2D physics and assets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { Return, S, W, LeftControl, Mouse0, Mouse1 }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return held.Contains(key) && !heldBefore.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        internal static void NextFrame()
        {
            heldBefore = new HashSet<KeyCode>(held);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 here, whereas Unity measures each frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class Camera : Behaviour
    {
        public float nearClipPlane = 0.3f;

        public static Camera main { get { return GameObject.scene.Select(obj => obj.GetComponent<Camera>()).FirstOrDefault(camera => camera != null); } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 center = transform.position;
            // Unlike Unity, this ignores projection and uses 100 pixels per unit around screen
            // (500, 500), so (600, 700) gives x 1, y 2 from a camera at x=y=0.
            return new Vector3(center.x + (position.x - 500) / 100, center.y + (position.y - 500) / 100, center.z + position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray { origin = ScreenToWorldPoint(position) };
        }
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius;
    }

    public static class Physics2D
    {
        public static RaycastHit2D GetRayIntersection(Ray ray)
        {
            RaycastHit2D hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach(GameObject obj in GameObject.scene){
                CircleCollider2D circle = obj.GetComponent<CircleCollider2D>();
                if(circle == null)
                    continue;
                float dx = ray.origin.x - obj.transform.position.x;
                float dy = ray.origin.y - obj.transform.position.y;
                float distance = dx * dx + dy * dy;
                // Only circle colliders count here, judged by x/y distance to the ray origin,
                // whereas Unity casts against every 2D collider.
                if(distance <= circle.radius * circle.radius && distance < nearest){
                    nearest = distance;
                    hit.collider = circle;
                }
            }
            return hit;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class Mesh : Object
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }
}
