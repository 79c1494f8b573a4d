/*
 * Keeps this object on the main camera's position, found once in Start, by copying it in
 * LateUpdate after the frame's camera movement.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SkyboxController : MonoBehaviour
{
	private Transform myTransform;
	private Transform mainCameraTransform;




    private void Start()
    {
		myTransform = transform;

        if (Camera.main)
        {
			mainCameraTransform = Camera.main.transform;
		}
		else
		{
			// Without a main camera it follows itself, so it stays put.
			mainCameraTransform = myTransform;
		}
    }




    private void LateUpdate()
    {
		myTransform.position = mainCameraTransform.position;
	}
}
