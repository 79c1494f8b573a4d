/*
 * Switches its own GameObject off once, after the wait chosen by waitType: the end of the first
 * frame, the next physics step, or a number of seconds of scaled game time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SelfDeactivate : MonoBehaviour
{
	[SerializeField] private WaitType waitType;
	[SerializeField] private float seconds;
	enum WaitType
	{
		EndOfFrame, FixedUpdate, Seconds
	}

    private IEnumerator Start()
    {
		switch (waitType)
        {
			case WaitType.EndOfFrame:
				yield return new WaitForEndOfFrame();
				break;
			case WaitType.FixedUpdate:
				yield return new WaitForFixedUpdate();
				break;
			case WaitType.Seconds:
				yield return new WaitForSeconds(seconds);
				break;
        }
		gameObject.SetActive(false);
    }
}
