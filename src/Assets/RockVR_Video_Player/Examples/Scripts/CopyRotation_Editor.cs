/*
 * Copies chosen Euler axes of a target's rotation onto this object every Update, and because of
 * ExecuteInEditMode it also runs in the editor. Start falls back to the main camera when no target
 * is set. Each frame it reads this object's own Euler angles, overwrites only the axes that are
 * flagged with the target's angles, and writes the result back in local or world space.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CopyRotation_Editor : MonoBehaviour
{
    public enum Reference { Local, Global }

    [SerializeField]
    private Reference reference;

    [SerializeField]
    private bool x;
    [SerializeField]
    private bool y;
    [SerializeField]
    private bool z;

    [SerializeField]
    private Transform myTransform;

    [SerializeField]
    private Transform targetTransform;

    private Quaternion tempQuaternion;

    void Start()
    {
        if (targetTransform == null)
        {
            // Camera.main is the camera tagged MainCamera. If there is none, this line throws.
            targetTransform = Camera.main.transform;
        }
    }

    // Update the transform it is referenced to
    void Update()
    {
        // Do work if target is set
        if (targetTransform != null)
        {
            // Switch between global and local transforms
            switch (reference)
            {
                case Reference.Local:
                    // Starts from this object's own current angles, so axes that are not flagged
                    // stay as they are. For example, own (10,20,30), target (0,90,0) and only y
                    // set gives (10,90,30).
                    Vector3 localEuler = this.transform.localEulerAngles;
                    Vector3 targetLocalEuler = targetTransform.localEulerAngles;
                    if (x)
                    {
                        localEuler.x = targetLocalEuler.x;
                    }
                    if (y)
                    {
                        localEuler.y = targetLocalEuler.y;
                    }
                    if (z)
                    {
                        localEuler.z = targetLocalEuler.z;
                    } 
                    tempQuaternion = Quaternion.Euler(localEuler);
                    this.transform.localRotation = tempQuaternion;
                    break;
                case Reference.Global:
                    // Same per-axis merge as the local case, but on world angles, written through
                    // rotation instead of localRotation.
                    Vector3 globalEuler = this.transform.eulerAngles;
                    Vector3 targetGlobalEuler = targetTransform.eulerAngles;
                    if (x)
                    {
                        globalEuler.x = targetGlobalEuler.x;
                    }
                    if (y)
                    {
                        globalEuler.y = targetGlobalEuler.y;
                    }
                    if (z)
                    {
                        globalEuler.z = targetGlobalEuler.z;
                    }
                    tempQuaternion = Quaternion.Euler(globalEuler);
                    this.transform.rotation = tempQuaternion;
                    break;
            }
        }
    }
}
