/*
 * Places this object horizontally at a set share of the screen width from the left or right edge,
 * once at start. The screen point is converted to world space through the UI camera, and the
 * object's local y and z are kept.
 */
using UnityEngine;

public class Reposition : MonoBehaviour {
    [SerializeField]
    GameObject camera1;
    [SerializeField]
    int positionX;
    public enum RepositionSide {Left, Right};
    [SerializeField]
    RepositionSide repositionSide;
    Vector3 p, tempPosition;

    void Start () {
        AdjustObjectPosition ();
    }

    void AdjustObjectPosition () {
        switch (repositionSide) {
            case RepositionSide.Left:
                // The margin is 5% of the width plus positionX percent: at width 1000 and
                // positionX 3, Left gives 80 pixels and Right gives 920.
                tempPosition.x = Screen.width * 0.05f + positionX * Screen.width * 0.01f;
                break;
            case RepositionSide.Right:
                tempPosition.x = Screen.width * 0.95f - positionX * Screen.width * 0.01f;
                break;
        }
        tempPosition.y = gameObject.transform.position.y;
        tempPosition.z = gameObject.transform.position.z;

        if (camera1 == null) {
            camera1 = GameObject.Find("Camera UI");
        }
        p = camera1.GetComponent<Camera>().ScreenToWorldPoint(tempPosition);
        p.y = gameObject.transform.localPosition.y;
        p.z = gameObject.transform.localPosition.z;
        gameObject.transform.localPosition = p;
    }
}
