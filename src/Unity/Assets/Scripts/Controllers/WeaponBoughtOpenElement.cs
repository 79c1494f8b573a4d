/*
 * Animates a bought weapon through three stages toward target transforms that Start finds by scene
 * path. Stage 0 eases the first child's y and z position. Later stages ease this object's full
 * position. Every stage also eases this object's rotation and the first child's uniform scale
 * toward scaleTargets[i]. Each stage lasts timeOuts[i] seconds of unscaled time and then snaps to
 * the exact target. Animate must be called after Start, and scaleTargets needs at least three
 * entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DraveZo
{
	public class WeaponBoughtOpenElement : MonoBehaviour
	{
		#region Variables
	    [SerializeField] 
		private float[] scaleTargets;

		private Transform transformParent;
		private Transform weaponParent;

		private Transform[] transformTargets;

		private Vector3 posTemp;
		private Vector3 scaleTemp;
		private Vector3 targetPosTemp;

		private Quaternion rotationTemp;

		private float counter;

		private const float speed = 0.08f;
		private const float speedRotation = 5f;

		private float[] timeOuts;
        #endregion

        #region Unity methods
        void Start()
	    {
	        timeOuts = new float[3];
	
	        // Stage durations, in seconds of unscaled time.
	        timeOuts[0] = 0.7f;
	        timeOuts[1] = 0.6f;
	        timeOuts[2] = 1.2f;
	
	        transformTargets = new Transform[3];
	        transformTargets[0] = GameObject.Find("Gun/WeaponTarget0").transform;
	        transformTargets[1] = GameObject.Find("Gun/WeaponTarget1").transform;
	        transformTargets[2] = GameObject.Find("Gun/WeaponTarget2").transform;
	
	        weaponParent = gameObject.transform;
	        // Index 0 is this object's own transform, so index 1 is its first descendant; at least
	        // one child is required.
	        transformParent = GetComponentsInChildren<Transform>()[1];
	    }
        #endregion

        #region Methods
        public void Animate(){
			StartCoroutine(Animation ());			         
		}

		IEnumerator Animation(){
			for (int i = 0; i < timeOuts.Length; i++) {

				counter = 0.0f;

				if (i == 0) {
					posTemp = new Vector3 (transformParent.localPosition.x, transformParent.localPosition.y, transformParent.localPosition.z);
				} else {
					posTemp = new Vector3 (weaponParent.localPosition.x, weaponParent.localPosition.y, weaponParent.localPosition.z);
				}

				targetPosTemp = new Vector3 (transformTargets [i].localPosition.x, transformTargets [i].localPosition.y, transformTargets [i].localPosition.z);
				scaleTemp = new Vector3 (transformParent.localScale.x, transformParent.localScale.y, transformParent.localScale.z);

				while (counter < timeOuts[i]) {
					if (i > 0) {
						// Stage 0 leaves x unchanged.
						posTemp.x += (targetPosTemp.x - posTemp.x) * speed;
					}					

					// Each frame moves 8% of the remaining distance, so speed depends on frame
					// rate. For example, a gap of 10 becomes 9.2 after one frame.
					posTemp.y += (targetPosTemp.y - posTemp.y) * speed;
					posTemp.z += (targetPosTemp.z - posTemp.z) * speed;

					if (i == 0) {
						transformParent.localPosition = posTemp;
					} else {
						weaponParent.localPosition = posTemp;
					}

					// Turns by at most 5 degrees per frame.
					weaponParent.localRotation = Quaternion.RotateTowards (weaponParent.localRotation, transformTargets [i].localRotation, speedRotation);

					scaleTemp.x += (scaleTargets[i] - scaleTemp.x) * speed;
					scaleTemp.y += (scaleTargets[i] - scaleTemp.y) * speed;
					scaleTemp.z += (scaleTargets[i] - scaleTemp.z) * speed;

					transformParent.localScale = scaleTemp;

					// Unscaled time lets the animation run while Time.timeScale is 0.
					counter += Time.unscaledDeltaTime;
					yield return null;
				}

				// The snap removes the gap the easing leaves behind; stage 0 keeps its x value.
				if (i == 0) {
					posTemp.y = targetPosTemp.y;
					posTemp.z = targetPosTemp.z;
					transformParent.localPosition = posTemp;
				} else {
					posTemp.x = targetPosTemp.x;
					posTemp.y = targetPosTemp.y;
					posTemp.z = targetPosTemp.z;

					weaponParent.localPosition = posTemp;
				}

				weaponParent.localRotation = transformTargets [i].localRotation;
				scaleTemp.x = scaleTargets[i];
				scaleTemp.y = scaleTargets[i];
				scaleTemp.z = scaleTargets[i];

				transformParent.localScale = scaleTemp;
			}

			yield return null;
		}
		#endregion
	}
}
