/*
 * Shows a persistent, single-instance error overlay. A show call fills the title and message,
 * places the spinner, can mute sound, and activates the object. Each activation runs PaintBG,
 * which renders the cameras once into a quarter-size texture, shows it as a frozen background and
 * then disables those cameras. Hiding re-enables the saved cameras, can restore sound and
 * deactivates the object, so each show needs a matching hide to bring the scene back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ErrorMessageController : MonoBehaviour {
	public static ErrorMessageController instance;

	[SerializeField] public bool test;
	[SerializeField] GameObject ErrorMessage;
	[SerializeField] GameObject ErrorWindow;
	[SerializeField] GameObject AnimatedCircle;

	[SerializeField] Text errorTitle;
	[SerializeField] Text errorText;
	[SerializeField] Text errorSingleText;

	[SerializeField] Image backgroundImage;
    [SerializeField] Image errorWindowBg;

    int screenWidth;
	int screenHeight;
	int i;
	int allCamerasBKPLength;
	bool backedUpCameras;
	bool colorChanger;

	/// <summary>
	/// Cameras that PaintBG disabled, kept so ErrorMessageHide can turn them back on; it holds ten
	/// entries.
	/// </summary>
	Camera[] allCamerasBKP = new Camera[10];
	Sprite spriteTemp;
	Rect rectTemp;
	RectTransform animatedCircleRT;
	GameObject myGameObject;
	Texture2D screenshot;
	RenderTexture rt;

    void Awake() {
		// The first instance survives scene loads and any later duplicate destroys itself before
		// reaching DontDestroyOnLoad.
		if (instance == null){
			instance = this;
		}else{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		myGameObject = gameObject;
					
        // A 1920x1080 screen gives a 480x270 capture. The sprite wraps the screenshot texture, so
        // later ReadPixels and Apply calls update it without building a new sprite.
        screenWidth = Screen.width / 4;
        screenHeight = Screen.height / 4;

		rectTemp = new Rect(0, 0, screenWidth, screenHeight);

        rt = new RenderTexture(screenWidth, screenHeight, 24);
		screenshot = new Texture2D(screenWidth, screenHeight, TextureFormat.RGB24, false);
		spriteTemp = Sprite.Create(screenshot, rectTemp, Vector2.zero);

		animatedCircleRT = AnimatedCircle.GetComponent<RectTransform>();
    }

    void Start() {
		myGameObject.SetActive(false);
    }

    void OnEnable() {
		// Every activation starts a new capture. The coroutine belongs to this object, so
		// deactivating the object stops it.
		StartCoroutine(PaintBG());
    }

    public void DeleteGameObject() {
		Destroy(gameObject);
	}

	public void ErrorMessageShow() {
		ErrorMessageShow(null, null);
	}
	public void ErrorMessageShow(string message) {
		ErrorMessageShow(null, message);
	}
	public void ErrorMessageShow(string title, string message) {
		ErrorMessageShow(title, message, true);
	}
    public void ErrorMessageShow(string title, string message, bool turnSoundOff) {
        ErrorMessageShow(title, message, turnSoundOff, true);
    }

    public void ErrorMessageShow(string title, string message, bool turnSoundOff, bool withAnimatedCircle) {
        if (title != null) {
			TextController.instance.WriteText(errorTitle, title);
		}
		if (message != null){
			TextController.instance.WriteText(errorText, message);
		}

		// With no text at all, the window background is hidden and the spinner is centred on its
		// own. Otherwise the spinner is anchored bottom-centre, 100 units lower.
		if (title == null && message == null) {
			errorWindowBg.enabled = false;
			animatedCircleRT.anchorMin = new Vector2(0.5f, 0.5f);
			animatedCircleRT.anchorMax = new Vector2(0.5f, 0.5f);
			animatedCircleRT.sizeDelta = Vector2.zero;
			animatedCircleRT.anchoredPosition = Vector2.zero;

        } else {
            errorWindowBg.enabled = true;

            animatedCircleRT.anchorMin = new Vector2(0.5f, 0);
			animatedCircleRT.anchorMax = new Vector2(0.5f, 0);
			animatedCircleRT.sizeDelta = Vector2.zero;
			animatedCircleRT.anchoredPosition = new Vector2(0, -100);
		}

		if (turnSoundOff){
			TurnAudioOff();
		}
        AnimatedCircle.SetActive(withAnimatedCircle);
        // Activating the object triggers OnEnable, which starts PaintBG.
        myGameObject.SetActive(true);
		SetErrorMessageActive(true);
	}
	public void ErrorMessageHide() {
		ErrorMessageHide(true);
	}
	public void ErrorMessageHide(bool turnSoundOn) {
		// Cameras are restored only if a capture disabled them. Clearing the flag lets the next
		// show capture again.
		if (backedUpCameras){
			backedUpCameras = false;

			for (i = 0; i < allCamerasBKPLength; ++i) {
				allCamerasBKP[i].enabled = true;
			}
		}
		if (turnSoundOn){
			TurnAudioOn();
		}
		myGameObject.SetActive(false);
		SetErrorMessageActive(false);
	}

	/// <summary>
	/// Hides the overlay after the given delay, with sound turned back on.
	/// </summary>
	IEnumerator TurnOff(float time) {
		yield return new WaitForSeconds(time);
		ErrorMessageHide();
	}

	void SetErrorMessageActive(bool newState) {
		ErrorMessage.SetActive(newState);
	}

	void TurnAudioOn() {
		// The null check lets the overlay work when no SoundController exists.
		if (SoundController.instance){
			SoundController.instance.ShowingAd(false);
		}
	}

	void TurnAudioOff() {
		if (SoundController.instance){
			SoundController.instance.ShowingAd(true);
		}
	}

	IEnumerator PaintBG() {
        backgroundImage.enabled = false;
        ErrorWindow.SetActive(false);
        // The old background and the window are hidden first, and the capture waits until this
        // frame has finished rendering.
        yield return new WaitForEndOfFrame();

		if (backedUpCameras == false){
			backedUpCameras = true;

			allCamerasBKPLength = Camera.allCameras.Length;
			
			// Every camera draws into the same rt and each read overwrites screenshot, so the
			// result is rt after the last camera has drawn.
			for (i = 0; i < allCamerasBKPLength; ++i) {
				allCamerasBKP[i] = Camera.allCameras[i];

				allCamerasBKP[i].targetTexture = rt;
				allCamerasBKP[i].Render();
				
				RenderTexture.active = rt;
				screenshot.ReadPixels(rectTemp, 0, 0);
				allCamerasBKP[i].targetTexture = null;
				RenderTexture.active = null;
			}

			// Cameras are disabled only after all of them have been captured, leaving the frozen
			// image in place of live rendering.
			for (i = 0; i < allCamerasBKPLength; ++i) {
				allCamerasBKP[i].enabled = false;
			}

			// Apply uploads the read pixels, so the sprite shows the new capture.
			screenshot.Apply();

			backgroundImage.sprite = spriteTemp;
			backgroundImage.enabled = true;
		}
		ErrorWindow.SetActive(true);
		SetErrorMessageActive(true);
	}
	public bool GetIsActive() {
		return myGameObject.activeSelf;
	}
}
