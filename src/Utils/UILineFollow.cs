/*
 * Moves the last point of a UILineRenderer onto a target RectTransform's position, converted into
 * the line's local space, once at Start. ExecuteInEditMode makes it run in the editor too.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;

namespace Assets.Scripts.Utils
{
    [ExecuteInEditMode]
    public class UILineFollow : MonoBehaviour
    {

        public RectTransform destiny;
        public UILineRenderer lineRenderer;
        // Use this for initialization
        void Start()
        {
            Vector2 lastPoint = lineRenderer.transform.InverseTransformPoint(destiny.position);

            lineRenderer.Points[lineRenderer.Points.Length - 1] = lastPoint;
        }
    }
}
