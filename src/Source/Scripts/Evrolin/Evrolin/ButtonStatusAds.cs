using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[RequireComponent (typeof (Button))] 
public class ButtonStatusAds : MonoBehaviour {

	[SerializeField] private GameObject noAdsIcon; 				//Shown while no ad is available
	[SerializeField] private GameObject customFunction; 		//Call a method from this game object when ad availability is checked
	[SerializeField] private GameObject[] gameObjectsToHide; 	//Hide a list of game objects while no ad is available

	private int i;
	private Button myButton;

	private void Awake() {
		myButton = GetComponent<Button> ();
	}

	private void OnEnable() {
		// Every enable starts a new check in the no-ad state, because Unity stops coroutines when
		// the object is disabled.
		StartCoroutine (CheckAds ());
	}

	IEnumerator CheckAds (){ 

		if(customFunction){
			customFunction.SendMessage ("NoAdsAvailable", SendMessageOptions.DontRequireReceiver);
		}

		noAdsIcon.SetActive (true);
            
		for (i = 0; i < gameObjectsToHide.Length; i++) {
			gameObjectsToHide [i].SetActive (false);
		}
        
		myButton.interactable = false;

		// Polls once a second until an ad is ready. Before that the button stays non-interactive.
		while (!AdsController.instance.AdIsReady()) {
			yield return CoroutineUtil.WaitForRealSeconds (1f);
		}

		noAdsIcon.SetActive (false);

		for (i = 0; i < gameObjectsToHide.Length; i++) {
			gameObjectsToHide [i].SetActive (true);
		}

		myButton.interactable = true;

		if(customFunction){
			customFunction.SendMessage ("HasAds", SendMessageOptions.DontRequireReceiver);
		}
	}
}
