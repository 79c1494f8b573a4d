/*
 * Persistent singleton that loads, applies and stores the user's resolution, frame rate, vsync,
 * vibration and language settings. Awake keeps the first instance and destroys any later copies.
 * It reads the game version from the UserConfigAsset resource, applies each stored setting, and
 * writes a default wherever a key is missing. Start compares the stored version with that value to
 * set the first-run and updated flags. The menu methods Next, Previous and Change move a counter
 * in the matching *Temp field. They reduce it with modulo to a valid option, then apply it and
 * write it to prefs immediately.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UserConfigController : MonoBehaviour
{
	#region Variables
	public enum CameraAspectRatio
	{
		Aspect16by9,
		Aspect16by10,
		Aspect4by3
	};

	public CameraAspectRatio cameraAspectRatio;

	/// <summary>
	/// Height cap for the first-run base resolution; width is scaled by the same ratio.
	/// </summary>
	private Vector2 maxResolution = new Vector2(1280, 720);

	/// <summary>
	/// Order matches the CFG_Language index written by SetLanguage: 0 English, 1 Portuguese, 2
	/// Simplified Chinese, 3 Traditional Chinese, and so on up to 8 German.
	/// </summary>
	private string[] _languagesNames = new string[] {
		"ENGLISH", 
		"PORTUGUÊS BR",
		"中文(简体)",
		"中文(繁體)",
		"ROMÂNESC",
		"ESPAÑOL",
		"العربية",
		"FRANÇAIS",
		"DEUTSCH"};

	/// <summary>
	/// Stays 0 when the UserConfigAsset resource is not found.
	/// </summary>
	private float _lastGameVersion;

	private bool firstTime; // this variable will verify if this is the first time that game is running on the machine 

	private bool gameUpdated;

	private int widthCurrent;
	private int heightCurrent;
	/// <summary>
	/// Index into screenWidths and screenHeights: 0 is the base size, 1 is half and 2 is a third.
	/// </summary>
	private int videoResolutionStage;
	private int resolutionTemp;

	private int frameRateTarget;
	/// <summary>
	/// Cycling counter that FrameRateChange reduces mod 3 to pick 120, 45 or 30.
	/// </summary>
	private int frameRateTemp;

	private int vsyncCount;
	/// <summary>
	/// Counter whose parity gives the vsync setting; it is seeded from the stored value.
	/// </summary>
	private int vsyncTemp;
	
	private int vibrate;
	/// <summary>
	/// Counter whose parity gives the vibrate setting.
	/// </summary>
	private int vibrateTemp;

	private int intTemp;

	/// <summary>
	/// Ratio that scales the screen width by the same factor as the capped height on first run.
	/// </summary>
	private float proportionCalculation;

	private int[] screenWidths;
	private int[] screenHeights;

	public float LastGameVersion
	{
		get {return _lastGameVersion;}
		set {_lastGameVersion = value;}
	}

	public static UserConfigController instance;
    #endregion

	#region Getters and Setters
	public string[] languagesNames
	{
		get
		{
			return _languagesNames;
		}
	}
	#endregion

	#region Unity methods
	private void Awake ()
	{
		//Check if instance already exists
		if (instance == null)
			//if not, set instance to this
			instance = this;
		//If instance already exists and it's not this:
		else if (instance != this)
		{
			//Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance.
			Destroy(gameObject);
			// Returning here keeps a duplicate from applying settings or starting coroutines
			// before it is destroyed.
			return;
		}
		
		//Sets this to not be destroyed when reloading scene
		DontDestroyOnLoad(gameObject);

		var userConfigAsset = Resources.Load<UserConfigAsset>("UserConfigAsset");

		if (userConfigAsset != null)
			LastGameVersion = userConfigAsset.lastGameVersion;

		SetScreenProperties();
		SetFrameRate();
		SetVsync();
		SetVibrate();
		SetLanguage();
		UndoEditorFeaturesOnly();
		// The coroutine only waits one frame and does nothing else.
		StartCoroutine(DelayedStartFacebook());
	}

	private void Start ()
	{
		// Assumes CloudSaveController.instance was already set in its own Awake.
		CloudSaveController.instance.InitializeGooglePlayGames(); 

		Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);

		// Runs after Awake so that _lastGameVersion has already been loaded from the asset.
		CheckGameVersion();
	}
	#endregion

	#region Methods
	public void DeleteGameObject (){
		Destroy(gameObject);
	}

	IEnumerator DelayedStartFacebook () {
		yield return null;
	}
		
	/// <summary>
	/// There are three outcomes. With no key, it marks first run, sends the analytics start event
	/// and stores the version. A lower stored version is replaced and marks the game as updated;
	/// for example, stored 1.2 and asset 1.3 give gameUpdated true and store 1.3. An equal or
	/// higher stored version leaves gameUpdated false.
	/// </summary>
	void CheckGameVersion(){
		// cheking if player has configurations data on player prefs 
		// this data are generated and saved automatically one time
		if(PlayerPrefs.HasKey ("CFG_DeviceGameVersion")){
			//prefs: Device game version is smaller than game version? Game has been updated and should be set for updated
			if (PlayerPrefsEncrypted.GetFloat ("CFG_DeviceGameVersion") < _lastGameVersion) {
				PlayerPrefsEncrypted.SetFloat ("CFG_DeviceGameVersion", _lastGameVersion);
				gameUpdated = true;
			} else
				gameUpdated = false;

		}else{
			firstTime = true;
			AnalyticsController.instance.Event_RaisedProgress(AnalyticsController.ProgressionStatus.Start, 0);
			PlayerPrefsEncrypted.SetFloat ("CFG_DeviceGameVersion", _lastGameVersion);
		}
	}

	public bool GetFirstTime(){
		return firstTime;
	}

	public bool GetGameUpdated(){
		return gameUpdated;
	}

	public float GetLastGameVersion(){
		return _lastGameVersion;
	}

	/// <summary>
	/// On first run a 1920x1080 screen gives proportion 720/1080. That yields heights [720, 360,
	/// 240] and width 1280, so widths [1280, 640, 426]. Later runs read the stored base sizes and
	/// skip the scaling.
	/// </summary>
	public void SetScreenProperties(){
		screenWidths = new int[3];
		screenHeights = new int[3];

		if(!PlayerPrefs.HasKey ("CFG_ScreenHeight")){ //  priority, always check height
			if(Screen.height > maxResolution.y){
				proportionCalculation = maxResolution.y/Screen.height;
				screenHeights[0] = (int)maxResolution.y;
			}else{
				screenHeights[0] = Screen.height;
				proportionCalculation = 1;
			}

			PlayerPrefs.SetInt ("CFG_ScreenHeight", screenHeights[0]);

		}else{
			screenHeights[0] = PlayerPrefs.GetInt("CFG_ScreenHeight");
			proportionCalculation = 1;
		}			

		// Integer division truncates, so an odd base size loses its remainder.
		screenHeights[1] = Mathf.Abs((int)screenHeights[0]/2);
		screenHeights[2] = Mathf.Abs((int)screenHeights[0]/3);

		if(PlayerPrefs.HasKey("CFG_HeightCurrent")){
			heightCurrent = PlayerPrefs.GetInt ("CFG_HeightCurrent");
		}else{			
			heightCurrent = screenHeights[0];
			PlayerPrefs.SetInt ("CFG_HeightCurrent", heightCurrent);
		}

		if(!PlayerPrefs.HasKey ("CFG_ScreenWidth")){

			screenWidths[0] = (int)(Screen.width * proportionCalculation);

			PlayerPrefs.SetInt("CFG_ScreenWidth", screenWidths[0]);							
		}else{
			screenWidths[0] = PlayerPrefs.GetInt("CFG_ScreenWidth");
		}			

		screenWidths[1] = Mathf.Abs((int)screenWidths[0]/2);
		screenWidths[2] = Mathf.Abs((int)screenWidths[0]/3);

		if(PlayerPrefs.HasKey("CFG_WidthCurrent")){
			widthCurrent = PlayerPrefs.GetInt ("CFG_WidthCurrent");		
		}else{			
			widthCurrent = screenWidths[0];
			PlayerPrefs.SetInt ("CFG_WidthCurrent", widthCurrent);
		}

		// 0 selects full-resolution mipmaps for all textures.
		QualitySettings.masterTextureLimit = 0; //  texture high definition

		if(PlayerPrefs.HasKey ("CFG_VideoResolution")){
			videoResolutionStage = PlayerPrefs.GetInt("CFG_VideoResolution");
		}else{
			videoResolutionStage = 0; //  pc full resolution
		}

		// Applies the stage and writes the stage and the current size back to prefs.
		VideoResolutionChange();
	}

	/// <summary>
	/// Ratios above 1.7 map to 16:9 and ratios below 1.4 map to 4:3. Only a ratio exactly equal to
	/// 1.6f maps to 16:10, so values such as 1.5 or 1.6000001 fall through to the 16:9 default.
	/// </summary>
	public CameraAspectRatio GetAspectRatio (Camera cameraTarget){
		float screenRatio = cameraTarget.aspect;

		if (screenRatio > 1.7f) // 16 by 9
		{
			return CameraAspectRatio.Aspect16by9;
		}
		else if (screenRatio == 1.6f) // 16 by 10
		{
			return CameraAspectRatio.Aspect16by10;
		}
		else if (screenRatio < 1.4f) // 4 by 3
		{
			return CameraAspectRatio.Aspect4by3;
		}

		return CameraAspectRatio.Aspect16by9;
	}

	void SetFrameRate(){
		if(PlayerPrefs.HasKey ("CFG_FrameRateTarget")){
			frameRateTarget = PlayerPrefs.GetInt("CFG_FrameRateTarget");
		}else{
			frameRateTarget = 120;
			PlayerPrefs.SetInt("CFG_FrameRateTarget", frameRateTarget);
		}

		// A stored value outside 120, 60, 45 and 30 leaves frameRateTemp at its previous value,
		// but the raw value is still applied below.
		switch(frameRateTarget){
		case 60:
		case 120:
			frameRateTemp = 0;
			break;
		case 45:
			frameRateTemp = 1;
			break;
		case 30:
			frameRateTemp = 2;
			break;
		}

		Application.targetFrameRate = frameRateTarget;
	}

	void SetVsync(){
		if(PlayerPrefs.HasKey ("CFG_Vsync")){
			vsyncCount = PlayerPrefs.GetInt ("CFG_Vsync");
		}else{
			// A vSyncCount of 1 syncs to every vertical blank.
			vsyncCount = 1; // FrameRate will be 60
			PlayerPrefs.SetInt("CFG_Vsync", vsyncCount);
		}

		vsyncTemp = vsyncCount;

		QualitySettings.vSyncCount = vsyncCount;
	}

	void SetVibrate(){
		if(PlayerPrefs.HasKey ("CFG_Vibrate")){
			vibrate = PlayerPrefsEncrypted.GetInt("CFG_Vibrate");
		}else{
			vibrate = 0;
			PlayerPrefsEncrypted.SetInt("CFG_Vibrate", vibrate);
		}
			
		vibrateTemp = vibrate;
	}

	/// <summary>
	/// Toggles by parity: from 0, the counter becomes 1 and vibrate becomes 1, so the device
	/// vibrates as feedback. Turning vibration off does not vibrate.
	/// </summary>
	public void ChangeVibrate(){		
		vibrateTemp = vibrateTemp + 1;
		vibrate = vibrateTemp % 2;

		PlayerPrefsEncrypted.SetInt ("CFG_Vibrate", vibrate);

		if (vibrate == 1) {
			Handheld.Vibrate ();
		}
	}

	public int GetVibrate(){
		return vibrate;
	}

	/// <summary>
	/// Re-reads the stored stage, so it reflects the last VideoResolutionChange.
	/// </summary>
	public int GetVideoResolutionStage(){
		videoResolutionStage = PlayerPrefs.GetInt("CFG_VideoResolution", 0);
		return videoResolutionStage;
	}

	/// <summary>
	/// The modulo keeps the index in 0..2, so a stage of 3 from VideoResolutionPrevious wraps to 0.
	/// SetScreenProperties must have filled the arrays first.
	/// </summary>
	void VideoResolutionChange(){

		resolutionTemp = videoResolutionStage % screenWidths.Length;
		Screen.SetResolution (screenWidths [resolutionTemp], screenHeights [resolutionTemp], true); 

		PlayerPrefs.SetInt ("CFG_VideoResolution", resolutionTemp);
		PlayerPrefs.SetInt ("CFG_WidthCurrent", screenWidths [resolutionTemp]);
		PlayerPrefs.SetInt ("CFG_HeightCurrent", screenHeights [resolutionTemp]);
	}

	/// <summary>
	/// Decrements toward the larger sizes and wraps from the full size (0) to a third (2).
	/// </summary>
	public void VideoResolutionNext(){
		videoResolutionStage = PlayerPrefs.GetInt("CFG_VideoResolution", 0);

		if(videoResolutionStage == 0){
			videoResolutionStage = 2;
		}else{
			videoResolutionStage--;
		}

		VideoResolutionChange ();
	}		

	/// <summary>
	/// Increments toward the smaller sizes; VideoResolutionChange wraps 3 back to 0.
	/// </summary>
	public void VideoResolutionPrevious(){
		videoResolutionStage = PlayerPrefs.GetInt("CFG_VideoResolution", 0);

		videoResolutionStage++;

		VideoResolutionChange ();
	}

	/// <summary>
	/// Falls back to the field only when the pref is absent.
	/// </summary>
	public int GetWidthCurrent(){
		return PlayerPrefs.GetInt ("CFG_WidthCurrent", widthCurrent);
	}

	public int GetHeightCurrent(){
		return PlayerPrefs.GetInt ("CFG_HeightCurrent", heightCurrent);
	}		

	void FrameRateChange(){
		// Abs guards against a negative counter before the modulo, so any counter value maps to
		// one of the three targets.
		switch(Mathf.Abs(frameRateTemp) % 3){
		case 0:
			frameRateTarget = 120;
			break;
		case 1:
			frameRateTarget = 45;
			break;
		case 2:
			frameRateTarget = 30;
			break;
		}

		PlayerPrefs.SetInt("CFG_FrameRateTarget", frameRateTarget);
		Application.targetFrameRate = frameRateTarget;
	}

	/// <summary>
	/// Counts down from 2 to 0 and wraps to 2; a large counter left by FrameRatePrevious still maps
	/// correctly through the modulo.
	/// </summary>
	public void FrameRateNext(){
		if(frameRateTemp == 0){
			frameRateTemp = 2;
		}else{
			frameRateTemp--;
		}

		FrameRateChange();
	}		

	public void FrameRatePrevious(){
		frameRateTemp++;

		FrameRateChange();
	}
	/// <summary>
	/// A stored 120 is reported as 60.
	/// </summary>
	public int GetFrameRateTarget(){
		intTemp = PlayerPrefs.GetInt("CFG_FrameRateTarget", frameRateTarget);

		if(intTemp == 120){
			intTemp = 60;
		}

		return intTemp;
	}

	public int GetVsync(){
		return PlayerPrefs.GetInt ("CFG_Vsync", vsyncCount);
	}

	public bool GetVsyncOn(){
		return (GetVsync() == 0) ? false : true;
	}

	/// <summary>
	/// The counter starts at the stored value, so the first call flips it; for example, stored 1
	/// becomes 2 % 2 = 0.
	/// </summary>
	public void ChangeVsync(){
		vsyncTemp++;
		vsyncCount = (Mathf.Abs(vsyncTemp)) % 2;

		PlayerPrefs.SetInt("CFG_Vsync", vsyncCount);
		QualitySettings.vSyncCount = vsyncCount;
	}	

	/// <summary>
	/// Applies the base size but leaves CFG_VideoResolution and the current width and height prefs
	/// unchanged, so their getters keep returning the earlier stage.
	/// </summary>
	public void ResetToDefault(){		
		Screen.SetResolution (PlayerPrefs.GetInt ("CFG_ScreenWidth", screenWidths [0]),
			PlayerPrefs.GetInt ("CFG_ScreenHeight", screenHeights [0]), true); 		
	}

	/// <summary>
	/// Runs only while no language is stored. It maps the system language to a _languagesNames
	/// index, and any unlisted language gets 0.
	/// </summary>
	void SetLanguage(){
		if(!PlayerPrefs.HasKey("CFG_Language")){
			
			Debug.Log ("Switching to system language: " + Application.systemLanguage);

			switch (Application.systemLanguage) {
			case SystemLanguage.Portuguese:
				PlayerPrefsEncrypted.SetInt ("CFG_Language", 1);
				break;
			case SystemLanguage.ChineseTraditional:
				PlayerPrefsEncrypted.SetInt ("CFG_Language", 3);
				break;
			case SystemLanguage.ChineseSimplified:
			case SystemLanguage.Chinese:
				PlayerPrefsEncrypted.SetInt ("CFG_Language", 2);
				break;
			case SystemLanguage.Romanian:
				PlayerPrefsEncrypted.SetInt ("CFG_Language", 4);
				break;
			case SystemLanguage.Spanish:
				PlayerPrefsEncrypted.SetInt ("CFG_Language", 5);
				break;
			case SystemLanguage.Arabic:
				PlayerPrefsEncrypted.SetInt ("CFG_Language", 6);
				break;
			case SystemLanguage.French:
				PlayerPrefsEncrypted.SetInt ("CFG_Language", 7);
				break;
			case SystemLanguage.German:
				PlayerPrefsEncrypted.SetInt ("CFG_Language", 8);
				break;
			default:
				PlayerPrefsEncrypted.SetInt ("CFG_Language", 0);
				break;
			}
		}
	}

	public void ChangeLanguage (int languageIndex){
		PlayerPrefsEncrypted.SetInt ("CFG_Language", languageIndex);

		// Persistent objects are reset before the reload so they come back with the new language.
		MasterController.instance.ResetAllDontDestroyGameObjects();

		SceneManager.LoadScene ("Menu");		
	}

	public void ChangeLanguageAndApply (int languageIndex){
		PlayerPrefsEncrypted.SetInt ("CFG_Language", languageIndex);

		MasterController.instance.ResetAllDontDestroyGameObjects();

		SceneManager.LoadScene ("MissionSelect");		
	}

	public int GetCurrentLanguage(){
		return PlayerPrefsEncrypted.GetInt ("CFG_Language", 0);
	}

	/// <summary>
	/// Sets features that alter the experience to default normal
	/// </summary>
	private void UndoEditorFeaturesOnly ()
	{
		// Called from every surviving Awake, so the flag is cleared at each launch.
		PlayerPrefsEncrypted.SetInt("CFG_ScreenCaptureActive", 0);
	}
	#endregion
}
