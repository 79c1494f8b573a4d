using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Makes the graphics of this object blink a few times, as the filter shown when the player takes damage.
/// </summary>
public class ObjectBlinking : MonoBehaviour
{
    [SerializeField]
    private int blinkTimes = 3;
    [SerializeField]
    private float blinkInterval = 0.08f;

    private Graphic[] graphics;

    IEnumerator coroutineTemp;

    void Awake()
    {
        Initialize();
    }

    void Initialize()
    {
        if (graphics != null)
        {
            return;
        }

        graphics = GetComponentsInChildren<Graphic>(true);
        SetGraphicsEnabled(false);
    }

    public void Blink()
    {
        Initialize();

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        if (coroutineTemp != null)
        {
            StopCoroutine(coroutineTemp);
        }

        coroutineTemp = BlinkRoutine();
        StartCoroutine(coroutineTemp);
    }

    IEnumerator BlinkRoutine()
    {
        for (int i = 0; i < blinkTimes; i++)
        {
            SetGraphicsEnabled(true);
            yield return new WaitForSecondsRealtime(blinkInterval);

            SetGraphicsEnabled(false);
            yield return new WaitForSecondsRealtime(blinkInterval);
        }

        coroutineTemp = null;
    }

    void SetGraphicsEnabled(bool newState)
    {
        for (int i = 0; i < graphics.Length; i++)
        {
            graphics[i].enabled = newState;
        }
    }
}
