/*
 * Each frame, after updates, copies another image's fill amount onto this one; inverted, a source
 * of 0.3 gives 0.7.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Image))] 
public class CopyImageFillAmount : MonoBehaviour {

	[SerializeField] private bool inverted;
	[SerializeField] private Image sourceImage;
	private Image myImage;

	private void Awake () {
		myImage = GetComponent<Image> ();
	}

	private void LateUpdate () {
		if (inverted) {
			myImage.fillAmount = 1 - sourceImage.fillAmount;
		} else {
			myImage.fillAmount = sourceImage.fillAmount;
		}
	}
}
