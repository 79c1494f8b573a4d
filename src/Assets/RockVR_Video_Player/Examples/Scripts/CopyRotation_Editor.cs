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
}
