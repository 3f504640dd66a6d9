/*
 * Draws a sagging line between two transforms by sampling a quadratic Bezier curve into the
 * LineRenderer on the same object. It rebuilds the line on enable and in every LateUpdate, in edit
 * mode as well. The control point lies at fraction t along the straight segment from point1 to
 * point3, shifted by midOffset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    /// <summary>
    /// The high execution order runs this LateUpdate after scripts with lower order, so endpoint
    /// moves made this frame are picked up.
    /// </summary>
    [DefaultExecutionOrder(10000)]
    [ExecuteInEditMode]
    public class CatenaryLineRenderer : MonoBehaviour
    {
        public Transform point1;
        public Transform point3;

        public int vertexCount;
        public float t;
        public float midOffset = 0;
        private LineRenderer _lineRenderer;

        private void OnEnable()
        {
            // A LineRenderer is expected on this object, because UpdateLine writes to it every
            // frame.
            _lineRenderer = GetComponent<LineRenderer>();
            UpdateLine();
        }

        private void LateUpdate()
        {
            UpdateLine();
        }

        private void UpdateLine()
        {
            // If either endpoint is unassigned, the renderer keeps its previous positions.
            if(!point1 || !point3)
                return;

            var catenaryCurve = new List<Vector3>();

            // Example: with t 0.5 and midOffset 1, the control point is the segment midpoint plus
            // (0, 1, -1).
            var point2 = Vector3.Lerp(point1.position, point3.position, t) + new Vector3(0, midOffset, -midOffset);
            float progress = 0f;
            int step = 0;
            // Quadratic Bezier sampled in steps of 1/vertexCount, computed from the step index so
            // the final point at 1 is kept, and vertexCount 0 gives a step of infinity and one point.
            while (progress <= 1)
            {
                // These three lerps are de Casteljau's steps; at progress 0.5 the result is a
                // quarter of each end plus half the control point.
                var p1 = Vector3.Lerp(point1.position, point2, progress);
                var p2 = Vector3.Lerp(point2, point3.position, progress);
                var p3 = Vector3.Lerp(p1, p2, progress);
                catenaryCurve.Add(p3);

                step++;
                progress = step / (float)vertexCount;
            }

            _lineRenderer.positionCount = catenaryCurve.Count;
            _lineRenderer.SetPositions(catenaryCurve.ToArray());
        }
    }
}
