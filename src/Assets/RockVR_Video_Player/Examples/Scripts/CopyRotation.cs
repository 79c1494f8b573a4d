/*
 * Makes this object follow chosen Euler axes of another object's rotation every frame. Awake
 * caches the target's transform, LateUpdate copies the enabled axes in local or world space, and
 * SetNewTarget swaps the target at runtime. Using LateUpdate applies the copy after every Update
 * has moved the target that frame.
 */
using UnityEngine;

public class CopyRotation : MonoBehaviour
{
    public GameObject CopyFrom;
    public enum Reference { Local, Global }
    /// <summary>
    /// Local works on each object's rotation relative to its parent; Global works on world-space
    /// rotation.
    /// </summary>
    public Reference reference;

    /// <summary>
    /// A cleared axis keeps this object's own angle, so with only y set the object follows the
    /// target's yaw while its pitch and roll stay put.
    /// </summary>
    public bool x;
    public bool y;
    public bool z;

    private Quaternion tempQuaternion;

    private Transform myTransform;
    private Transform targetTransform;

    void Awake()
    {
        myTransform = transform;
        // The transform is cached only here, so a later change of target should go through
        // SetNewTarget.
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
                    Vector3 localEuler = this.transform.localEulerAngles;
                    if (x)
                    {
                        localEuler.x = targetTransform.localEulerAngles.x;
                    }
                    if (y)
                    {
                        localEuler.y = targetTransform.localEulerAngles.y;
                    }
                    if (z)
                    {
                        localEuler.z = targetTransform.localEulerAngles.z;
                    }
                    tempQuaternion = Quaternion.Euler(localEuler);
                    this.transform.localRotation = tempQuaternion;
                    break;
                case Reference.Global:
                    Vector3 globalEuler = this.transform.eulerAngles;
                    if (x)
                    {
                        globalEuler.x = targetTransform.eulerAngles.x;
                    }
                    if (y)
                    {
                        globalEuler.y = targetTransform.eulerAngles.y;
                    }
                    if (z)
                    {
                        globalEuler.z = targetTransform.eulerAngles.z;
                    }
                    tempQuaternion = Quaternion.Euler(globalEuler);
                    this.transform.rotation = tempQuaternion;
                    break;
            }
        }
    }

    public void SetNewTarget(GameObject newTarget)
    {
        CopyFrom = newTarget;
        // Keeps the object and its cached transform in step; newTarget must not be null.
        targetTransform = newTarget.transform;
    }
}
