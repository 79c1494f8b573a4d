/*
 * Sets the render queue on the renderer's shared material, which every renderer using it sees,
 * also in edit mode. The context menu sets it again.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ChangeRenderQueueSharedMaterial : MonoBehaviour {

	public int newRenderQueue;

	[ContextMenuItem("ForceUpdate", "ForceUpdateRenderQueue")]
	public bool forceUpdate;

	private Material myMaterial;

	void Start () {
		myMaterial = GetComponent<Renderer>().sharedMaterial;
		myMaterial.renderQueue = newRenderQueue;
	}

	void ForceUpdateRenderQueue () {
		forceUpdate = false;
		myMaterial.renderQueue = newRenderQueue;
	}
}
