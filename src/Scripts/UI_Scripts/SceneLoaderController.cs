/*
 * Waits three frames, then until IconGenerator reports imReady, then leaves this scene: to
 * MissionSelect from stage 2 on, otherwise to the first mission scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DraveZo;

public class SceneLoaderController : MonoBehaviour
{

	IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		while (!IconGenerator.instance.imReady)
		{
			yield return new WaitForEndOfFrame();
		}
		
		NextScene();
	}





	public void NextScene()
	{
		if (InventoryController.instance.GetCurrentStage() >= 2)
		{
			FXLoadingAnimationController.instance.LoadNextScene("MissionSelect");
		}
		else
		{
			// The mission is recorded as current before it is loaded.
			PlayerLevelController.instance.SetCurrentScene("C1_A1_M1_D1");
			FXLoadingAnimationController.instance.LoadNextScene("C1_A1_M1_D1");
		}
	}

}
