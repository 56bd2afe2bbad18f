// Stand-in for Pixelplacement's Spline, written from the game's calls: a polyline through the
// anchors, which are the object's child transforms in order. Percent runs by length, 0 to 1.
using System.Collections.Generic;
using UnityEngine;

namespace Pixelplacement
{
    public class Spline : MonoBehaviour
    {
        public float Length { get; private set; }

        List<Vector3> Anchors()
        {
            var points = new List<Vector3>();
            foreach (Transform child in transform) points.Add(child.position);
            return points;
        }

        static float LengthOf(List<Vector3> points)
        {
            float length = 0;
            for (int i = 1; i < points.Count; i++) length += Vector3.Distance(points[i - 1], points[i]);
            return length;
        }

        public float CalculateLength()
        {
            Length = LengthOf(Anchors());
            return Length;
        }

        public Vector3 GetPosition(float percent)
        {
            var points = Anchors();
            float total = LengthOf(points), left = Mathf.Clamp01(percent) * total;
            for (int i = 1; i < points.Count; i++)
            {
                float segment = Vector3.Distance(points[i - 1], points[i]);
                if (left <= segment && segment > 0) return Vector3.Lerp(points[i - 1], points[i], left / segment);
                left -= segment;
            }
            return points[points.Count - 1];
        }

        /// <summary>The percent of the point on the line nearest to position. The polyline is
        /// projected onto exactly, so divisions only keep the library's signature.</summary>
        public float ClosestPoint(Vector3 position, int divisions = 100)
        {
            var points = Anchors();
            float total = LengthOf(points), along = 0, best = float.MaxValue, bestAlong = 0;
            for (int i = 1; i < points.Count; i++)
            {
                Vector3 a = points[i - 1], ab = points[i] - a;
                float segment = ab.magnitude;
                float t = segment > 0 ? Mathf.Clamp01(Vector3.Dot(position - a, ab) / (segment * segment)) : 0;
                float distance = Vector3.Distance(position, a + ab * t);
                if (distance < best)
                {
                    best = distance;
                    bestAlong = along + t * segment;
                }
                along += segment;
            }
            return total > 0 ? bestAlong / total : 0;
        }
    }
}
