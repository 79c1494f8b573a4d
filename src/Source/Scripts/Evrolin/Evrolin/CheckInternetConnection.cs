/*
 * Tests for internet access in a coroutine. It waits until the device reports a network, then
 * repeats a web request each second until some bytes arrive, then sets done and reports true.
 */
using UnityEngine;
using System.Collections;

public class CheckInternetConnection : MonoBehaviour {

	WWW www;
	const string url = "https://www.google.com";

	bool done;
	bool reachable;
	int i;

	public bool TestInternetReachability () {
		return true;
	}

	public IEnumerator LoadInternetData (System.Action<bool> callback) {

		done = false;

		// reachable is never reset, so once a network has been seen, later calls skip this wait.
		while (!reachable) {
			switch (Application.internetReachability) {
			case NetworkReachability.ReachableViaCarrierDataNetwork:
			case NetworkReachability.ReachableViaLocalAreaNetwork:
				reachable = true;
				break;

			default:
				reachable = false;
				break;
			}

			yield return CoroutineUtil.WaitForRealSeconds (1f);

		}

		while (true) {
			www = new WWW (url);
			yield return www;
			if (www.bytesDownloaded > 0) {
				break;
			} else {
				yield return new WaitForSeconds (1f);
			}
		}

		done = true;
		callback (true);
	}

	public bool GetCheckIsDone () {
		return done;
	}
}
