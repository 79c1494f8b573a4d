/*
 * Water trigger. It moves itself to the Water layer on Awake. Colliders named chest produce a
 * splash and a sound, and colliders tagged Enemy are killed.
 */
using UnityEngine;

public class KillEnemyTrigger : MonoBehaviour
{
	void Awake()
    {
        gameObject.layer = LayerMask.NameToLayer("Water");
	}

	void OnTriggerEnter(Collider other)
	{
        // The name check comes first, so a collider named chest only splashes, even when tagged
        // Enemy.
        if (other.name.CompareTo("chest") == 0)
        {
            SplashVFX(other.transform.position);
        }
        else if(other.tag.CompareTo("Enemy") == 0)
        {
            MasterController.instance.ShotController.KillWithObjects(other);        
        }
	}

	void SplashVFX(Vector3 position)
	{
		// The spray is placed at height 0 under the entry point, whatever the collider's own
		// height.
		position.y = 0;

		MasterController.instance.ShotController.PoolerFXSteamSpray.UseFXSteamSpray(position);
        SoundController.instance.PlayWaterSplash();
	}
}
