/*
 * Lets the player spin a menu object around the vertical axis by dragging across this collider. A
 * press starts a coroutine that turns Obj each frame by the first touch's horizontal movement. The
 * turning stops once a release or TurnActionFalse clears the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuRotateObj : MonoBehaviour
{
    [SerializeField] private float speed = 3000;
    private float smooth = 3;
    [SerializeField] private float quaternionY = 0;
    [SerializeField] private GameObject Obj = null;
    [SerializeField] private bool action = false;
    private float widthCurrent;
    private Quaternion target;
    private Vector2 touchDeltaPosition;
    private BoxCollider myBoxCollider;

    private void Awake()
    {
        myBoxCollider = GetComponent<BoxCollider>();
    }

    private void Start()
    {
        widthCurrent = UserConfigController.instance.GetWidthCurrent();
        target = Quaternion.Euler(0, quaternionY, 0);
    }

    private void OnMouseDown()
    {
        action = true;
        StopAllCoroutines();
        StartCoroutine(Action());
    }

    private void OnMouseUp()
    {
        action = false;
    }

    public void TurnActionFalse()
    {
        StopAllCoroutines();
        action = false;
        StartCoroutine(Action());
    }

    IEnumerator Action()
    {
        while (action)
        {
            touchDeltaPosition = Input.GetTouch(0).deltaPosition;
            // The angle is scaled by screen width: with speed 3000 and width 1080, a 9 pixel drag
            // turns -25 degrees, so rightward drags give negative angles.
            Obj.transform.RotateAround(Obj.transform.position, Vector3.up, -touchDeltaPosition.x * speed / widthCurrent);
            yield return null;
        }
    }

    public void SetBoxColliderActive(bool newState)
    {
        // With the collider off, OnMouseDown no longer fires, so a drag cannot start.
        myBoxCollider.enabled = newState;
    }

    public void ResetRotation()
    {
        Obj.transform.localRotation = Quaternion.identity;
    }
}
