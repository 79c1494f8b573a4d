/*
 * Turns this object each LateUpdate toward the object named "PlayerBodyCenter", easing with
 * Quaternion.Lerp. On every enable it makes the Rigidbody kinematic and moves the head bone under
 * HeadOverriderReturner with a zeroed local rotation. ResetParents puts the head back under neck.
 * No pose is saved or restored on disable. The Rigidbody is looked up with GetComponent on each
 * use.
 */
using UnityEngine;

public class LookAtTargetHeadOverrider : MonoBehaviour {

    public GameObject head;
    public GameObject neck;

    public GameObject HeadOverriderReturner;

    public GameObject PlayerBodyCenter;

    public Transform Target;
    public Transform ParentTransform;

    public bool enable;
    public float smoothness;

    private Vector3 positionTemp;

    private Quaternion rotationTemp;

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        PlayerBodyCenter = GameObject.Find("PlayerBodyCenter");
        Target = PlayerBodyCenter.transform;
    }

    void OnEnable()
    {
        // Runs before Start, so a Rigidbody and a parent must already exist.
        SetParents();
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (enable)
        {
            positionTemp = Target.position - transform.position;
            rotationTemp = Quaternion.LookRotation(positionTemp, Vector3.up);
            // The factor is deltaTime * smoothness; at 1 or above the rotation snaps to the
            // target.
            transform.rotation = Quaternion.Lerp(transform.rotation, rotationTemp, Time.deltaTime * smoothness);
        }
    }

    public void SetParents()
    {
        GetComponent<Rigidbody>().isKinematic = true;

        rotationTemp = head.transform.localRotation;
        head.transform.parent = HeadOverriderReturner.transform;
        head.transform.localRotation = Quaternion.identity;

        // Throws if this object has no parent.
        ParentTransform = transform.parent.transform;
    }

    public void ResetParents()
    {
        // The head keeps the local rotation it has at this point.
        head.transform.parent = neck.transform;
    }

    public void SetEnable(bool condition)
    {
        if (condition)
        {
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            gameObject.GetComponent<Rigidbody>().WakeUp();
            enable = true;
            // Setting enabled fires OnEnable, so enabling reparents the head again; disabling
            // leaves it where it is.
            enabled = true;
        }
        else
        {
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            gameObject.GetComponent<Rigidbody>().Sleep();
            enable = false;
            enabled = false;
        }
    }
}
