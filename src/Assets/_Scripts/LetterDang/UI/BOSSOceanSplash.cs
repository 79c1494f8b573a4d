/*
 * Keeps a splash particle effect on the y = 0 plane directly below this object, shrinking its
 * particles as the object rises. Start and Stop toggle both the particles and this component, so
 * Update runs only while the splash plays.
 */
using UnityEngine;

public class BOSSOceanSplash : MonoBehaviour
{
    [SerializeField]private Transform splashTransform;
    [SerializeField]private ParticleSystem splashParticleSystem;
    private float distance;
    private float splashSize;
    private float multiplier = 0.15f;
    private Vector3 newPosition;
    private Transform myTransform;
    // Use this for initialization
    void Awake()
    {
        myTransform = transform;
        // Disabling here keeps the splash off until StartSplashParticleVFX is called.
        StopSplashParticleVFX();
    }

    // Update is called once per frame
    void Update()
    {
        newPosition = myTransform.position;
        newPosition.y = 0f;
        splashTransform.position = newPosition;
        splashTransform.rotation = Quaternion.identity;

        // The splash shares x and z with this object, so the distance is just the height above y =
        // 0.
        distance = Vector3.Distance(myTransform.position, splashTransform.position);
        // The lower bound of 3 avoids division by zero and caps the size: at 3 the size is 5.75 /
        // 0.45 ≈ 12.8, and at 10 it is 5.75 / 1.5 ≈ 3.8.
        distance = Mathf.Clamp(distance, 3f, Mathf.Infinity);


        splashSize = 5.75f * (1f / (distance * multiplier));
        splashParticleSystem.startSize = splashSize;
    }


    public void StartSplashParticleVFX()
    {
        this.enabled = true;
        splashParticleSystem.Play();
    }


    public void StopSplashParticleVFX()
    {
        this.enabled = false;
        splashParticleSystem.Stop();
    }
}
