/*
 * Plays a bullet-hole effect on wood. Resetar cancels pending coroutines, hides every part, sets
 * the hole's rotation and scale, and normalizes this object's scale. Animate then shows the hole,
 * dust and audio, sets a random pitch and a volume scaled by the effects-volume setting, and
 * flashes the global blob light. Coroutines clear the blob light after 0.05 s and hide the dust
 * and audio after 1 s.
 */
using UnityEngine;
using System.Collections;

public class AnimFXTiroMadeira : MonoBehaviour 
{
    [SerializeField]
    GameObject Poeira;
    [SerializeField]
    GameObject Buraco;
    [SerializeField]
    GameObject Audio;  
    [SerializeField]
    GameObject Luz;

    float defaultVolume = 1f;

    int[] angulos = new int[] { 0, 180 };
    
    Vector3 tempScale;

    Transform myTransform;
    Transform buracoTransform;

    GameObject tempFather;

    Light lightComponent;
    AudioSource audioSourceComponent;

	void Awake () 
    {
        lightComponent = Luz.GetComponent<Light>();

        audioSourceComponent = Audio.GetComponent<AudioSource>();

        lightComponent.enabled = false;

        myTransform = transform;
        buracoTransform = Buraco.transform;
    }
    
    public void Resetar()
    {
        StopAllCoroutines();
        
        audioSourceComponent.volume = 1f;
        Audio.SetActive(false);
        Poeira.SetActive(false);

        lightComponent.enabled = true;
        Luz.SetActive(false);

        Buraco.SetActive(false);
        // With int bounds Random.Range excludes the maximum, so Random.Range(1, 2) always returns
        // 1 and the hole turns by angulos[1], 180 degrees, on each reset.
        buracoTransform.Rotate(Vector3.forward * angulos[Random.Range(1, 2)]);

        // x is 0.24 or 0.25 and y runs from 0.23 to 0.39, so the hole gets a random vertical
        // stretch; z copies x.
        tempScale.x = Random.Range(24, 26) * 0.01f;
        tempScale.y = Random.Range(23, 40) * 0.01f;
        tempScale.z = tempScale.x;

        buracoTransform.localScale = tempScale;

        // Requires a parent, because parent.gameObject is read with no null check.
        tempFather = myTransform.parent.gameObject;

        // Assigning Transform.parent keeps world scale, so setting localScale to one under the
        // neutral transform and then moving back leaves the object with that world scale whatever
        // its own parent's scale is.
        myTransform.parent = MasterController.instance.NullParentController.GetTransform();
        myTransform.localScale = Vector3.one;
        myTransform.parent = tempFather.transform;
    }

    IEnumerator DelayDesligarLuz(float tempo)
    {
        yield return new WaitForSeconds(tempo);

        DraveZo.GlobalLightController.SetBlobLightPosition(Vector4.zero);
    }

    IEnumerator DelayDesligarCacos(float tempo)
    {
        yield return new WaitForSeconds(tempo);
        
        Poeira.SetActive(false);
    }

    IEnumerator DelayDesligarAudio(float tempo)
    {
        yield return new WaitForSeconds(tempo);        
        
        Audio.SetActive(false);        
    }

    public void Animate()
    {
        Resetar();

        Buraco.SetActive(true);
        Audio.SetActive(true);
        // Integers 80 to 119 times 0.01 give a pitch from 0.80 to 1.19.
        audioSourceComponent.pitch = Random.Range(80, 120) * 0.01f;
        // Volume comes from SoundController when an instance exists, otherwise from the stored
        // "CFG_FXVolume" value.
        if(SoundController.instance)
        {
            audioSourceComponent.volume = defaultVolume * SoundController.instance.GetMasterFxVolume();
        }

        else
        {
            audioSourceComponent.volume = defaultVolume * PlayerPrefsEncrypted.GetFloat("CFG_FXVolume");
        }

        Poeira.SetActive(true);

        DraveZo.GlobalLightController.SetBlobLightPosition(new Vector4(myTransform.position.x, myTransform.position.y, myTransform.position.z, 10));

        StartCoroutine(DelayDesligarLuz(0.05f));
        StartCoroutine(DelayDesligarCacos(1));        
        StartCoroutine(DelayDesligarAudio(1));
    }
}
