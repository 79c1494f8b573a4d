using UnityEngine;

public class BOSSRocketCollider : MonoBehaviour {

	[SerializeField] private BOSSRocketController fatherBossMissileController;

	/* Method is called from Animation Event on BOSS missile animation */
	public void Animate () {
		fatherBossMissileController.TakeShot ();
	}

	public void RemoveMissile () {
		fatherBossMissileController.RemoveRocket ();
	}

	public void HitPlayer () {
		fatherBossMissileController.HitPlayer ();
	}

}
