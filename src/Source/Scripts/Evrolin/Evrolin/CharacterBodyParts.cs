/*
 * Gives access to a body part's owning human and passes animation events on to its
 * HumanController, sending this object's name so it can tell which part fired.
 */
using UnityEngine;

public class CharacterBodyParts : MonoBehaviour {

	[SerializeField] private GameObject _FatherHuman;

	private HumanController _fatherHumanController;

	public GameObject FatherHuman { 
		get { 
			return _FatherHuman;
		}
	}
		
	public HumanController fatherHumanController {
		get {
			return _fatherHumanController;
		}
	}

	// Use this for initialization
	void Awake () {
		_fatherHumanController = _FatherHuman.GetComponent<HumanController>();
	}

	/* Called from Animation event */
	public void Animate () {
		_fatherHumanController.Animate (name);
	}
}
