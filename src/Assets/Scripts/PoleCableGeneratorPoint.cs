/*
 * Tags a cable point as Curve or Straight and returns its world position, caching the Transform on
 * first use.
 */
using UnityEngine;

public class PoleCableGeneratorPoint : MonoBehaviour {
	public enum PointType {Curve, Straight}
	[SerializeField]
	PointType type;
	Transform myTransform;
	public PointType GetType () {
		return type;
	}
	public Vector3 GetPosition () {
		if (myTransform == null) {
			myTransform = transform;
		}
		return myTransform.position;
	}
}
