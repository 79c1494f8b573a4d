/*
 * Activates the target button and forwards Action to it. It then waits one frame before telling
 * the tutorial controller that proceed was pressed.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ProceedButtonScript : MonoBehaviour {
    public GameObject targetButton;

    public void Action () {
        targetButton.SetActive(true);
        targetButton.SendMessage("Action", SendMessageOptions.DontRequireReceiver);

        StartCoroutine(ActionCoroutine());
    }

    IEnumerator ActionCoroutine () {
        yield return null;

        TutorialsController.instance.PressedProceed();
    }
}
