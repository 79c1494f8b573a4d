/*
 * Greys out a button and shows an icon while it tests for an internet connection. It then shows
 * the result and sends a message to an optional object. OnEnable sets the waiting state and starts
 * the coroutine. The coroutine waits on the coroutine of CheckInternetConnection by polling its
 * done flag once a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent (typeof (Button))] 
[RequireComponent (typeof (CheckInternetConnection))]
public class ButtonStatusInternet : MonoBehaviour {

	[SerializeField] private GameObject noInternetIcon; 		//Shown when internet connection is not available
	[SerializeField] private GameObject customFunction; 		//Call a method from this game object when connection is checked
	[SerializeField] private bool checkOnlyOnce;				//Check connection only one time
	[SerializeField] private GameObject[] gameObjectsToHide; 	//Hide a list of game objects when no internet connection

	private bool hasInternetConnection;
	private bool firstCheck;
	private int i;
	private Button myButton;
	private CheckInternetConnection checkInternetConnection;

	private void Awake() {
		myButton = GetComponent<Button> ();
		checkInternetConnection = GetComponent<CheckInternetConnection> ();
		// RequireComponent normally supplies this component; one is added here if it is still
		// missing.
		if (checkInternetConnection == null) {
			checkInternetConnection = gameObject.AddComponent<CheckInternetConnection>();
		}
	}

	private void OnEnable() {
		// After one finished check, later enables leave the button as that check set it.
		if (checkOnlyOnce && firstCheck) {
			return;
		}
		noInternetIcon.SetActive (true);
            
		for (i = 0; i < gameObjectsToHide.Length; i++) {
			gameObjectsToHide [i].SetActive (false);
		}
        
		myButton.interactable = false;
		StartCoroutine (CheckInternetConnection ());
	}

	IEnumerator CheckInternetConnection (){ 
		
		yield return CoroutineUtil.WaitForRealSeconds (1f);

		if (checkInternetConnection.TestInternetReachability ()) {
			// This runs on the checking component, so the result arrives through the callback
			// while this loop polls.
			checkInternetConnection.StartCoroutine (checkInternetConnection.LoadInternetData (test => {
				hasInternetConnection = test;
			})); 

			while (!checkInternetConnection.GetCheckIsDone()) {
				yield return CoroutineUtil.WaitForRealSeconds (1f);
			}
		} else {
			hasInternetConnection = false;
		}

		noInternetIcon.SetActive (!hasInternetConnection);

		for (i = 0; i < gameObjectsToHide.Length; i++) {
			gameObjectsToHide [i].SetActive (hasInternetConnection);
		}

		myButton.interactable = hasInternetConnection;

		if(customFunction){
			if(hasInternetConnection){
				customFunction.SendMessage ("HasInternetConnection", SendMessageOptions.DontRequireReceiver);
			}else{
				customFunction.SendMessage ("NoInternetConnection", SendMessageOptions.DontRequireReceiver);
			}
		}

		// This is set only when the coroutine finishes. If the object is disabled mid-check, Unity
		// stops the coroutine and the next enable checks again.
		firstCheck = true;
	}
}
