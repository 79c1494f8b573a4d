/*
 * Keeps this camera's field of view equal to a target camera's every frame, also in edit mode,
 * falling back to the main camera and its own Camera.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent (typeof (Camera))] 
public class CopyFieldOfView_Editor : MonoBehaviour {

	[SerializeField] private Camera myCamera;
	[SerializeField] private Camera cameraTarget;

	private void Start () {
		if (cameraTarget == null) {
			cameraTarget = Camera.main;
		}
		
		if (myCamera == null) {
			myCamera = GetComponent<Camera> ();
		}
	}
	
	private void Update () {
		myCamera.fieldOfView = cameraTarget.fieldOfView;
	}
}
