/*
 * Turns raw touch, mouse and key input into shooting commands while a level is in play.
 * Start_InGame_CanShoot stops any earlier polling coroutine before starting a new one, so at most
 * one poller runs, and Stop_InGame_CanShoot cancels it. The poller calls ShotController every
 * frame. Touch takes priority, and mouse and keyboard are read only in frames with no touches.
 */
using System.Collections;
using UnityEngine;

public class InputController : MonoBehaviour
{
    private int touchCountValue;

    private IEnumerator inGame_CanShoot;

    public void Start_InGame_CanShoot()
    {
        Stop_InGame_CanShoot();
        inGame_CanShoot = InGame_CanShoot();
        StartCoroutine(inGame_CanShoot);
    }

    public void Stop_InGame_CanShoot()
    {
        if (inGame_CanShoot != null)
        {
            StopCoroutine(inGame_CanShoot);
            inGame_CanShoot = null;
        }
    }

    private IEnumerator InGame_CanShoot()
    {
        // ShotController is checked only once, at start. If it is missing, the coroutine ends
        // after one frame and input is never read.
        if (MasterController.instance.ShotController)
        {
            while (true)
            {
                if (Input.touchCount > 0)
                {
                    // Only the most recent touch is examined; for example, with two fingers down,
                    // index 1 is read.
                    touchCountValue = Input.touchCount - 1;
                    if (Input.GetTouch(touchCountValue).phase == TouchPhase.Began)
                    {
                        MasterController.instance.ShotController.Input_StartShooting();
                    }
                    else if (Input.GetTouch(touchCountValue).phase == TouchPhase.Ended)
                    {
                        MasterController.instance.ShotController.Input_StopShooting();
                    }
                }
                else
                {
                    // Holding the left button calls Input_StartShooting on every frame, not just
                    // on the press.
                    if (Input.GetMouseButton(0))
                    {
                        MasterController.instance.ShotController.Input_StartShooting();
                    }
                    else if (Input.GetMouseButtonUp(0))
                    {
                        MasterController.instance.ShotController.Input_StopShooting();
                    }

                    if (Input.GetMouseButtonDown(1))
                    {
                        MasterController.instance.ShotController.Input_Reload();
                    }

                    if (Input.GetMouseButtonDown(2) || Input.GetKeyDown(KeyCode.Q))
                    {
                        MasterController.instance.ShotController.Input_ChangeWeapon();
                    }
                }
                yield return null;
            }
        }
        yield return null;
    }
}
