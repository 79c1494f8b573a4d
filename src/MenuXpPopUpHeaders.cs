/*
 * Forwards each public call unchanged to the XP pop-up held by MasterController, so anything
 * holding this component can drive that pop-up.
 */
using UnityEngine;

public class MenuXpPopUpHeaders : MonoBehaviour {

	#region METHODS

	public void PlayOpeningPopUp () {

		MasterController.instance.MenuXpPopUp.PlayOpeningPopUp ();
	}

	public void SetTrueAllowFillBar () {

    MasterController.instance.MenuXpPopUp.SetTrueAllowFillBar();
  }

  public void UpdateLevel() {

    MasterController.instance.MenuXpPopUp.UpdateLevel();
  }

  public void CallNewLevelAchievedAnimation () {

    MasterController.instance.MenuXpPopUp.CallNewLevelAchievedAnimation ();
  }

  public void DoAllowCloseWindow () {
    MasterController.instance.MenuXpPopUp.DoAllowCloseWindow();
  }

	#endregion METHODS
}
