/*
 * Labels its button with the serialized scene name, hands that name to PlayerLevelController when
 * clicked, and loads the scene only if it is in the build; otherwise it logs an error.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace DraveZo
{
	public class MenuLevelMissionsTest : MonoBehaviour {

		[SerializeField]
		private string missionName;

	    private Text buttonName;

		void Awake()
		{
			buttonName = GetComponentInChildren<Text> ();
			buttonName.text = missionName;
		}

		public void CallMission()
		{
			PlayerLevelController.instance.SplitSceneName (missionName);
			if (Application.CanStreamedLevelBeLoaded(missionName))
			{
				FXLoadingAnimationController.instance.LoadNextScene (missionName);
			}
			else
			{
				Debug.LogError (missionName + " isn't on Editor Build Settings list.");
			}
		}
	}
}
