/*
 * Freezes the current view behind UI: PaintBG renders every enabled camera into a texture a third
 * of the screen size, shows it as a sprite on two images and switches those cameras off. The
 * backedUpCameras flag makes a second PaintBG report false until Active(false) restores the
 * image's layer, clears the camera list and swaps the otherObj clone back for the original.
 * BackedUpCamerasActive turns the saved cameras on or off; since Active(false) clears that list,
 * it only has an effect when called before it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SceneSnapshot : MonoBehaviour
{
	[SerializeField] private bool turnOffCamerasImmediate;
	[SerializeField] private List<Camera> otherCameras = new List<Camera>();
	[SerializeField] private Image backgroundImage;
	[SerializeField] private Image backgroundImageColored;
	[SerializeField] private Camera cameraUIEvents;
	[SerializeField] private Transform cameraUITransform;
	[SerializeField] private Transform otherObjsFather;
	[SerializeField] private GameObject otherObj;
	/// <summary>
	/// Set once a capture has run; keeps PaintBG from running twice.
	/// </summary>
	private bool backedUpCameras;
	private int i;
	private int screenWidth;
	private int screenHeight;
	private int allCamerasBKPLength;
	private List<Camera> allCamerasBKP = new List<Camera>();
	private RenderTexture rt;
	private Texture2D screenshot;
	private Sprite spriteTemp;
	private Rect rectTemp;
	private LayerMask layerOriginal;
	private LayerMask layerScreenshot;
	private List<LayerMask> otherObjsLayers = new List<LayerMask>();
	private GameObject objTemp;




	private void Awake()
	{
		layerScreenshot = LayerMask.NameToLayer("Default");
		// Integer division, so a 1920x1080 screen gives a 640x360 capture.
		screenWidth = Screen.width / 3;
		screenHeight = Screen.height / 3;
		rectTemp = new Rect(0, 0, screenWidth, screenHeight);
	}






	public IEnumerator PaintBG(System.Action<bool> callback)
	{
		if (!backedUpCameras)
		{
			backgroundImage.gameObject.SetActive(true);
			backgroundImage.sprite = null;
			backgroundImageColored.sprite = null;
			backgroundImage.enabled = false;
			backgroundImageColored.enabled = false;

			layerOriginal = backgroundImage.gameObject.layer;
			backgroundImage.gameObject.layer = layerScreenshot;

			// Disabled before the frame wait so that Camera.allCameras, which lists only enabled
			// cameras, leaves the UI event camera out of the capture.
			if (cameraUIEvents)
			{
				cameraUIEvents.enabled = false;
			}

			rt = new RenderTexture(screenWidth, screenHeight, 24);
			screenshot = new Texture2D(screenWidth, screenHeight, TextureFormat.RGB24, false);

			yield return new WaitForEndOfFrame();

			backedUpCameras = true;
			allCamerasBKPLength = Camera.allCameras.Length;

			if (otherObj)
			{
				otherObj.SetActive(false);

				// The original is hidden and a clone on the screenshot layer is made under
				// otherObjsFather; the clone stays hidden until the capture is done, so it is not
				// in the snapshot.
				objTemp = Instantiate(otherObj, otherObjsFather);
				objTemp.layer = layerScreenshot;
				objTemp.transform.localScale = Vector3.one;
				objTemp.SetActive(false);
			}




			// Each camera renders into the same texture and the whole rectangle is read back every
			// time, so the pixels read after the last camera are what the sprite shows.
			for (i = 0; i < allCamerasBKPLength; i++)
			{
				allCamerasBKP.Add(Camera.allCameras[i]);
				allCamerasBKP[i] = Camera.allCameras[i];
				allCamerasBKP[i].targetTexture = rt;
				allCamerasBKP[i].Render();
				RenderTexture.active = rt;
				screenshot.ReadPixels(rectTemp, 0, 0);
				allCamerasBKP[i].targetTexture = null;
				RenderTexture.active = null;
			}

			for (i = 0; i < allCamerasBKPLength; i++)
			{
				allCamerasBKP[i].enabled = false;
			}
			
			screenshot.Apply();

			if (cameraUIEvents)
			{
				cameraUIEvents.enabled = true;
			}

			if (otherObj)
			{
				objTemp.SetActive(true);
			}

			spriteTemp = Sprite.Create(screenshot, rectTemp, new Vector2(0, 0));
			backgroundImage.sprite = spriteTemp;
			backgroundImageColored.sprite = spriteTemp;
			backgroundImage.enabled = true;
			backgroundImageColored.enabled = true;

			// Cameras in otherCameras are switched on again after the loop above disabled every
			// captured one, so they keep drawing over the frozen background.
			if (otherCameras.Count > 0)
			{
				for (i = 0; i < otherCameras.Count; i++)
				{
					otherCameras[i].enabled = true;
				}
			}



			if (otherObj)
			{
				otherObj.SetActive(false);
				objTemp.SetActive(true);
			}


			yield return new WaitForEndOfFrame();
			callback(true);
		}
		else
		{
			callback(false);
		}
	}






	public void Active(bool newState)
	{
		if (newState)
		{
			
		}
		else
		{
			StopAllCoroutines();

			if (cameraUIEvents)
			{
				cameraUIEvents.enabled = false;
			}
			backgroundImage.gameObject.layer = layerOriginal;
			backedUpCameras = false;
			allCamerasBKP.Clear();
			if (otherObj)
			{
				otherObj.SetActive(true);
				Destroy(objTemp);
			}
		}
	}

	public void BackedUpCamerasActive(bool newState)
    {
		allCamerasBKPLength = allCamerasBKP.Count;
		for (i = 0; i < allCamerasBKPLength; i++)
		{
			allCamerasBKP[i].enabled = newState;
		}
		if (newState)
        {
			backgroundImage.enabled = false;
			backgroundImageColored.enabled = false;
		}
	}
}
