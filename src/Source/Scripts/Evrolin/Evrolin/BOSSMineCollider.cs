using UnityEngine;

public class BOSSMineCollider : MonoBehaviour {

	[SerializeField] private BOSSMineController fatherBarrelController;

	/* Method is called from Animation Event on BOSS mine animation */
	public void Animate () {
		// The owning mine controller handles scoring, effects and removal.
		fatherBarrelController.TakeShot ();
	}

	public void HitPlayer(){
		fatherBarrelController.HitPlayer ();
	}
}
