/*
 * Opens the game's store page through a market: URL when the rate button's action runs.
 */
using UnityEngine;

public class ButtonRateMenuLevel : MonoBehaviour {

	void Awake () 
	{
	}

	public void ButtonRateAction ()
	{
        Application.OpenURL("market://details?id=com.Belvivex.GrandShooter");
	}
}
