using UnityEngine;

//The intact version of a breakable prop (glass, pots, crates...). A shot or an explosion breaks it: the broken
//version takes its place among the mission's broken garbage, and the break counts for the score.
public class BreakableObject_Intact : MonoBehaviour
{
    //Bullets go on through the prop after breaking it
    public bool isPierceable;

    [SerializeField] private GameObject brokenObject;
    [SerializeField] private SoundController.BeakableObjectsSounds breakSound = SoundController.BeakableObjectsSounds.Default;
    [SerializeField] private float breakForce = 3f;

    private bool gotHit;
    private MeshRenderer myMeshRenderer;
    private Transform myTransform;

    private void Awake()
    {
        myTransform = transform;
        myMeshRenderer = GetComponent<MeshRenderer>();
    }

    //Called by the shot (SendMessage "Animate")
    public void Animate(RaycastHit hit)
    {
        Break(hit.point, -hit.normal);
    }

    //Called by an explosion in reach
    public void Explode(ExplodeParameters explodeParameters)
    {
        Break(explodeParameters.myHit.point, explodeParameters.myRay.direction);
    }

    private void Break(Vector3 hitPoint, Vector3 direction)
    {
        if (gotHit)
        {
            return;
        }
        gotHit = true;

        SoundController.instance.PlayBreakableSound(breakSound);
        MasterController.instance.GameController.IncreaseBrokenObjects();

        if (brokenObject != null)
        {
            Transform garbage = MasterController.instance.NullParentController != null ? MasterController.instance.NullParentController.GetBrokenGarbageTransform() : null;
            GameObject broken = Instantiate(brokenObject, myTransform.position, myTransform.rotation, garbage);
            broken.transform.localScale = myTransform.lossyScale;
            broken.SetActive(true);

            foreach (Rigidbody piece in broken.GetComponentsInChildren<Rigidbody>())
            {
                piece.isKinematic = false;
                piece.AddForceAtPosition(direction.normalized * breakForce, hitPoint, ForceMode.Impulse);
            }
        }

        gameObject.SetActive(false);
    }

    public Vector3 GetPosition()
    {
        if (myMeshRenderer != null)
        {
            return myMeshRenderer.bounds.center;
        }
        return transform.position;
    }

    public bool GetGotHit()
    {
        return gotHit;
    }
}
