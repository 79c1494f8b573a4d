/*
 * Turns this object each LateUpdate to face the object named "Camera Environment", either at once
 * or by Slerp. When this object sits at the target's position there is no direction to face, so
 * the MeshRenderer is hidden instead. It is shown again on a later frame once the positions
 * differ. SetEnable only flips the flag, so LateUpdate keeps running.
 */
using UnityEngine;

public class LookAtTargetBillboard : MonoBehaviour
{
    public Transform Target;

    public bool enable;
    public bool smooth;

    public float smoothness;

    private bool rendererEnabled;

    private Vector3 positionTemp;
    private Quaternion rotationTemp;
    private MeshRenderer myMeshRenderer;

    // Use this for initialization
    void Start()
    {
        Target = GameObject.Find("Camera Environment").transform;
        // May be null; both uses below check for that.
        myMeshRenderer = GetComponent<MeshRenderer>();
    }

    // Update is called once per frame
    void LateUpdate()
    {        
        if (enable)
        {                        

            // Unity's Vector3 inequality uses a small tolerance, so nearly coincident positions
            // also count as equal and hide the renderer.
            if (transform.position != Target.position)
            {
                rendererEnabled = true;
                rotationTemp = Quaternion.LookRotation(Target.position - transform.position, Vector3.up);
                if (smooth)
                {
                    // Slerp factor is deltaTime * smoothness, e.g. 0.02 * 10 = 0.2 of the
                    // remaining angle per frame.
                    transform.rotation = Quaternion.Slerp(transform.rotation, rotationTemp, Time.deltaTime * smoothness);
                }
                else
                {
                    transform.rotation = rotationTemp;
                }
            }
            else
            {
                rendererEnabled = false;
                if (myMeshRenderer != null)
                    myMeshRenderer.enabled = false;
            }

        }

        // rendererEnabled keeps its last value while enable is false, so a renderer that was
        // visible is re-enabled every frame even with tracking off.
        if (rendererEnabled && myMeshRenderer != null)
            myMeshRenderer.enabled = true;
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
