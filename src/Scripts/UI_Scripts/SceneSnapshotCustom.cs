/*
 * Captures the main camera into a half-screen texture and uses it as a frozen backdrop while the
 * live scene is torn down. PaintBG must run first: it fills the two images passed in and keeps
 * references to them and to the camera list. AnimateColorToBW then uses those to disable the
 * captured cameras, destroy scenario objects and fade the first image in over the second. Both
 * report completion through their callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SceneSnapshotCustom : MonoBehaviour
{
	private Camera cameraEnvironment;
	private Camera cameraSkybox;
	private const bool saveSnapshotAtAssetsFolder = false;
	private bool backedUpCameras;
	private float t;
	private float timeTemp;
	private float floatTemp;
	private int i;
	private int screenWidth;
	private int screenHeight;
	private GameObject SkyboxObj;
	private GameObject ScenarioLoaderObj;
	private Image backgroundImageRef;
	private Image backgroundImageColoredRef;
	private List<Camera> targetCameras = new List<Camera>();
	private RenderTexture rt;
	private Texture2D screenshot;
	private Sprite spriteTemp;
	private Rect rectTemp;
	private LayerMask layerOriginal;
	private LayerMask layerScreenshot;
	public enum ScreenshotType
	{
		Environment,
	}




	private void Awake()
	{
		// The background image is moved to the UI layer for the capture; its previous layer is
		// kept in layerOriginal.
		layerScreenshot = LayerMask.NameToLayer("UI");

		// A 1920x1080 screen gives a 960x540 capture.
		screenWidth = Screen.width / 2;
		screenHeight = Screen.height / 2;
		rectTemp = new Rect(0, 0, screenWidth, screenHeight);

		cameraEnvironment = Camera.main;
	}






	public IEnumerator PaintBG(System.Action<bool> callback, Image backgroundImage, Image backgroundImageColored, ScreenshotType screenshotType)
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
			
			rt = new RenderTexture(screenWidth, screenHeight, 24);
			screenshot = new Texture2D(screenWidth, screenHeight, TextureFormat.RGB24, false);

			yield return null;

			if (screenshotType == ScreenshotType.Environment)
			{
				targetCameras.Clear();
				targetCameras.Add(cameraEnvironment);
			}





			// Each camera renders into the same texture and is read back in full, so the last one
			// read ends up in the sprite; with the Environment type that is only the main camera.
			for (i = 0; i < targetCameras.Count; i++)
			{
				targetCameras[i].targetTexture = rt;
				targetCameras[i].Render();
				RenderTexture.active = rt;
				screenshot.ReadPixels(rectTemp, 0, 0);
				targetCameras[i].targetTexture = null;
				RenderTexture.active = null;
			}


			screenshot.Apply();
			spriteTemp = Sprite.Create(screenshot, rectTemp, new Vector2(0, 0));
			backgroundImage.sprite = spriteTemp;
			backgroundImageColored.sprite = spriteTemp;

			// Stored for AnimateColorToBW, which takes no image parameters.
			backgroundImageColoredRef = backgroundImageColored;
			backgroundImageRef = backgroundImage;

			yield return null;
			callback(true);
		}
		else
		{
			callback(false);
		}
	}






	public IEnumerator AnimateColorToBW(System.Action<bool> callback, float newTime)
	{
		backgroundImageColoredRef.color = Color.white;
		backgroundImageColoredRef.enabled = true;
		// The plain image starts fully transparent over the colored one, and its alpha rises to 1
		// in the loop below.
		backgroundImageRef.color = new Color(1, 1, 1, 0);
		backgroundImageRef.enabled = true;

		floatTemp = 0;




		// Disables one captured camera per frame.
		for (i = 0; i < targetCameras.Count; i++)
		{
			targetCameras[i].enabled = false;
			yield return null;
		}
		// The scenario is unloaded, live scene objects are destroyed by name and the player is
		// hidden, so the captured backdrop stands in for them.
		ScenarioLoaderObj = GameObject.Find("ScenarioLoader");
		if (ScenarioLoaderObj)
		{
			ScenarioLoaderObj.GetComponent<ScenarioLoader>().UnloadScenario();
		}
		MasterController.instance.LookAtTargetPLAY.enabled = false;
		cameraEnvironment.transform.SetParent(null);
		Destroy(GameObject.Find("Static"));
		Destroy(GameObject.Find("Moveable"));
		Destroy(GameObject.Find("CutsceneObjects"));
		Destroy(GameObject.Find("Spawners"));
		Destroy(GameObject.Find("SkyboxCube"));
		Destroy(GameObject.Find("NullParentController"));
		MasterController.instance.TargetRealtimeFollow.SetTrackedObject(MasterController.instance.TargetRealtimeFollow.gameObject);
		MasterController.instance.EnemyPooler.DestroyPopulated();
		MasterController.instance.HostagePooler.DestroyPopulated();
		MasterController.instance.PlayerCharacter.gameObject.SetActive(false);
		
		
		
		
		// Alpha is taken before t advances, so the first frame shows 0; with newTime 1 at 60 fps t
		// grows about 0.0167 a frame and Lerp reaches 1 after about 60 frames.
		while (floatTemp < 1.0f)
		{
			floatTemp = Mathf.Lerp(0, 1, t);
			t += Time.unscaledDeltaTime / newTime;
			backgroundImageRef.color = new Color(1, 1, 1, floatTemp);
			yield return null;
		}
		callback(true);
		yield return null;
	}
}
