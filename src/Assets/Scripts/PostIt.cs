/*
 * Shows a note by setting its text mesh and activating its child object; Hide deactivates that
 * child.
 */
using UnityEngine;

namespace DraveZo {
	public class PostIt : MonoBehaviour {
		[SerializeField]
		GameObject MyChild;
		[SerializeField]
		TextMesh textMesh;

		void Awake () {
		}
		public void SetPostIt (string textValue) {
			textMesh.text = textValue;
			MyChild.SetActive (true);
		}
		public void Hide () {
			MyChild.SetActive (false);
		}
	}
}
