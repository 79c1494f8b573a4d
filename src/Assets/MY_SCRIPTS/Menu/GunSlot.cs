/*
 * Drives one menu gun slot: a muzzle flash shown briefly with a random size and spin, a trail that
 * turns itself off after three seconds, and toggles for the colliders, blob shadow and model.
 * Awake hides the flash, colliders and shadow, and Start caches the trail renderer, so StartTrail
 * needs Start to have run.
 */
using UnityEngine;
using System.Collections;

public class GunSlot : MonoBehaviour
{
    [SerializeField]
    private GameObject GunModel;

    [SerializeField]
    private GameObject FireSlot;

    [SerializeField]
    private GameObject GunFire2D;

    [SerializeField]
    private GameObject Colliders;

    [SerializeField]
    private GameObject BlobShadow;

    Vector3 randomScale;
    float randomRotation;
    TrailRenderer gunTrailRenderer;

    void Awake()
    {
        FireSlot.SetActive(false);
        Colliders.SetActive(false);
        BlobShadow.SetActive(false);
    }

    void Start()
    {
        gunTrailRenderer = GunModel.GetComponent<TrailRenderer>();
    }

    public void GunFireShoot()
    {
        // With integer arguments Random.Range excludes the maximum, so the uniform scale is 15, 16
        // or 17.
        randomScale.x = Random.Range(15, 18);
        randomScale.y = randomScale.x;
        randomScale.z = randomScale.x;
        GunFire2D.transform.localScale = randomScale;
        randomRotation = Random.Range(0, 359);
        // Rotate adds to the current rotation, so each shot turns the flash further from where the
        // last one left it.
        GunFire2D.transform.Rotate(Vector3.forward, randomRotation);
        StartCoroutine(FireAnimation());
    }

    IEnumerator FireAnimation()
    {
        FireSlot.SetActive(true);
        yield return new WaitForSeconds(0.075f);
        FireSlot.SetActive(false);
    }

    public void StartTrail()
    {
        gunTrailRenderer.Clear();
        gunTrailRenderer.enabled = true;
        // The stop is scheduled by method name. Calling this again before it fires schedules one
        // more stop without cancelling the earlier one.
        Invoke("StopTrail", 3f);
    }

    public void StopTrail()
    {
        gunTrailRenderer.Clear();
        gunTrailRenderer.enabled = false;
    }

    public void SetCollidersActive(bool newState)
    {
        Colliders.SetActive(newState);
    }

    public void SetBlobShadowActive(bool newState)
    {
        BlobShadow.SetActive(newState);
    }

    public GameObject GetGunModel()
    {
        return GunModel;
    }

    public void SetGunRenderer(bool condition)
    {
        GunModel.SetActive(condition);
    }
}
