/*
 * Slides one HUD icon along local x toward a target. Reposition first stops the previous movement
 * so only one runs at a time. Each frame the icon covers deltaTime × 5 of the remaining gap, which
 * slows it as it nears the target.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class HudLivesShieldsChild : MonoBehaviour
{
    float myPositionX;
    const float ajustmentX = 0.001f;
    const float speed = 5f;

    Vector3 myPosition;

    IEnumerator coroutineTemp;

    public void Reposition(float newPositionX)
    {
        if(coroutineTemp != null)
        {
            StopCoroutine(coroutineTemp);
        }

        coroutineTemp = RepositionRoutine(newPositionX);
        StartCoroutine(coroutineTemp);
    }

    IEnumerator RepositionRoutine(float newPositionX)
    {
        myPositionX = transform.localPosition.x;

        // The branch is chosen once from the starting side, and each loop ends within 0.001 of the
        // target without snapping onto it.
        if(myPositionX > newPositionX)
        {
            while(myPositionX > newPositionX + ajustmentX)
            {
                // At 60 frames per second the step is about 0.083 of the gap. A frame longer than
                // 0.2 s overshoots the target, and the loop then stops there.
                myPositionX += (newPositionX - myPositionX) * Time.deltaTime * speed;
                myPosition.x = myPositionX;
                myPosition.y = transform.localPosition.y;
                // y is kept from the current position and z is forced to 0.
                myPosition.z = 0;
                transform.localPosition = myPosition;

                yield return null;
            }
        }
        else
        {
            while(myPositionX < newPositionX - ajustmentX)
            {
                myPositionX += (newPositionX - myPositionX) * Time.deltaTime * speed;
                myPosition.x = myPositionX;
                myPosition.y = transform.localPosition.y;
                myPosition.z = 0;
                transform.localPosition = myPosition;

                yield return null;
            }
        }
    }
}
