/*
 * Moves a UI image back and forth diagonally as a background effect. Each enable restores the
 * starting position and picks a random offset, size, gray tone and speed. GoUp and GoDown each run
 * until they pass targetY, then Invert flips the target and starts the other one, so the motion
 * keeps going until the object is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuWeaponBoughtElements : MonoBehaviour
{
    private int colorIndex;

    private float myPosX;
    private float myPosY;
    private float speed;
    private float colorValue;

    private float targetX;
    private float targetY;

    private Image myImage;

    private RectTransform myRectTransform;

    private Vector3 myPosition;
    private Vector3 posTemp = new Vector3();

    private Coroutine coroutineTemp;

    /// <summary>
    /// The position is cached only on the first enable, so every later enable starts from that
    /// original spot.
    /// </summary>
    private void OnEnable()
    {
        if (myRectTransform == null)
        {
            myRectTransform = GetComponent<RectTransform>();
            myPosition = myRectTransform.position;
        }
        if (myImage == null)
        {
            myImage = GetComponent<Image>();
        }
        myRectTransform.position = myPosition;
        posTemp = Vector3.zero;
        Animate();
    }

    /// <summary>
    /// Stops the movement so the next enable begins cleanly from Animate.
    /// </summary>
    private void OnDisable()
    {
        StopAllCoroutines();
        coroutineTemp = null;
    }

    /// <summary>
    /// Integer Random.Range excludes the upper bound, so the X offset falls in -640..639 and the Y
    /// offset in -360..359. The color uses the same value for red, green and blue, giving a gray.
    /// </summary>
    private void Animate()
    {
        myPosX = transform.localPosition.x + Random.Range(-640, 640);
        myPosY = transform.localPosition.y + Random.Range(-360, 360);
        myRectTransform.sizeDelta = new Vector2(Random.Range(120, 170), Random.Range(600, 800));
        speed = Random.Range(0.1f, 3.0f);
        colorValue = Random.Range(0.1f, 1.0f);
        myImage.color = new Color(colorValue, colorValue, colorValue);
        targetY = 500.0f;
        // At or below 500 the image moves up toward 500; above it, the target becomes -500 and it
        // moves down.
        if (myPosY <= targetY)
        {
            coroutineTemp = StartCoroutine(GoUp());
        }
        else
        {
            targetY = -targetY;
            coroutineTemp = StartCoroutine(GoDown());
        }
    }

    /// <summary>
    /// Moves both axes by speed each frame, not scaled by frame time, until Y drops below targetY.
    /// </summary>
    private IEnumerator GoDown()
    {
        while (myPosY >= targetY)
        {
            myPosX -= speed;
            myPosY -= speed;
            posTemp.x = myPosX;
            posTemp.y = myPosY;
            transform.localPosition = posTemp;
            yield return null;
        }
        Invert("GoUp");
    }

    private IEnumerator GoUp()
    {
        while (myPosY <= targetY)
        {
            myPosX += speed;
            myPosY += speed;
            posTemp.x = myPosX;
            posTemp.y = myPosY;
            transform.localPosition = posTemp;
            yield return null;
        }
        Invert("GoDown");
    }

    /// <summary>
    /// Flips the target sign, so 500 becomes -500 and back. It moves the image to the first sibling
    /// so it draws behind its siblings, picks a new speed, and stops the stored coroutine before
    /// starting the named one.
    /// </summary>
    private void Invert(string newCoroutine)
    {
        targetY = -targetY;
        myRectTransform.SetAsFirstSibling();
        speed = Random.Range(0.1f, 3.0f);
        if (coroutineTemp != null)
        {
            StopCoroutine(coroutineTemp);
        }
        if (newCoroutine == "GoDown")
        {
            coroutineTemp = StartCoroutine(GoDown());
        }
        else
        {
            coroutineTemp = StartCoroutine(GoUp());
        }
    }
}
