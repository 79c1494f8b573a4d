/*
 * Blends the fog, skybox colour and main camera far clip plane between the defaults captured in
 * Start and a darker target setting. ActivateDarkness and DeactivateDarkness each set shared flags
 * and start the same coroutine. Every frame it moves each value part of the way toward its target,
 * until the far clip plane is within 0.5 of the goal.
 */
using UnityEngine;
using System.Collections;

public class GIController : MonoBehaviour
{
    [SerializeField]
    Material skyboxMaterial;
    Color defaultFogColor;
    Color defaultSkyboxColor;
    public float smoothSpeed;
    public float newFogStartDistance;
    public float newFogEndDistance;
    public Color FogDarkColor;
    bool activate;
    bool deathIllumination;
    float defaultFogStartDistance;
    float defaultFogEndDistance;
    float defaultCameraFarClipPlane;

    void Start()
    {

        if (skyboxMaterial == null)
        {
            // Fallback when no material is assigned; this needs an object named "SkyboxCube" with
            // a MeshRenderer in the scene.
            skyboxMaterial = GameObject.Find("SkyboxCube").GetComponent<MeshRenderer>().material;
        }
        deathIllumination = false;
        defaultSkyboxColor = Color.gray;
        skyboxMaterial.SetColor("_Tint", defaultSkyboxColor);
        // The defaults are captured once here, and DeactivateDarkness returns to these values.
        defaultFogColor = RenderSettings.fogColor;
        defaultFogStartDistance = RenderSettings.fogStartDistance;
        defaultFogEndDistance = RenderSettings.fogEndDistance;
        defaultCameraFarClipPlane = Camera.main.farClipPlane;
    }

    public void ActivateDarkness(float otherFogStartDistance, float otherFogEndDistance)
    {
        newFogStartDistance = otherFogStartDistance;
        newFogEndDistance = otherFogEndDistance;
        ActivateDarkness();
    }

    public void ActivateDarkness()
    {
        deathIllumination = true;
        activate = true;
        StartCoroutine(ActivateCoroutine());
    }

    public void DeactivateDarkness()
    {
        deathIllumination = false;
        // Every call starts another coroutine. All of them read the same flags, so a reversal also
        // switches any loops that are still running.
        activate = true;
        StartCoroutine(ActivateCoroutine());
    }

    public void StopMyCoroutines()
    {
        // Stops the blend where it is, leaving fog and camera values partway between the two
        // states.
        StopAllCoroutines();
    }

    IEnumerator ActivateCoroutine()
    {

        while (activate == true)
        {

            if (deathIllumination == true)
            {

                if (Mathf.Abs(Camera.main.farClipPlane - (newFogEndDistance * 2f)) > 0.5f)
                {
                    // Each step moves a fraction smoothSpeed*deltaTime of the remaining gap. For
                    // example, with smoothSpeed 2 at 60 fps about 3.3% of the gap closes per
                    // frame, so the values ease in rather than moving at a constant rate.
                    Camera.main.farClipPlane = Mathf.Lerp(RenderSettings.fogEndDistance, newFogEndDistance * 2f, smoothSpeed * Time.deltaTime);
                    skyboxMaterial.SetColor("_Color", Color.Lerp(skyboxMaterial.GetColor("_Color"), FogDarkColor, smoothSpeed * Time.deltaTime));
                    RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor, FogDarkColor, smoothSpeed * Time.deltaTime);
                    RenderSettings.fogStartDistance = Mathf.Lerp(RenderSettings.fogStartDistance, newFogStartDistance, smoothSpeed * Time.deltaTime);
                    RenderSettings.fogEndDistance = Mathf.Lerp(RenderSettings.fogEndDistance, newFogEndDistance * 2f, smoothSpeed * Time.deltaTime);
                }
                else
                {
                    deathIllumination = false;
                    activate = false;
                }
                yield return null;

            }
            else
            {
                // The restore ends once the far clip plane is within 0.5 of its captured default;
                // the fog and colour values stop wherever they are at that frame.
                if (Mathf.Abs(Camera.main.farClipPlane - defaultCameraFarClipPlane) > 0.5f)
                {
                    Camera.main.farClipPlane = Mathf.Lerp(Camera.main.farClipPlane, defaultCameraFarClipPlane, smoothSpeed * Time.deltaTime);
                    skyboxMaterial.SetColor("_Color", Color.Lerp(skyboxMaterial.GetColor("_Color"), defaultSkyboxColor, smoothSpeed * Time.deltaTime));
                    RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor, defaultFogColor, smoothSpeed * Time.deltaTime);
                    RenderSettings.fogStartDistance = Mathf.Lerp(RenderSettings.fogStartDistance, defaultFogStartDistance, smoothSpeed * Time.deltaTime);
                    RenderSettings.fogEndDistance = Mathf.Lerp(RenderSettings.fogEndDistance, defaultFogEndDistance, smoothSpeed * Time.deltaTime);
                }
                else
                {
                    activate = false;
                }
            }

            yield return null;
        }
    }
}
