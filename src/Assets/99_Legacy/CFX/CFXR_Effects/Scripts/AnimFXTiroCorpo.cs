/*
 * Plays a short flash effect: Animate resets state, shows the light-effect object and the audio
 * object, places the global blob light at the effect's position, then starts three coroutines.
 * They clear the blob light after 0.05 s, hide the effect after 0.3 s and hide the audio after 1
 * s. Resetar stops pending coroutines first, so a repeat hit restarts the whole timeline.
 */
using UnityEngine;
using System.Collections;

public class AnimFXTiroCorpo : MonoBehaviour 
{
    [SerializeField]
    GameObject EfeitoLuz;   
    [SerializeField]
    GameObject Luz;    
    [SerializeField]
    GameObject Audio;

    float defaultVolume = 1f;
   
    bool lightComponentColorIsSet;

    Vector3 tempScale;

    Transform efeitoLuzTransform;

    GameObject tempFather;

    Light lightComponent;
   
    
	void Awake () 
    {
        // Awake caches the Light and leaves it disabled; Resetar later re-enables the component
        // but deactivates its GameObject.
        lightComponent = Luz.GetComponent<Light>();
        lightComponent.enabled = false;
        efeitoLuzTransform = EfeitoLuz.transform;
	}
    
    public void Resetar()
    {
        StopAllCoroutines();

        Audio.SetActive(false);

        lightComponent.enabled = true;
        Luz.SetActive(false);

        // Rotate is relative, so each reset adds a random 0 to 358 degree turn about Z to the
        // previous angle rather than setting one.
        efeitoLuzTransform.Rotate(Vector3.forward * Random.Range(0, 359));

        EfeitoLuz.SetActive(false);
    }

    IEnumerator DelayDesligarLuz(float tempo)
    {
        yield return new WaitForSeconds(tempo);
        
        DraveZo.GlobalLightController.SetBlobLightPosition(Vector4.zero);
    }

    IEnumerator DelayDesligarEfeitoLuz(float tempo)
    {
        yield return new WaitForSeconds(tempo);

        EfeitoLuz.SetActive(false);
    }

    IEnumerator DelayDesligarAudio(float tempo)
    {
        yield return new WaitForSeconds(tempo);

        Audio.SetActive(false);
    }

    public void Animate()
    {
        Resetar();
        EfeitoLuz.SetActive(true);
        Audio.SetActive(true);

        DraveZo.GlobalLightController.SetBlobLightPosition(new Vector4(efeitoLuzTransform.position.x, efeitoLuzTransform.position.y, efeitoLuzTransform.position.z, 10));

        StartCoroutine(DelayDesligarLuz(0.05f));
        StartCoroutine(DelayDesligarEfeitoLuz(0.3f));        
        StartCoroutine(DelayDesligarAudio(1f));
    }

   
}
