/*
 * While its renderer is visible, turns this object each frame so its forward axis is opposite the
 * camera's and its up matches the camera's.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour {

	[SerializeField] private bool visible;
	private Camera m_Camera;

	void Start() {
		m_Camera = Camera.main;
	}

	void OnBecameVisible () {
		visible = true;
	}

	void OnBecameInvisible () {
		visible = false;
	}

	void LateUpdate() {
		if (visible) {
			transform.LookAt(transform.position + m_Camera.transform.rotation * Vector3.back, m_Camera.transform.rotation * Vector3.up);
		}
	}
}
