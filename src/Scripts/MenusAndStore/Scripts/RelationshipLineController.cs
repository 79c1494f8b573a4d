using UnityEngine;

namespace DraveZo
{
    /// <summary>
    /// The line that links the photos of the acts the player reached.
    /// </summary>
    public class RelationshipLineController : MonoBehaviour
    {
        [Header("References")]
        [SerializeField] private LineRenderer lineRenderer;

        int i;

        public void GenerateRelationshipLine(int pointsCount, Transform[] points)
        {
            pointsCount = Mathf.Clamp(pointsCount, 0, points.Length);

            lineRenderer.positionCount = pointsCount;

            for (i = 0; i < pointsCount; i++)
            {
                lineRenderer.SetPosition(i, points[i].position);
            }

            lineRenderer.enabled = pointsCount > 1;
        }
    }
}
