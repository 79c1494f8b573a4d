/*
 * Each frame copies another camera's field of view onto this camera, and does nothing while no
 * target is set.
 */
using UnityEngine;

[RequireComponent (typeof (Camera))] 
public class CopyFieldOfView : MonoBehaviour {

	[SerializeField] private Camera cameraTarget;
	private Camera myCamera;

	private void Awake () {
		myCamera = GetComponent<Camera> ();
	}

	private void Update () {
		if (cameraTarget != null) {
			myCamera.fieldOfView = cameraTarget.fieldOfView;
		}
	}
}
