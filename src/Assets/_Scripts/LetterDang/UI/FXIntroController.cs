using UnityEngine;
using System.Collections;

/// <summary>
/// The shot of the intro logo: muzzle flash, smoke and the hole on the logo.
/// </summary>
public class FXIntroController : MonoBehaviour
{
    [SerializeField] private GameObject MuzzleFlash;
    [SerializeField] private GameObject BulletHole;
    [SerializeField] private ParticleSystem[] shotParticles;
    [SerializeField] private float muzzleFlashTime = 0.05f;

    private Animator myAnimator;

    IEnumerator coroutineTemp;

    void Awake()
    {
        myAnimator = GetComponent<Animator>();
        MuzzleFlash.SetActive(false);
        BulletHole.SetActive(false);
    }

    public void Shoot()
    {
        for (int i = 0; i < shotParticles.Length; i++)
        {
            shotParticles[i].Play();
        }

        BulletHole.SetActive(true);

        if (myAnimator)
        {
            myAnimator.SetTrigger(AnimatorStrings.hash_t_SHOOT);
        }

        if (coroutineTemp != null)
        {
            StopCoroutine(coroutineTemp);
        }

        coroutineTemp = MuzzleFlashRoutine();
        StartCoroutine(coroutineTemp);
    }

    IEnumerator MuzzleFlashRoutine()
    {
        MuzzleFlash.SetActive(true);
        yield return new WaitForSeconds(muzzleFlashTime);
        MuzzleFlash.SetActive(false);

        coroutineTemp = null;
    }
}
