// Stand-in for the Unity Splines package (not rebuilt here): knots, a spline through them, its container and an animator.
using System;
using System.Collections.Generic;

namespace UnityEngine.Splines
{
    public enum BezierTangent { Out }

    public enum TangentMode { AutoSmooth, Linear }

    public struct BezierKnot
    {
        public Vector3 Position;
        public Quaternion Rotation;
    }

    public class Spline
    {
        private List<BezierKnot> knots = new List<BezierKnot>();
        private TangentMode mode;

        public Spline()
        {
        }

        public Spline(Spline spline)
        {
            knots.AddRange(spline.knots);
            mode = spline.mode;
        }

        public void Add(BezierKnot knot)
        {
            knots.Add(knot);
        }

        public BezierKnot[] ToArray()
        {
            return knots.ToArray();
        }

        public void SetKnot(int index, BezierKnot value, BezierTangent main)
        {
            knots[index] = value;
        }

        public void SetTangentMode(TangentMode mode)
        {
            this.mode = mode;
        }

        public TangentMode GetTangentMode(int index)
        {
            // The index is ignored and one mode serves all knots here, unlike Unity's per-knot
            // modes.
            return mode;
        }

        public Vector3 EvaluatePosition(float t)
        {
            int last = knots.Count - 1;
            // Here t is split evenly per segment and smoothing is Catmull-Rom on positions,
            // whereas Unity spreads t by curve length and uses knot tangents.
            int i = Math.Min((int)(t * last), last - 1);
            float u = t * last - i;
            Vector3 a = knots[i].Position;
            Vector3 b = knots[i + 1].Position;
            if(mode == TangentMode.Linear)
                return a + (b - a) * u;
            Vector3 before = knots[Math.Max(i - 1, 0)].Position;
            Vector3 after = knots[Math.Min(i + 2, last)].Position;
            return (a * 2 + (b - before) * u + (before * 2 - a * 5 + b * 4 - after) * (u * u) + (a * 3 - before - b * 3 + after) * (u * u * u)) * 0.5f;
        }
    }

    public class SplineContainer : MonoBehaviour
    {
        public Spline Spline = new Spline();
    }

    public class SplineAnimate : MonoBehaviour
    {
        public SplineContainer Container;
        public float Duration = 1;
        private float elapsed;

        public bool IsPlaying { get; private set; }

        public void Pause()
        {
            IsPlaying = false;
        }

        public void Restart(bool autoplay)
        {
            elapsed = 0;
            IsPlaying = autoplay;
        }

        void Update()
        {
            if(!IsPlaying)
                return;
            elapsed += Time.deltaTime;
            transform.position = Container.transform.TransformPoint(Container.Spline.EvaluatePosition(Math.Min(elapsed / Duration, 1)));
            if(elapsed >= Duration)
                IsPlaying = false;
        }
    }
}
