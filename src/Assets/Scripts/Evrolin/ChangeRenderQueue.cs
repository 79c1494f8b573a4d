/*
 * Gives this renderer its own material instance at start and sets its render queue; the inspector
 * context-menu entry sets it again.
 */
using UnityEngine;

public class ChangeRenderQueue : MonoBehaviour {

	public int newRenderQueue;

	[ContextMenuItem("ForceUpdate", "ForceUpdateRenderQueue")]
	public bool forceUpdate;

	private Material myMaterial;

	void Start () {
		myMaterial = GetComponent<Renderer>().material;
		myMaterial.renderQueue = newRenderQueue;
	}

	void ForceUpdateRenderQueue () {
		forceUpdate = false;
		myMaterial.renderQueue = newRenderQueue;
	}
}
