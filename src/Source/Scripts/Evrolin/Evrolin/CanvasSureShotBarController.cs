/*
 * Shows and hides the parts of a bar display and writes its three labels through TextController.
 * Turning on the middle, left or right part also turns on the bar. Turning one of them off leaves
 * the bar as it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasSureShotBarController : MonoBehaviour {

	[SerializeField] private GameObject BarObject;
	[SerializeField] private GameObject MiddleObject;
	[SerializeField] private GameObject LeftObject;
	[SerializeField] private GameObject RightObject;

	[SerializeField] private Text middleText;
	[SerializeField] private Text leftText;
	[SerializeField] private Text rightText;

	private Image barImage;

	private void Awake () {
		// The left part starts hidden; the bar object itself is not changed here.
		SetLeftObject (false);
		barImage = BarObject.GetComponent<Image> ();
	}

	public void ChangeMiddleText (string newText) {
		TextController.instance.WriteText (middleText, newText);
	}

	public void ChangeLeftText (string newText){
		TextController.instance.WriteText (leftText, newText);
	}

	public void ChangeRightText (string newText) {
		TextController.instance.WriteText (rightText, newText);
	}

	public void SetMiddleObject (bool newState) {
		if (newState) {
			BarObject.SetActive (true);
		}
		MiddleObject.SetActive (newState);
	}

	public void SetRightObject (bool newState) {
		if (newState) {
			BarObject.SetActive (true);
		}
		RightObject.SetActive (newState);
	}

	public void SetLeftObject (bool newState) {
		if (newState) {
			BarObject.SetActive (true);
		}
		LeftObject.SetActive (newState);
	}

	public void SetBarObject (bool newState) {
		BarObject.SetActive (newState);
	}

	public void SetAllObjects (bool newState) {
		BarObject.SetActive (newState);
		LeftObject.SetActive (newState);
		MiddleObject.SetActive (newState);
		RightObject.SetActive (newState);
	}

	/// <summary>
	/// Switches only the Image component and leaves the bar object active, unlike SetBarObject.
	/// </summary>
	public void SetBarImage (bool newState) {
		barImage.enabled = newState;
	}
}
