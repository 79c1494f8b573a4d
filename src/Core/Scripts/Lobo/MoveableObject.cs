using UnityEngine;

//A loose prop (a trash-can lid...) that a shot knocks away from the hit.
public class MoveableObject : MonoBehaviour
{
    [SerializeField] private float shotForce = 4f;
    [SerializeField] private float upForce = 2f;

    private Rigidbody myRigidbody;

    private void Awake()
    {
        myRigidbody = GetComponent<Rigidbody>();
    }

    public void Animate(RaycastHit hit)
    {
        if (myRigidbody == null)
        {
            return;
        }

        myRigidbody.isKinematic = false;
        myRigidbody.useGravity = true;
        myRigidbody.AddForceAtPosition(-hit.normal * shotForce + Vector3.up * upForce, hit.point, ForceMode.Impulse);
    }
}
