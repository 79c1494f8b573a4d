/*
 * Each frame copies the world positions of three transforms into points 0 to 2 of the line
 * renderer.
 */
using UnityEngine;

public class WakeboardLine : MonoBehaviour
{
    public Transform point1;
    public Transform point2;
    public Transform point3;
    public LineRenderer myLineRenderer;

    void Update()          
    {
        myLineRenderer.SetPosition(0, point1.position);
        myLineRenderer.SetPosition(1, point2.position);
        myLineRenderer.SetPosition(2, point3.position);
    }
}
