using UnityEngine;

/// <summary>
/// Runs in edit mode as well, so the object tracks Target in the Scene view; Target must be
/// assigned.
/// </summary>
[ExecuteInEditMode]
public class LookAtTargetEDITOR : MonoBehaviour {

	public Transform Target;
    // Update is called once per frame
    void LateUpdate () {
             
           transform.LookAt(Target.position, Vector3.up);                
       
    }
}
