/*
 * Trigger on a child of a moving body. While the parent's Rigidbody is moving, it kills what it
 * touches as myType and plays a metal impact sound.
 */
using UnityEngine;

public class KillWhenTouch : MonoBehaviour
{
	public enum ObjectType {
		Any,
		AirConditioner
	};
	[SerializeField]
	private ObjectType myType;

	[SerializeField]
	private float velocity;
	private Rigidbody fatherRigidBody;

	void Awake()
	{
		// Requires the parent to carry a Rigidbody; the trigger handler reads it on every contact.
		fatherRigidBody = transform.parent.GetComponent<Rigidbody>();
	}

	void OnTriggerEnter(Collider other)
	{
		// Only counts contacts while the parent moves at 0.5 units per second or faster.
		if(fatherRigidBody.velocity.magnitude >= 0.5f) 
        {
			MasterController.instance.ShotController.KillWithObjects(other, myType);
            SoundController.instance.playMetalImpact();
		}
	}
}
