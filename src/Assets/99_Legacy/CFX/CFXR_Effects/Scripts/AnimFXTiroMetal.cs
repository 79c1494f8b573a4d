/*
 * Plays a spark-and-hole hit effect on metal, and replays it each time the object is enabled.
 * Resetar cancels coroutines, hides parts, puts the floor piece Chao back under this object at
 * local (0, 0, 0.15), sets the hole's rotation and size, and normalizes scale. Animate then shows
 * the hole, audio and sparks, drops Chao onto the floor below by raycast, and flashes the blob
 * light. Coroutines clear the blob light after 0.05 s and hide the sparks and audio after 1 s.
 */
using UnityEngine;
using System.Collections;

public class AnimFXTiroMetal : MonoBehaviour 
{
    [SerializeField]
    GameObject Faiscas;
    [SerializeField]
    GameObject Luz;    
    [SerializeField]
    GameObject Buraco;
    [SerializeField]
    GameObject Audio;    
    [SerializeField]
    GameObject Chao;

    float defaultVolume = 1f;

	int layerMask;

    Vector3 positionTemp;

    Vector3 tempScale;
    Vector3 posicaoInicialChao;

    Transform myTransform;
    Transform buracoTransform;
    Transform chaoTransform;

    RaycastHit hit;

    GameObject tempFather;

    LensFlare lensFlareComponent;
    AudioSource audioSourceComponent;

	void Awake ()     
    {
        lensFlareComponent = Luz.GetComponent<LensFlare>();
        audioSourceComponent = Audio.GetComponent<AudioSource>();

        lensFlareComponent.enabled = false;

        posicaoInicialChao.x = 0f;
        posicaoInicialChao.y = 0f;
        posicaoInicialChao.z = 0.15f;

        myTransform = transform;
        buracoTransform = Buraco.transform;
        chaoTransform = Chao.transform;

        // Bit mask for the layer named "Floor", so the raycast in Animate hits only that layer.
        layerMask = 1 << LayerMask.NameToLayer("Floor");
        // Sets the shared blob light colour when the component wakes, before any Animate.
        DraveZo.GlobalLightController.SetBlobLightColor(new Color(1, 0.95f, 0.7f));
    }

    private void OnEnable()
    {
        // OnEnable runs after Awake on first activation, so the cached components are ready; every
        // reactivation replays the effect.
        Animate();
    }

    public void Resetar()
    {
        StopAllCoroutines();

        audioSourceComponent.volume = 1f;
        Audio.SetActive(false);
        Faiscas.SetActive(false);

        // The miss branch in Animate overwrites posicaoInicialChao with world coordinates, so it
        // is restored here before use as a local position.
        posicaoInicialChao.x = 0f;
        posicaoInicialChao.y = 0f;
        posicaoInicialChao.z = 0.15f;
        // A hit in Animate moves Chao under the neutral transform; reparenting first makes the
        // local position relative to this effect again.
        chaoTransform.parent = myTransform;
        chaoTransform.localPosition = posicaoInicialChao;

        lensFlareComponent.enabled = true;
        Luz.SetActive(false);

        Buraco.SetActive(false);
        // Relative turn about Z, adding 0 to 358 degrees each reset.
        buracoTransform.Rotate(Vector3.forward * Random.Range(0, 359));

        // 0.16 to 0.19, the same on every axis.
        tempScale.x = Random.Range(16, 20) * 0.01f;
        tempScale.y = tempScale.x;
        tempScale.z = tempScale.x;

        buracoTransform.localScale = tempScale;

        // Each step is guarded: with no parent the object ends up under the neutral transform, and
        // with no neutral transform the local scale becomes one under the current parent.
        if (myTransform.parent != null)
        {
            tempFather = myTransform.parent.gameObject;
        }

        else
        {
            tempFather = null;
        }

        if (MasterController.instance.NullParentController != null)
        {
            myTransform.parent = MasterController.instance.NullParentController.GetTransform();
        }

        myTransform.localScale = Vector3.one;

        if (tempFather != null)
        {
            myTransform.parent = tempFather.transform;
        }
    }

    IEnumerator DelayDesligarLuz(float tempo)
    {
        yield return new WaitForSeconds(tempo);

        DraveZo.GlobalLightController.SetBlobLightPosition(Vector4.zero);
    }

    IEnumerator DelayDesligarFaiscas(float tempo)
    {
        yield return new WaitForSeconds(tempo);

        Faiscas.SetActive(false);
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
        audioSourceComponent.pitch = Random.Range(80, 120) * 0.01f;
        if (SoundController.instance)
        {
            audioSourceComponent.volume = defaultVolume * SoundController.instance.GetMasterFxVolume();
        }

        else
        {
            audioSourceComponent.volume = defaultVolume * PlayerPrefsEncrypted.GetFloat("CFG_FXVolume");
        }

        Faiscas.SetActive(true);
        
        // Casts 20 units straight down from Chao against Floor only; on a hit Chao snaps to the
        // hit point with world-aligned rotation and moves under the neutral transform, so it stays
        // put if this object moves.
        if (Physics.Raycast(Chao.transform.position, -Vector3.up, out hit, 20f, layerMask))
        {
            chaoTransform.position = hit.point;
            chaoTransform.rotation = Quaternion.identity;
            chaoTransform.parent = MasterController.instance.NullParentController.GetTransform();
            
        }

        else
        {
            // On a miss Chao is placed at y = -999 under this object's x and z.
            posicaoInicialChao.x = myTransform.position.x;
            posicaoInicialChao.y = -999;
            posicaoInicialChao.z = myTransform.position.z;

            chaoTransform.position = posicaoInicialChao;
        }

        DraveZo.GlobalLightController.SetBlobLightPosition(new Vector4(myTransform.position.x, myTransform.position.y, myTransform.position.z, 10));

        StartCoroutine(DelayDesligarLuz(0.05f));
        StartCoroutine(DelayDesligarFaiscas(1));                           
        StartCoroutine(DelayDesligarAudio(1));
    }
}
