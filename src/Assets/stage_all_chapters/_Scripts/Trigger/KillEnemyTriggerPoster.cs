/*
 * Trigger that kills any collider entering it that has a HumanController, through
 * ShotController.KillWithObjects.
 */
using System;
using UnityEngine;

public class KillEnemyTriggerPoster : MonoBehaviour
{
	[SerializeField]
	private float height;
    Vector3 steamSprayPosition;

    public void OnTriggerEnter(Collider enemy)
    {
        if (enemy.GetComponent<HumanController>() != null)
        {
            MasterController.instance.ShotController.KillWithObjects(enemy);        
        }
    }

	void Action(Collider enemy)
	{
		// Raises the spray point by height above the enemy's position; x and z are kept.
		steamSprayPosition = new Vector3 (enemy.transform.position.x, enemy.transform.position.y + height, enemy.transform.position.z);
        MasterController.instance.ShotController.PoolerFXSteamSpray.UseFXSteamSpray(steamSprayPosition);
	}
}
