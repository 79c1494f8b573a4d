/*
 * Sets blend-shape weights from how far facial bones have moved along one chosen axis, measured
 * from the first bone's starting position.
 */
using UnityEngine;

public class CharacterFacialRig : MonoBehaviour {

	[SerializeField] private float delta = -0.001f;
	[SerializeField] private SkinnedMeshRenderer targetSkinnedMesh;
	[SerializeField] private Axis deltaAxis;
	[SerializeField] private FacialRig[] facialRigs;

	public enum Axis {X, Y, Z}

	[System.Serializable]
	private struct FacialRig 
	{
		public Transform facialBone;
		public int correspondingBlendShapeIndex;
	}

	private int i;
	private int facialRigsTotal;
	private float calculation;
	private float startingValue;

	void Start () {
		facialRigsTotal = facialRigs.Length;
		if(facialRigsTotal > 0){
			startingValue = facialRigs [0].facialBone.localPosition [(int)deltaAxis];
		}
	}

	void Update () {
		for(i = 0; i < facialRigsTotal; i ++){
			// For example, delta -0.001 and a bone moved from 0.020 to 0.019 gives
			// (-0.001)/(-0.001) = 1. The axis enum picks the vector component as X 0, Y 1, Z 2.
			calculation = (facialRigs [i].facialBone.localPosition [(int)deltaAxis] - startingValue) / delta;
			targetSkinnedMesh.SetBlendShapeWeight (facialRigs [i].correspondingBlendShapeIndex, calculation);
		}
	}
}
