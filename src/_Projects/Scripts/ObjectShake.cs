using System.Collections;
using UnityEngine;

//Shakes an object around its place for a moment (a boss part taking a hit).
public class ObjectShake : MonoBehaviour
{
    [SerializeField] private float shakeDuration = 0.3f;
    [SerializeField] private float shakeAmount = 0.15f;

    private Transform myTransform;
    private Vector3 originalLocalPosition;
    private IEnumerator shakeRoutine;

    private void Awake()
    {
        myTransform = transform;
    }

    public void Shake()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        if (myTransform == null)
        {
            myTransform = transform;
        }

        if (shakeRoutine != null)
        {
            StopCoroutine(shakeRoutine);
        }
        else
        {
            originalLocalPosition = myTransform.localPosition;
        }

        shakeRoutine = ShakeRoutine();
        StartCoroutine(shakeRoutine);
    }

    private IEnumerator ShakeRoutine()
    {
        float elapsed = 0f;

        while (elapsed < shakeDuration)
        {
            myTransform.localPosition = originalLocalPosition + Random.insideUnitSphere * shakeAmount * (1f - elapsed / shakeDuration);
            yield return null;
            elapsed += Time.deltaTime;
        }

        myTransform.localPosition = originalLocalPosition;
        shakeRoutine = null;
    }

    private void OnDisable()
    {
        if (shakeRoutine != null)
        {
            shakeRoutine = null;
            myTransform.localPosition = originalLocalPosition;
        }
    }
}
