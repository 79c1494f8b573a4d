/*
 * Copies chosen parts of another object's rotation in LateUpdate, in local or world space. The x,
 * y and z flags pick which quaternion components are taken from the source, and w is always taken.
 * The result is built in a quaternion that lasts from frame to frame. Awake caches the transforms,
 * and SetNewTarget changes the source.
 */
using UnityEngine;

public class CopyRotation : MonoBehaviour
{
    public GameObject CopyFrom;
    public enum Reference { Local, Global }
    public Reference reference;

    public bool x;
    public bool y;
    public bool z;

    /// <summary>
    /// Holds the rotation between frames: components whose flag is off keep whatever they held
    /// before, which is zero until they are first copied.
    /// </summary>
    private Quaternion tempQuaternion;

    private Transform myTransform;
    private Transform targetTransform;

    void Awake()
    {
        myTransform = transform;
        if (CopyFrom != null)
        {
            targetTransform = CopyFrom.transform;
        }

    }

    // Update the transform it is referenced to
    void LateUpdate()
    {
        // Do work if target is set
        if (CopyFrom != null)
        {
            // Switch between global and local transforms
            switch (reference)
            {
                case Reference.Local:
                    // These are quaternion components, not Euler angles. With x, y and z all set
                    // the result equals the source rotation exactly. With only some set, the mix
                    // no longer matches any single axis of the source.
                    if (x)
                    {
                        tempQuaternion.x = targetTransform.localRotation.x;
                    }
                    if (y)
                    {
                        tempQuaternion.y = targetTransform.localRotation.y;
                    }
                    if (z)
                    {
                        tempQuaternion.z = targetTransform.localRotation.z;
                    }
                    // w is copied no matter which flags are set.
                    tempQuaternion.w = targetTransform.localRotation.w;
                    this.transform.localRotation = tempQuaternion;
                    break;
                case Reference.Global:
                    if (x)
                    {
                        tempQuaternion.x = targetTransform.rotation.x;
                    }
                    if (y)
                    {
                        tempQuaternion.y = targetTransform.rotation.y;
                    }
                    if (z)
                    {
                        tempQuaternion.z = targetTransform.rotation.z;
                    }
                    tempQuaternion.w = targetTransform.rotation.w;
                    this.transform.rotation = tempQuaternion;
                    break;
            }
        }
    }

    public void SetNewTarget(GameObject newTarget)
    {
        CopyFrom = newTarget;
        // Updates both fields together, because LateUpdate checks CopyFrom but reads
        // targetTransform.
        targetTransform = newTarget.transform;
    }
}
