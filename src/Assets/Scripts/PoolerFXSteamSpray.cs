/*
 * Creates quantity inactive copies of a steam spray effect under this object at start. It reuses
 * them in turn, showing each at the requested position for 1.3 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoolerFXSteamSpray : MonoBehaviour {
	[SerializeField]
	List<GameObject> pooler = new List<GameObject> ();
	[SerializeField]
	int quantity;
	[SerializeField]
	GameObject fxSteamSpray;
	int i, index;
	GameObject obj;
	float timeToDeactivate = 1.3f;

	void Start () {
		for (i = 0; i < quantity; i++) {
			obj = Instantiate (fxSteamSpray);
			obj.transform.parent = gameObject.transform;
			obj.transform.position = Vector3.zero;
			obj.SetActive (false);
			pooler.Add (obj);
		}
	}

	public void UseFXSteamSpray (Vector3 newPosition) {
		// index starts at 0, so the first call uses slot 1; with quantity 3 the slots go 1, 2, 0,
		// 1.
		index = (index + 1) % quantity;
		pooler[index].transform.position = newPosition;
		pooler[index].SetActive (true);
		StartCoroutine (DeactivateFXSteamSpray (index));
	}
	IEnumerator DeactivateFXSteamSpray (int myIndex) {
		yield return new WaitForSeconds (timeToDeactivate);
		pooler[myIndex].SetActive (false);
	}
}
