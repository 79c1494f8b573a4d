/*
 * Makes a handheld-camera sway by writing Perlin noise into this object's local position every
 * frame. The x and y offsets come from two separate noise lines, and z follows their sum.
 */
using UnityEngine;

public class HandheldCamera : MonoBehaviour {

    [SerializeField]
    private float newTimeScaleGeneral = 0.5f;

    [SerializeField]
    private bool overrideFactor;

    [SerializeField]
    private Vector3 newFactor;

    Transform myTransform;
    Vector3 factor;
    Vector3 tempPosition;

    private float timeScaleGeneral;

    void Start()
    {
        myTransform = gameObject.transform;
        timeScaleGeneral = 0.5f;
        factor = new Vector3(0.2f, 0.2f, 0.5f);
    }

    void Update()
    {
        if (overrideFactor)
        {
            // PerlinNoise returns about 0..1, so subtracting 0.5 centres it on zero. With the
            // default factor of 0.2, x and y stay within about ±0.1 and z within about ±0.1.
            tempPosition.x = (Mathf.PerlinNoise(Time.time * newTimeScaleGeneral, 0) - 0.5f) * newFactor.x;
            tempPosition.y = (Mathf.PerlinNoise(0, Time.time * newTimeScaleGeneral) - 0.5f) * newFactor.y;
            tempPosition.z = (tempPosition.x + tempPosition.y) * newFactor.z;
        }
        else
        {
            tempPosition.x = (Mathf.PerlinNoise(Time.time * timeScaleGeneral, 0) - 0.5f) * factor.x;
            tempPosition.y = (Mathf.PerlinNoise(0, Time.time * timeScaleGeneral) - 0.5f) * factor.y;
            tempPosition.z = (tempPosition.x + tempPosition.y) * factor.z;
        }

        // The local position is overwritten every frame, so any other movement has to come from a
        // parent transform.
        myTransform.localPosition = tempPosition;
    }


}
