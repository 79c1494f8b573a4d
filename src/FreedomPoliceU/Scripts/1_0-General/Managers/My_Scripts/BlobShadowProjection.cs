/*
 * Keeps a blob shadow on the floor below its parent. Whenever its position changes, it casts a ray
 * down from the parent against the Floor layer, then places and orients itself at the hit. It
 * scales itself smaller the farther the floor is and hides itself when too small or when no floor
 * is found.
 */
using UnityEngine;

public class BlobShadowProjection : MonoBehaviour
{
    public float maxSize = 2.5f;
    int layerMask;
    float minSize;
    Vector3 positionTemp;
    Vector3 previousPosition;
    Vector3 scaleTemp;
    Transform myTransform;
    RaycastHit hit;
    MeshRenderer myRendererComponent;
    Color colorTemp;

    [SerializeField]
    [Range(0, 1)]
    private float alpha = 1f;

    /// <summary>
    /// The context menu entry lets Start run from the Inspector to place the shadow in the editor.
    /// </summary>
    [ContextMenu("Cast on Editor")]
    void Start ()
    {
        layerMask = 1 << LayerMask.NameToLayer("Floor");
        myRendererComponent = GetComponent<MeshRenderer>();
        myTransform = transform;
        CastShadow();
    }

    void LateUpdate()
    {
        positionTemp = myTransform.position;
        if (previousPosition != positionTemp)
        {
            previousPosition = positionTemp;
            CastShadow();
        }
    }

    public void CastShadow()
    {
        if (Physics.Raycast(myTransform.parent.position, -Vector3.up, out hit, 5f, layerMask))
        {
            if (hit.point.y >= -1f)
            {
                myRendererComponent.enabled = true;
                // Scale is the inverse of 0.6 times the drop, capped at maxSize. Example: a 1 unit
                // drop gives about 1.67, 2 units about 0.83, and 0.4 units about 4.17, capped to
                // 2.5.
                minSize = 1f / (hit.distance * 0.6f);
                minSize = Mathf.Clamp(minSize, 0f, maxSize);

                scaleTemp.x = minSize;
                scaleTemp.y = minSize;
                scaleTemp.z = minSize;

                positionTemp = hit.point;
                positionTemp.y += 0.025f;

                myTransform.position = positionTemp;
                myTransform.rotation = Quaternion.LookRotation(-hit.normal);
                myTransform.localScale = scaleTemp;
            }
            else
            {
                minSize = 0.001f;

                scaleTemp.x = minSize;
                scaleTemp.y = minSize;
                scaleTemp.z = minSize;

                myTransform.localScale = scaleTemp;
                myTransform.localPosition = Vector3.zero;
            }
        }
        else
        {
            minSize = 0.001f;

            scaleTemp.x = minSize;
            scaleTemp.y = minSize;
            scaleTemp.z = minSize;

            myTransform.localScale = scaleTemp;
            myTransform.localPosition = Vector3.zero;
            
            myRendererComponent.enabled = false;
        }

        // Any scale under 0.5 leaves the renderer off; this covers drops above about 3.33 units
        // and the 0.001 fallbacks.
        if(scaleTemp.x < 0.5f)
        {
            myRendererComponent.enabled = false;
        }
    }
}
