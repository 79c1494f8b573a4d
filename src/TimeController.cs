/*
 * Drives a level's cutscene timeline. A Unity Animation on the object found as "Animation Camera"
 * plays the main clip, and the clip's speed is set to 0 or 1 to hold or release it while
 * characters are active. Scene events, fetched by index from the shared MasterController, run as
 * coroutines that spawn enemies or hostages or trigger boss attacks; the active-character count
 * decides when ContinueAnimation may resume the clip. Other methods toggle shooting, the cutscene
 * overlay, UI animations, time scale and camera parenting, and keep two elapsed-time totals:
 * unscaled per level and scaled for gameplay. Start must run before most public methods, since it
 * caches the Animation, animators and camera transform they use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Rendering;

public class TimeController : MonoBehaviour {
	public GameObject mainTimeline;
	public GameObject CameraEnvironment;
	public GameObject CameraUI;
	public GameObject TargetRealtime;
	public GameObject AnimatedCrosshair;
	public GameObject MainCharacter;
	public GameObject CinematicTarges;
	public GameObject CameraCutscene;
	public GameObject[] Spawners;
	/// <summary>
	/// Stored from the inspector; SetInitialFastForward overwrites it at runtime.
	/// </summary>
	[SerializeField] public float initialFastForwardSeconds = 0f;

	public IEnumerator[] Coroutines = new IEnumerator[10];
	public IEnumerator ActualEnemyRoutine;
	private int lastRandom = -1;
	[SerializeField] private int levelID;
	[SerializeField] private int sideMissionLevelID;
	[SerializeField] private GameObject[] CameraCutsceneTargets;
	private int i;
	private int j;
	private int temp1;
	private int temp2;
	private int counter;
	private int scene00Hash;
	private int tempRandom;
	private int lastSceneEventCalled;
	/// <summary>
	/// Starts true. OpenTarges and CutsceneInputControllerOff clear it, CloseTargesFunction and
	/// CutsceneInputControllerOn set it, and CutsceneRolling reports it.
	/// </summary>
	private bool cutsceneRolling = true;
	private bool canPlay1 = false;
	private bool canPlay2 = false;
	private bool breakPauseConditional = false;
	private bool countingTimeGameplay;
	private bool countingTimeOnLevel;
	private float generalTimerForCharacterShooting;
	/// <summary>
	/// Copied into generalTimerForCharacterShooting in Start.
	/// </summary>
	private float defaultGeneralTimerForCharacterShooting = 5f;
	private float tempTimeForShooting;
	private float timeSpentOnLevel;
	private float timeSpentGameplay;
	private Transform cameraEnvironmentTransform;
	private Transform cameraEnvironmentDefaultParent;
	private Animation anim;
	private Animator animatorTemp;
	private Animator animCinematicTarges;
	private Animator animCameraUI;
	private HumanController humanControllerTemp;
	private CutsceneInputController cutsceneInputController;
    private CopyLocationRotation CameraCutsceneCopyLocationRotation;

	void Start () {
		mainTimeline = GameObject.Find("Animation Camera");
		CameraEnvironment = GameObject.Find("Camera Environment");
		cameraEnvironmentTransform = CameraEnvironment.transform;
		// Remembered so ResetCameraCutsceneTarget can put the camera back after
		// CameraCutsceneChangeTargetCamera moves it under another camera.
		cameraEnvironmentDefaultParent = cameraEnvironmentTransform.parent;
		animCinematicTarges = CinematicTarges.GetComponent<Animator>();
		animCameraUI = CameraUI.GetComponent<Animator>();
		cutsceneInputController = mainTimeline.GetComponent<CutsceneInputController>();
		MainCharacter = GameObject.Find("Player");
		// if CameraCutscene is not used, it's discarded
		CameraCutscene = GameObject.Find("CameraCutscene");
		// When no CameraCutscene exists, CameraCutsceneCopyLocationRotation stays null, so
		// CameraCutsceneChangeTarget can only be used in scenes that have one.
		if (CameraCutscene != null) {
			CameraCutsceneCopyLocationRotation = CameraCutscene.GetComponent<CopyLocationRotation>();
		}
		anim = mainTimeline.GetComponent<Animation>();
		generalTimerForCharacterShooting = defaultGeneralTimerForCharacterShooting;
	}

	/// <summary>
	/// Waits for the end of the first frame before adding anything. Unscaled delta keeps slow
	/// motion or a zero timeScale from shrinking the total. The loop exits on the first frame after
	/// the flag is cleared, and each start call runs its own loop on the same total.
	/// </summary>
	IEnumerator CountingTimeOnLevel () {
		yield return new WaitForEndOfFrame();
		while (countingTimeOnLevel){
			timeSpentOnLevel += Time.unscaledDeltaTime;
			yield return null;
		}	
	}

	/// <summary>
	/// Uses scaled delta time, so at timeScale 0.5 one real second adds 0.5, and at timeScale 0
	/// nothing is added.
	/// </summary>
	IEnumerator CountingTimeGamePlay () {
		while (countingTimeGameplay){
			timeSpentGameplay += Time.deltaTime;
			yield return null;
		}
	}


	public float GetTimeSpentOnLevel () {
		return this.timeSpentOnLevel;
	}

	public float GetTimeSpentGameplay (){
		return this.timeSpentGameplay;
	}

	public void StartCountingTimeOnLevel () {
		countingTimeOnLevel = true;
		StartCoroutine(CountingTimeOnLevel());
	}

	public void StopCountingTimeOnLevel () {
		countingTimeOnLevel = false;
	}

	public void StartCountingTimeGamePlay () {
		countingTimeGameplay = true;
		StartCoroutine(CountingTimeGamePlay());
	}
	public void StopCountingTimeGamePlay () {
		countingTimeGameplay = false;
	}
	public void SetInitialFastForward (float secondsToSkip){
		initialFastForwardSeconds = secondsToSkip;
	}
	/// <summary>
	/// A positive act from PlayerLevelController wins. For example, act 3 returns 3, while act 0 or
	/// no instance falls back to the serialized levelID.
	/// </summary>
	public int GetLevelID (){
		if(PlayerLevelController.instance != null && PlayerLevelController.instance.GetCurrentAct() > 0){
			return PlayerLevelController.instance.GetCurrentAct();
		}
		return this.levelID;
	}

	/// <summary>
	/// Returns the stored value plus one, so a serialized 0 is reported as 1.
	/// </summary>
	public int GetSideMissionLevelID () {
		return this.sideMissionLevelID + 1;
	}
	public void setLookAtTargetPlay(bool condition){
		MasterController.instance.LookAtTargetPLAY.SetEnable(condition);
	}
	public void ResetFOV () {
		MasterController.instance.LookAtTargetPLAY.ResetFOV();
	}
	/// <summary>
	/// The targes animator plays its go-out trigger at once, and the camera UI comes in 0.7 s later
	/// through Invoke. Lives and shields are refreshed before play resumes.
	/// </summary>
	public void OpenTarges(){
		animCinematicTarges.SetTrigger(AnimatorStrings.hash_b_GOOUT);
		Invoke("AnimCameraUIGoIn", 0.7f);
		MasterController.instance.UIController.UpdateLives();
		MasterController.instance.UIController.UpdateShields();
		cutsceneRolling = false;
	}

	/// <summary>
	/// Mirrors OpenTarges in reverse order. The UI leaves at once, which also blocks shooting, and
	/// the targes close 0.8 s later. Invoke finds the method by its string name, so renaming it
	/// breaks the call without a compile error.
	/// </summary>
	public void CloseTarges(){
		AnimCameraUIGoOut();
		Invoke("CloseTargesFunction", 0.8f);
	}

	void CloseTargesFunction(){
		BlockShooting();
		animCinematicTarges.SetTrigger(AnimatorStrings.hash_b_GOIN);
		MasterController.instance.UIController.ResetFilterBloodOnScreen();
		cutsceneRolling = true;
	}

	void AnimCameraUIGoIn(){
		animCameraUI.SetTrigger(AnimatorStrings.hash_b_GOIN);
		MasterController.instance.UIController.ShowMagazinesAnimation();
	}

	void AnimCameraUIGoOut(){
		animCameraUI.SetTrigger(AnimatorStrings.hash_b_GOOUT);
		MasterController.instance.UIController.HideMagazines();
		MasterController.instance.GameController.SetBlockShooting(true);
	}
	public void CompleteMission(){
		MasterController.instance.UIController.ShowScoreBoard();
		MasterController.instance.GameController.MissionComplete();
	}
	public void BlockShooting () {
		MasterController.instance.GameController.SetBlockShooting(true);
		MasterController.instance.GameController.PauseTimersOnCutscene();
	}
	public void AllowShooting () {
		MasterController.instance.GameController.SetBlockShooting(false);
		MasterController.instance.GameController.ResumeTimersOnCutscene();
	}

	/// <summary>
	/// Each call adds 0.2 to the global time scale; nothing here sets an upper bound.
	/// </summary>
	public void IncreaseGameVelocity (){
		Time.timeScale += 0.2f;
	}

	/// <summary>
	/// Mathf.Abs makes the sign irrelevant: 0.3 and -0.3 both lower timeScale and gameVelocity by
	/// 0.3. Nothing here sets a lower bound.
	/// </summary>
	public void DecreaseGameVelocity ( float val ){
		gameVelocity = gameVelocity - Mathf.Abs(val);
		Time.timeScale -= Mathf.Abs(val);
	}
	public void PauseAnimation () {
		MasterController.instance.GameController.StopWaitThenContinueAnimation();
		// Freezes only the current clip's AnimationState, so the timeline stops while timeScale,
		// physics and coroutines keep running.
		this.anim[this.anim.clip.name].speed = 0.0f;
	}
	public void UnpauseAnimation () {
		this.anim[this.anim.clip.name].speed = 1.0f;
	}

	public void AnimationPauseConditional (){
		StartCoroutine("CheckPauseCondition");
	}
	/// <summary>
	/// Re-applies the pause every 0.05 s while any character is active, which also repeats the
	/// StopWaitThenContinueAnimation call each time. Once the count reaches zero, it releases the
	/// clip through ContinueAnimation.
	/// </summary>
	IEnumerator CheckPauseCondition () {
		while (MasterController.instance.GameController.GetActiveCharactersCount() > 0) {
			PauseAnimation();
			yield return new WaitForSeconds(0.05f);
		}
		ContinueAnimation();
		yield return null;
	}
	/// <summary>
	/// Does nothing while characters remain, so a spawned wave holds the timeline until its last
	/// member is gone.
	/// </summary>
	public void ContinueAnimation () {
		if (MasterController.instance.GameController.GetActiveCharactersCount() == 0) {
			this.anim[this.anim.clip.name].speed = 1.0f;
		}
	}
	public void ShowMainCharacter () {
		this.MainCharacter.SetActive(true);
	}
	public void HideMainCharacter () {
		this.MainCharacter.SetActive(false);
	}

	//Função separada, para multiplos spawners POR level
	IEnumerator IndependentCoroutine (SceneEvent mySceneEvent, int eventID){
		// The whole quantity is counted before the first spawn, so ContinueAnimation calls made
		// during the 0.3 s gaps still see a non-zero count.
		MasterController.instance.GameController.IncrementCharactersOnScene(mySceneEvent.Spawn_Quantity);
		//Parametro de quantidade de vezes que cria.
		for (int independentCounter = 0; independentCounter < mySceneEvent.Spawn_Quantity; independentCounter++) {
			
			// The wait also comes before the first spawn, so a quantity of 3 takes about 0.9 s of
			// scaled time.
			yield return new WaitForSeconds(0.3f);
			if(!MasterController.instance.GameController.GetPlayerIsDead()){
				GameObject tempObj;
				if (mySceneEvent.GetHumanType() == HumanController.HumanType.Enemy) {
					tempObj = mySceneEvent.spawner.GetComponent<EnemySpawner>().Spawn();
				} else {
					tempObj = mySceneEvent.spawner.GetComponent<HostageSpawner>().Spawn();
				}

				// Each later spawn shoots sooner, floored at 1.5 s. With TimeForShooting 4 and
				// decrement 1, the spawns get 4, 3, 2, then 1.5.
				tempTimeForShooting = Mathf.Max(1.5f, mySceneEvent.Enemy_TimeForShooting - (independentCounter * mySceneEvent.Enemy_DecrementTimeForShooting) );
				tempObj.GetComponent<HumanAction>().StartRoutine(mySceneEvent, tempTimeForShooting, eventID);
				humanControllerTemp = tempObj.GetComponent<HumanController>();
				// The same formula without the 1.5 floor, so the fourth spawn in the example above
				// gets a shoot timer of 1.
				humanControllerTemp.SetMyShootTimer(mySceneEvent.Enemy_TimeForShooting - (mySceneEvent.Enemy_DecrementTimeForShooting * independentCounter));
				humanControllerTemp.SetShootingDelay(mySceneEvent.Enemy_ShootingDelay);
				humanControllerTemp.SetDelayPosDeath(mySceneEvent.posDelaySeconds);
			}
		}
		yield return null;
	}

	/// <summary>
	/// Runs BOSS_Spawn_Quantity attacks chosen by actionType, waiting Spawn_Interval after each
	/// one, including rounds skipped because the player is dead. Action types not listed do
	/// nothing.
	/// </summary>
	IEnumerator IndependentCoroutineBoss (SceneEvent mySceneEvent, int index){
		//Parametro de quantidade de vezes que cria.
		for (int independentCounter = 0; independentCounter < mySceneEvent.BOSS_Spawn_Quantity; independentCounter++) {
			if(!MasterController.instance.GameController.GetPlayerIsDead()){
				switch (mySceneEvent.actionType) {
					case SceneEvent.ActionType.BOSS_Rocket :
						MasterController.instance.BOSSController.LaunchRocket(mySceneEvent.BossAttackSpeed, mySceneEvent.BossAttackTurnSpeed, mySceneEvent.BossAttackVariationAngleX, mySceneEvent.BossAttackVariationAngleY, mySceneEvent.rocketSpawn);
						break;
					case SceneEvent.ActionType.BOSS_Minigun :
						MasterController.instance.BOSSController.FireMinigun(mySceneEvent.Enemy_TimeForShooting, mySceneEvent.CameraAim, mySceneEvent.CameraAimTime);
						break;
					case SceneEvent.ActionType.BOSS_Barrel :
						MasterController.instance.BOSSController.DropMine();
						break;
				}
			}
			yield return new WaitForSeconds(mySceneEvent.Spawn_Interval);
		}
		yield return null;
	}

	/// <summary>
	/// Started by its string name with index as the single argument.
	/// </summary>
	public void DoEvent (int index) {
		StartCoroutine("EventToDo", index);
	}

	/// <summary>
	/// Each guard branch calls ContinueAnimation so a missing, spawner-less or inactive event never
	/// leaves the timeline paused. lastSceneEventCalled is set before the checks, so skipped events
	/// are recorded too.
	/// </summary>
	IEnumerator EventToDo (int index) {
		SceneEvent mySceneEvent = MasterController.instance.SceneEventsController.GetEvent(index);
		lastSceneEventCalled = index;
		
		if(mySceneEvent == null){
			ContinueAnimation();
		}else if (mySceneEvent.spawner == null && mySceneEvent.eventNeedsSpawner) {
			//to not lock the animation
			ContinueAnimation();
		} else if (mySceneEvent.active == false) {
			//to not lock the animation
			ContinueAnimation();
		} else {
			MasterController.instance.GameController.AddEventToAnalytics(index);
			// Pausing before the pre-delay means the wait passes with the timeline frozen.
			if(mySceneEvent.pauseAnimation){
			PauseAnimation();
			}
			yield return new WaitForSeconds(mySceneEvent.preDelaySeconds);
			
			// Dispatch here uses the actionName string, while IndependentCoroutineBoss switches on
			// actionType, so boss events need both to match.
			switch (mySceneEvent.actionName) {
				case "RANDOMIZE" :
					// The upper bound of Random.Range for ints is exclusive, giving
					// 1..Random_Quantity. With quantity 3, events index+1 to index+3 are all
					// deactivated, then one, such as index+2, is re-enabled.
					tempRandom = Random.Range(1, mySceneEvent.Random_Quantity+1);
					for (i = 1; i <= mySceneEvent.Random_Quantity; i++) {
						MasterController.instance.SceneEventsController.GetEvent(index+i).active = false;
					}
					MasterController.instance.SceneEventsController.GetEvent(index+tempRandom).active = true;
					ContinueAnimation();
					break;

				case "BOSS_Rocket" :
					StartCoroutine(IndependentCoroutineBoss(mySceneEvent, index));
					break;
				case "BOSS_Minigun" :
					StartCoroutine(IndependentCoroutineBoss(mySceneEvent, index));
					break;
				case "BOSS_Barrel" :
					StartCoroutine(IndependentCoroutineBoss(mySceneEvent, index));
					break;
				default :
					// Any unrecognised action name is treated as a spawn event.
					StartCoroutine(IndependentCoroutine(mySceneEvent, index));
					break;
			}
			
		}
		yield return null;
	}

	public int GetLastSceneEventCalled () {
		return lastSceneEventCalled;
	}

	public void TurnOffMainAnimation (){
		anim.enabled = false;
	}

	/// <summary>
	/// Sets the global timeScale, which also scales WaitForSeconds delays and gameplay time, and
	/// keeps the cutscene sound channel at the same speed.
	/// </summary>
	public void AnimationSpeed (float speed) {
		Time.timeScale = speed;
		SoundController.instance.SetChannelCutsceneSpeed(speed);
	}

	public void ShotControllerOff () {
		MasterController.instance.ShotController.enabled = false;
	}

	public void ShotControllerOn () {
		MasterController.instance.ShotController.enabled = true;
	}

	public void CutsceneInputControllerOff () {
		cutsceneRolling = false;
		cutsceneInputController.enabled = false;
		MasterController.instance.UIController.SetFastForwardText(false);
		MasterController.instance.UIController.SetFastForwardEffect(false);
	}

	/// <summary>
	/// The skip flag is passed straight on to the input controller.
	/// </summary>
	public void CutsceneInputControllerOn (bool enableSkip) {
		cutsceneRolling = true;
		cutsceneInputController.enabled = true;
		MasterController.instance.UIController.SetFastForwardText(true);
		if(enableSkip){
			cutsceneInputController.SetSkip(true);
		}else{
			cutsceneInputController.SetSkip(false);
		}
	}
	public bool CutsceneRolling (){
		return cutsceneRolling;
	}
	public void SetSlowMotionAnimation (bool condition){
		MasterController.instance.SlowMotionController.SetSlowMotionAnimation(condition);
	}

	/// <summary>
	/// Indexes the serialized target array and relies on the CopyLocationRotation found in Start.
	/// </summary>
	public void CameraCutsceneChangeTarget (int targetIndex){
		CameraCutsceneCopyLocationRotation.ChangeTargetObject(CameraCutsceneTargets[targetIndex]);
	}

	/// <summary>
	/// Zeroing the local pose after reparenting makes the environment camera sit exactly on the new
	/// camera. Look-at control is turned off so it does not fight the new parent.
	/// </summary>
	public void CameraCutsceneChangeTargetCamera (Transform newCamera){
		cameraEnvironmentTransform.SetParent(newCamera);
		cameraEnvironmentTransform.localPosition = Vector3.zero;
		cameraEnvironmentTransform.localRotation = Quaternion.identity;
		MasterController.instance.LookAtTargetPLAY.ResetParent();
		MasterController.instance.LookAtTargetPLAY.SetEnable(false);
	}

	/// <summary>
	/// Reverses CameraCutsceneChangeTargetCamera and restarts look-at updates rather than only
	/// re-enabling them.
	/// </summary>
	public void ResetCameraCutsceneTarget (){
		cameraEnvironmentTransform.SetParent(cameraEnvironmentDefaultParent);
		cameraEnvironmentTransform.localPosition = Vector3.zero;
		cameraEnvironmentTransform.localRotation = Quaternion.identity;
		MasterController.instance.LookAtTargetPLAY.ResetParent();
		MasterController.instance.LookAtTargetPLAY.StartUpdates();
	}

	public void SetMainAnimation (AnimationClip newAnimation) {
		StartCoroutine(SetMainAnimationNextFrame(newAnimation));
	}
	/// <summary>
	/// Reacquires the Animation when called before Start has cached it. The clip is added at once
	/// but only assigned and played after the end of the frame.
	/// </summary>
	IEnumerator SetMainAnimationNextFrame (AnimationClip newAnimation) {
		if (this.anim == null){
			mainTimeline = GameObject.Find("Animation Camera");
			anim = mainTimeline.GetComponent<Animation>();
		}		
		anim.AddClip(newAnimation, newAnimation.name);
		yield return new WaitForEndOfFrame();
		anim.clip = newAnimation;
		anim.Play();
	}

	/// <summary>
	/// Jumps to the level's main animation from the headers, closes the cutscene input and overlay,
	/// stops all music and cutscene sounds, and then starts custom BGM track 0 with a fade-in.
	/// </summary>
	public void SkipCutscenes () {
		SetMainAnimation(MasterController.instance.TimeControllerHeaders.GetMainAnimation());
		MasterController.instance.TimeControllerHeaders.HideSubtitle();
		CutsceneInputControllerOff();
		MasterController.instance.UIController.EnableCameraEnvironment();
		SoundController.instance.StopAllBGM();
		SoundController.instance.StopAllCutsceneSounds();
		SoundController.instance.BGMFadeIn();
		MasterController.instance.SoundControllerRepository.SetCustomBGM(0);
		MasterController.instance.SoundControllerRepository.PlayCustomBGM(true);
	}

	/// <summary>
	/// Position and rotation are copied in world space after the optional reparenting.
	/// </summary>
	public void ExecuteTeleport(bool changeParent, Transform subject, Transform target){
		if(changeParent){
			subject.SetParent(target);
		}
		subject.position = target.position;
		subject.rotation = target.rotation;
	}

	/// <summary>
	/// SetParent with one argument keeps the subject's world position, so only the hierarchy
	/// changes.
	/// </summary>
	public void ExecuteTeleportMaintainPosition(bool changeParent, Transform subject, Transform target){
		if(changeParent){
			subject.SetParent(target);
		}
	}
	public void ChangePlayerSkin(int skinIndex){
		MasterController.instance.PlayerCharacter.ChangeSkin(skinIndex);
	}

	/*editor use only*/
	public float GetEditorFastForwardMultiplier(){
		return editorFastForwardMultiplier;
	}
	/// <summary>
	/// Starts at 1; nothing in this class changes it.
	/// </summary>
	private float editorFastForwardMultiplier = 1f;

	/// <summary>
	/// Static, so it is shared by every instance and keeps its value across scene loads; only
	/// DecreaseGameVelocity changes it.
	/// </summary>
	private static float gameVelocity = 1f;

}
