/*
 * Jitters a camera around its starting local position. Use raises the shake time and strength, and
 * Update lowers both over time and puts the camera back when the time runs out.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

	public Transform camTransform;

	
	[SerializeField] private float shake = 0f;
	[SerializeField] float shakeAmount = 0.7f;
	[SerializeField] float decreaseFactor = 1f;

	Vector3 originalPos;
	GameObject ShakeCamera;

	void Start() {
		ShakeCamera = GameObject.Find ("Shake Camera");
		if(ShakeCamera != null) {
			camTransform = GameObject.Find ("Shake Camera").transform;
		} else {
			camTransform = transform;
		}
		originalPos = camTransform.localPosition;

		if(camTransform == null) {
			camTransform = GetComponent(typeof(Transform)) as Transform;
		}
	}
	
	
	void Update()
	{
		if (shake > 0)
		{
			// With time scale at zero, deltaTime is zero too, so the shake neither moves nor wears
			// off while paused.
			if(Time.timeScale > 0){
				camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
			}
			
			shake -= Time.deltaTime * decreaseFactor;
			
			if(shakeAmount > 0f){
				shakeAmount -= Time.deltaTime * decreaseFactor;
			}
		}
		else
		{
			shake = 0f;
			shakeAmount = 0f;
			camTransform.localPosition = originalPos;
		}
	}

	public void Use (float newShake, float newShakeAmount)
	{
		// Taking the maximum means a weaker request, such as Use(1, 0.2) during Use(2, 0.4),
		// cannot cut a stronger shake short.
		shake = Mathf.Max (shake, newShake);
		shakeAmount = Mathf.Max (shakeAmount, newShakeAmount);
	}
}
