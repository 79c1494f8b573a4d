/*
 * Plays a stone-hit effect with a hole, audio, a blob-light flash and two smoke layers. Resetar
 * cancels pending coroutines, hides every part, sets the hole's rotation and size, and normalizes
 * scale. Animate shows the hole and audio, sets pitch and volume, flashes the blob light and
 * starts a timeline. Dark smoke appears at once, light smoke at 0.25 s, the blob light clears at
 * 0.05 s, dark smoke hides at 0.8 s, audio at 1 s and light smoke at 6 s. A new Animate cancels
 * that timeline.
 */
using UnityEngine;
using System.Collections;

public class AnimFXTiroPedra : MonoBehaviour 
{
    [SerializeField]
    GameObject Luz;
    [SerializeField]
    GameObject Buraco;

    [SerializeField]
    GameObject SmokeLight;

    [SerializeField]
    GameObject SmokeDark;
    
    [SerializeField]
    GameObject Audio;

    float defaultVolume = 1f;

    Vector3 tempScale;

    Transform myTransform;
    Transform buracoTransform;

    GameObject tempFather;

    LensFlare lensFlareComponent;
    AudioSource audioSourceComponent;

	void Awake () 
    {
        lensFlareComponent = Luz.GetComponent<LensFlare>();

        audioSourceComponent = Audio.GetComponent<AudioSource>();

        lensFlareComponent.enabled = false;

        myTransform = transform;
        buracoTransform = Buraco.transform;

        // Sets the shared blob light colour when the component wakes, before any Animate.
        DraveZo.GlobalLightController.SetBlobLightColor(new Color(1, 0.95f, 0.7f));
    }
    
    public void Resetar()
    {
        StopAllCoroutines();

        audioSourceComponent.volume = 1f;
        Buraco.SetActive(false);
        Audio.SetActive(false);

        // Awake disabled the flare; here the component is re-enabled while the Luz object itself
        // is deactivated.
        lensFlareComponent.enabled = true;
        Luz.SetActive(false);

        SmokeLight.SetActive(false);
        SmokeDark.SetActive(false);

        buracoTransform.Rotate(Vector3.forward * Random.Range(0, 359));

        // 0.30 to 0.35, the same on every axis.
        tempScale.x = Random.Range(30, 36) * 0.01f;
        tempScale.y = tempScale.x;
        tempScale.z = tempScale.x;

        buracoTransform.localScale = tempScale;

        // Requires a parent, because parent.gameObject is read with no null check.
        tempFather = myTransform.parent.gameObject;

        myTransform.parent = MasterController.instance.NullParentController.GetTransform();
        myTransform.localScale = Vector3.one;
        myTransform.parent = tempFather.transform;
    }

    IEnumerator DelayDesligarLuz(float tempo)
    {
        yield return new WaitForSeconds(tempo);

        DraveZo.GlobalLightController.SetBlobLightPosition(Vector4.zero);
    }

    IEnumerator DelayDesligarSmokeLight(float tempo)
    {
        yield return new WaitForSeconds(tempo);

        SmokeLight.SetActive(false);
    }

    IEnumerator DelayDesligarSmokeDark(float tempo)
    {
        yield return new WaitForSeconds(tempo);

        SmokeDark.SetActive(false);
    }

    IEnumerator DelayDesligarAudio(float tempo)
    {
        yield return new WaitForSeconds(tempo);

        Audio.SetActive(false);
    }

    /// <summary>
    /// The first statement runs as soon as the coroutine starts, so dark smoke appears in the same
    /// frame as Animate; light smoke follows after tempo seconds.
    /// </summary>
    IEnumerator DelayLigarSmoke(float tempo)
    {
        SmokeDark.SetActive(true);
        yield return new WaitForSeconds(tempo);
        SmokeLight.SetActive(true);
    }

    public void Animate()
    {
        Resetar();

        Buraco.SetActive(true);
        Audio.SetActive(true);
        // Integers 80 to 119 times 0.01 give a pitch from 0.80 to 1.19.
        audioSourceComponent.pitch = Random.Range(80, 120) * 0.01f;
        if (SoundController.instance)
        {
            audioSourceComponent.volume = defaultVolume * SoundController.instance.GetMasterFxVolume();
        }

        else
        {
            audioSourceComponent.volume = defaultVolume * PlayerPrefsEncrypted.GetFloat("CFG_FXVolume");
        }
               
        DraveZo.GlobalLightController.SetBlobLightPosition(new Vector4(myTransform.position.x, myTransform.position.y, myTransform.position.z, 10));

        StartCoroutine(DelayDesligarLuz(0.05f));
        StartCoroutine(DelayLigarSmoke(0.25f));
        StartCoroutine(DelayDesligarSmokeDark(0.8f));
        // Light smoke lasts longest, but the next Animate stops this coroutine and Resetar hides
        // the smoke directly, so a hit within 6 s cuts it short.
        StartCoroutine(DelayDesligarSmokeLight(6));        
        StartCoroutine(DelayDesligarAudio(1));
    }
}
