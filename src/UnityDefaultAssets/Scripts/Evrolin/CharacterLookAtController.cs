/*
 * Switches a character's aim and head look-at helpers on and off. When asked, it also turns the
 * whole character to face the player body centre, which is found by name at start.
 */
using UnityEngine;

public class CharacterLookAtController : MonoBehaviour {

	public bool rotateCharacterToPlayer;
	public float smoothness;

	[SerializeField] private GameObject AIMOverriderBender;
	[SerializeField] private GameObject HEADOverriderBender;
	[SerializeField] private GameObject PlayerBodyCenter;

	[SerializeField] private LookAtTargetAIMOverrider scriptAIM;
	[SerializeField] private LookAtTargetHeadOverrider scriptHEAD;
	[SerializeField] private HumanController scriptHumanController;

	private Vector3 positionTemp;
	private Quaternion rotationTemp;

	void Start () {
		PlayerBodyCenter = GameObject.Find ("PlayerBodyCenter");
	}

	public void AIMLookAtPlayer () {
		AIMOverriderBender.SetActive (true);
		scriptAIM.SetEnable (true);
	}

	public void DisableAIMLookAtPlayer () {
		// Parents are reset first, then the helper is disabled and its object hidden.
		scriptAIM.ResetParents ();
		scriptAIM.SetEnable (false);
		AIMOverriderBender.SetActive (false);
	}

	public void HEADLookAtPlayer () {
		HEADOverriderBender.SetActive (true);
		scriptHEAD.SetEnable (true);
	}

	public void HEADLookAtPoint (Transform point) {
		HEADOverriderBender.SetActive (true);
		scriptHEAD.SetEnable (true);
		// Only this method changes the head's target; HEADLookAtPlayer keeps whatever target was
		// set last.
		scriptHEAD.Target = point;
	}

	public void DisableHEADLookAtPoint () {
		scriptHEAD.ResetParents ();
		scriptHEAD.SetEnable (false);
		HEADOverriderBender.SetActive (false);
	}

	public void DisableHEADLookAtPlayer () {
		scriptHEAD.ResetParents ();
		scriptHEAD.SetEnable (false);
		HEADOverriderBender.SetActive (false);	
	}

	void LateUpdate () {
		if(rotateCharacterToPlayer && !scriptHumanController.GetHumanIsDead()){
			positionTemp = PlayerBodyCenter.transform.position;
			positionTemp = positionTemp - transform.position;
			// Flattening the offset limits the turn to yaw. For example, smoothness 5 at 60 frames
			// per second moves about 8% of the remaining angle each frame.
			positionTemp.y = 0f;
			rotationTemp = Quaternion.LookRotation (positionTemp, Vector3.up);
			transform.rotation = Quaternion.Lerp (transform.rotation, rotationTemp, Time.deltaTime * smoothness);
		}
	}
}
