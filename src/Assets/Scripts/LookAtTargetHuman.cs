/*
 * Slerps this object's rotation toward Target each LateUpdate while enable is set, with a factor
 * of deltaTime * smoothness. Nothing here assigns Target, so it must be set from elsewhere.
 */
using UnityEngine;

public class LookAtTargetHuman : MonoBehaviour {
    public Transform Target;

    public bool enable;

    public float smoothness;

    private Vector3 positionTemp;

    private Quaternion rotationTemp;

    void LateUpdate()
    {
        if (enable)
        {
            rotationTemp = Quaternion.LookRotation(Target.position - transform.position, Vector3.up);
            transform.rotation = Quaternion.Slerp(transform.rotation, rotationTemp, Time.deltaTime * smoothness);
        }
    }

    public void SetEnable(bool condition)
    {
        if (condition)
        {
            enable = true;
        }
        else
        {
            enable = false;
        }
    }
}
