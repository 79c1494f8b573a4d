/*
 * Saves a PNG of the game view when its context-menu item is used, also in edit mode through
 * ExecuteInEditMode, scaled by resolutionMultiplier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;

[ExecuteInEditMode]
public class Screenshotter : MonoBehaviour
{
	[SerializeField] private int resolutionMultiplier = 1;
	private string fileName;


	[ContextMenu("Take Screenshot!")]
	private void TakeShot()
    {
		Debug.Log("Taking screenshot...");
		StartCoroutine(ScreenshotProcedure());
    }

	/// <summary>
	/// The name carries a timestamp to the second, so two shots in the same second share a name.
	/// The log waits for end of frame because the capture is written then.
	/// </summary>
	private IEnumerator ScreenshotProcedure()
    {
		fileName = string.Format("Screenshot_{0}.png", System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
		ScreenCapture.CaptureScreenshot(fileName, resolutionMultiplier);
		yield return new WaitForEndOfFrame();
		Debug.Log("File \"" + fileName + "\" saved!");
	}
}
