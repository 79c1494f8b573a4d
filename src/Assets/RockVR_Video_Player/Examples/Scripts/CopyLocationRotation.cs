/*
 * Makes this object follow another object's position and rotation every frame, in either local or
 * world space, with an optional half-turn so it faces the opposite way. Start caches both
 * transforms and LateUpdate copies the pose. OnDisable puts the object back at its parent's
 * origin. ChangeTargetObject swaps the source at runtime.
 */
using UnityEngine;

public class CopyLocationRotation : MonoBehaviour
{
    public GameObject CopyFrom;
    public enum Reference { Local, Global }
    public Reference reference;
    public bool invertFrontBack = false;    // Optional for looking backwards

    private Transform myTransform;
    private Transform targetTransform;

    // Use this for initialization
    void Start()
    {
        myTransform = transform;
        if (CopyFrom != null)
        {
            targetTransform = CopyFrom.transform;
        }
    }

    /// <summary>
    /// Runs in LateUpdate so the copy happens after the source has moved this frame.
    /// </summary>
    void LateUpdate()
    {
        // Do work if target is set
        if (CopyFrom != null)
        {
            // Switch between global and local transforms
            switch (reference)
            {
                case Reference.Local:
                    // Local values are relative to each object's own parent, so this only matches
                    // in world space when both share a parent or equivalent parents.
                    myTransform.localPosition = targetTransform.localPosition;
                    myTransform.localRotation = targetTransform.localRotation;
                    break;
                case Reference.Global:
                    myTransform.position = targetTransform.position;
                    myTransform.rotation = targetTransform.rotation;
                    // Handle backwards rotations
                    if (invertFrontBack)
                    {
                        // Rotate works in the object's own space here, so this turns the copied
                        // world rotation 180 degrees around the follower's own up axis.
                        myTransform.Rotate(Vector3.up, 180f);
                    }
                    break;
            }
        }
    }

    // Reset position and rotation when disabled
    void OnDisable()
    {
        // Null until Start has run, so a disable before the first Start skips the reset.
        if (myTransform != null)
        {
            myTransform.localPosition = Vector3.zero;
            myTransform.localRotation = Quaternion.identity;
        }
    }

    public void ChangeTargetObject(GameObject NewObject)
    {
        CopyFrom = NewObject;
        // Keeps targetTransform in step with CopyFrom, because LateUpdate reads the cached
        // transform rather than CopyFrom.
        targetTransform = CopyFrom.transform;
    }
}
