/*
 * On the first hit or explosion, makes its rigidbody dynamic and, if the linked top has not been
 * triggered yet, triggers the top's collectable and MoveableObject with the same hit. It also
 * exposes its renderer's bounds centre and visibility.
 */
using UnityEngine;

public class TrashCanCollectableBottom : MonoBehaviour
{
    [SerializeField] private GameObject TrashCanTop;
    private MoveableObject trashCanTopMoveableObject;
    private TrashCanCollectable trashCanTopCollectable;

    private Rigidbody myRigidBody;
    private MeshRenderer myMeshRenderer;

    private bool isEnabled = true;

    private void Awake()
    {
        myRigidBody = GetComponent<Rigidbody>();
        myMeshRenderer = GetComponent<MeshRenderer>();
    }
    private void Start()
    {
        // The components on TrashCanTop are looked up in Start, after every Awake has run.
        trashCanTopMoveableObject = TrashCanTop.GetComponent<MoveableObject>();
        trashCanTopCollectable = TrashCanTop.GetComponent<TrashCanCollectable>();
    }
    public void Animate(RaycastHit hit)
    {
        if (isEnabled)
        {
            isEnabled = false;
            // Checking the top first keeps a top that has already been triggered from being
            // animated twice.
            if (trashCanTopCollectable.getEnabled())
            {
                trashCanTopCollectable.Animate(hit);
                trashCanTopMoveableObject.Animate(hit);
            }
            myRigidBody.isKinematic = false;
        }
    }
    public void Explode(ExplodeParameters explodeParameters)
    {
        // An explosion takes the same one-shot path as a direct hit, using the hit carried in the
        // parameters.
        Animate(explodeParameters.myHit);
    }
    public Vector3 GetPosition()
    {
        return myMeshRenderer.bounds.center;
    }
    /// <summary>
    /// Reports false when there is no MeshRenderer; otherwise returns Unity's isVisible, which is
    /// true while any camera renders it.
    /// </summary>
    public bool GetMeshRendererIsVisible()
    {
        if (myMeshRenderer != null)
        {
            return myMeshRenderer.isVisible;
        }
        return false;
    }
    public bool GetIsEnabled { get { return isEnabled; } }
}
