/*
 * Turns this object each LateUpdate toward the object named "PlayerBodyCenter", easing there with
 * Quaternion.Lerp. When the component is enabled, it makes its Rigidbody kinematic and moves the
 * chest bone under AIMOverriderReturner with a zeroed local rotation, so the chest follows that
 * object. ResetParents moves the chest back under spine. OnDisable restores the local pose
 * captured in Awake. SetEnable toggles both the tracking flag and the component itself, so
 * OnEnable and OnDisable run as a side effect.
 */
using UnityEngine;

public class LookAtTargetAIMOverrider : MonoBehaviour {

    public GameObject chest;
    public GameObject spine;

    public GameObject AIMOverriderReturner;

    public GameObject PlayerBodyCenter;

    public Transform Target;
    public Transform ParentTransform;

    public bool enable;
    public float smoothness;

    private Vector3 positionTemp;
    private Vector3 initialBenderPosition;

    private Quaternion rotationTemp;
    private Quaternion initialBenderRotation;

    private Rigidbody myRigidbody;

    void Awake()
    {
        // Cached here because OnEnable, which calls SetParents, runs right after Awake and before
        // Start, and SetParents dereferences it.
        myRigidbody = GetComponent<Rigidbody>();
        // Captured once, before any look rotation is applied, so OnDisable can return this object
        // to its authored local pose.
        SetInitialBenderTransform();
    }

    // Use this for initialization
    void Start()
    {
        // If no object has this exact name, Find returns null and the next line throws.
        PlayerBodyCenter = GameObject.Find("PlayerBodyCenter");
        Target = PlayerBodyCenter.transform;
    }

    void OnEnable()
    {
        // Runs on every enable, not only the first, so the chest is reparented each time.
        SetParents();
    }

    void OnDisable()
    {
        ResetBenderTransform();
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (enable)
        {
            positionTemp = Target.position - transform.position;
            rotationTemp = Quaternion.LookRotation(positionTemp, Vector3.up);
            // The Lerp factor is deltaTime * smoothness: at 0.02 s and smoothness 5 it is 0.1,
            // closing 10% of the remaining angle per frame; any factor of 1 or more snaps straight
            // to the target.
            transform.rotation = Quaternion.Lerp(transform.rotation, rotationTemp, Time.deltaTime * smoothness);
        }
    }

    void SetInitialBenderTransform()
    {
        initialBenderPosition = transform.localPosition;
        initialBenderRotation = transform.localRotation;
    }

    void ResetBenderTransform()
    {
        transform.localPosition = initialBenderPosition;
        transform.localRotation = initialBenderRotation;
    }

    public void SetParents()
    {
        myRigidbody.isKinematic = true;

        rotationTemp = chest.transform.localRotation;
        chest.transform.parent = AIMOverriderReturner.transform;
        chest.transform.localRotation = Quaternion.identity;

        // Throws if this object has no parent.
        ParentTransform = transform.parent.transform;
    }

    public void ResetParents()
    {
        // Only the parent is restored; the chest keeps whatever local rotation it has at this
        // point.
        chest.transform.parent = spine.transform;
    }

    public void SetEnable(bool condition)
    {
        // Covers a call that comes before Awake has cached the Rigidbody.
        if (myRigidbody == null)
            myRigidbody = GetComponent<Rigidbody>();

        if (condition)
        {
            myRigidbody.isKinematic = true;
            myRigidbody.WakeUp();
            enable = true;
            // Setting enabled fires OnEnable (SetParents) or OnDisable (ResetBenderTransform), so
            // the reparenting and pose reset follow this call.
            enabled = true;
        }
        else
        {
            // The Rigidbody stays kinematic in both branches; only WakeUp versus Sleep differs.
            myRigidbody.isKinematic = true;
            myRigidbody.Sleep();
            enable = false;
            enabled = false;
        }
    }
}
