/*
 * Each LateUpdate copies another object's position onto this one, in local or world space.
 * Rotation and scale are left alone, and nothing happens without a source.
 */
using UnityEngine;

public class CopyLocation : MonoBehaviour {

	public GameObject CopyFrom;
	public Reference reference;
	public enum Reference {Local, Global};

	private Transform myTransform;
	private Transform targetTransform;

	private void Start () {
		myTransform = transform;
		if (CopyFrom != null) {
			targetTransform = CopyFrom.transform;
		}
	}
	
	private void LateUpdate () {
		if (CopyFrom != null) {
			switch (reference) {
			case Reference.Local:
				transform.localPosition = targetTransform.localPosition;
				break;
			case Reference.Global:
				transform.position = targetTransform.position;
				break;
			}
		}
	}
}
