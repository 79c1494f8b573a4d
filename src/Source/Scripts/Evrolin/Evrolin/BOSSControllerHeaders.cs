using UnityEngine;

public class BOSSControllerHeaders : MonoBehaviour {

	/*For use from Animation event*/
	void BOSS_StopOceanSplash(){
		// A missing boss controller turns these animation events into no-ops.
		if(MasterController.instance.BOSSController){
			MasterController.instance.BOSSController.StopOceanSplashVFX();
		}
	}

	/*For use from Animation event*/
	void BOSS_StopMicroExplosions(){
		if(MasterController.instance.BOSSController){
			MasterController.instance.BOSSController.StopExplosionFX();
		}
	}
}
