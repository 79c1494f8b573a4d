/*
 * Plays an armoured-glass hit: a large hole, shards, audio and one floor piece (Chao) dropped onto
 * the floor below. Resetar cancels coroutines, hides parts, restores Chao to local (0, 0, -0.15),
 * sets the hole's rotation and size, and normalizes scale. Animate shows the hole, audio and
 * shards, then raycasts Chao onto the Floor layer. Shards hide after 1.2 s and audio after 1 s; no
 * blob light is used.
 */
using UnityEngine;
using System.Collections;

public class AnimFXTiroVidroBlindado: MonoBehaviour 
{
    [SerializeField]
    GameObject Cacos;
    [SerializeField]
    GameObject Buraco;
    [SerializeField]
    GameObject Chao;
    [SerializeField]
    GameObject Audio;
    [SerializeField]
    AudioSource audioSourceComponent;
    float defaultVolume = 1f;
        
	int layerMask;

    Vector3 tempScale;
    Vector3 posicaoInicialChao;
    Vector3 positionTemp;

    Transform myTransform;
    Transform buracoTransform;
    Transform chaoTransform;

    RaycastHit hit;

    GameObject tempFather;

    void Awake () 
    {       
        myTransform = transform;
        buracoTransform = Buraco.transform;
        chaoTransform = Chao.transform;

        posicaoInicialChao.x = 0f;
        posicaoInicialChao.y = 0f;
        // Resetar writes z = -0.15 before each use, so this 0.15 is replaced on the first Animate.
        posicaoInicialChao.z = 0.15f;
    }

    private void Start()
    {
        // The layer mask is built in Start, which runs after Awake.
        layerMask = 1 << LayerMask.NameToLayer("Floor");
    }

    public void Resetar()
    {
        StopAllCoroutines();

        audioSourceComponent.volume = 1f;

        Audio.SetActive(false);
        Cacos.SetActive(false);

        posicaoInicialChao.x = 0f;
        posicaoInicialChao.y = 0f;
        // Rewritten each reset because the miss branch in Animate replaces this vector with world
        // coordinates.
        posicaoInicialChao.z = -0.15f;
        chaoTransform.localPosition = posicaoInicialChao;

        Buraco.SetActive(false);
        buracoTransform.Rotate(Vector3.forward * Random.Range(0, 359));

        // 0.80 to 0.85, the same on every axis.
        tempScale.x = Random.Range(80, 86) * 0.01f;
        tempScale.y = tempScale.x;
        tempScale.z = tempScale.x;

        buracoTransform.localScale = tempScale;

        myTransform.localScale = Vector3.one;

        // Requires a parent, because parent.gameObject is read with no null check.
        tempFather = myTransform.parent.gameObject;

        myTransform.parent = MasterController.instance.NullParentController.GetTransform();
        myTransform.localScale = Vector3.one;
        myTransform.parent = tempFather.transform;
    }

    IEnumerator DelayDesligarCacos(float tempo)
    {
        yield return new WaitForSeconds(tempo);

        Cacos.SetActive(false);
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

        Cacos.SetActive(true);

        // The ray starts from Chao's position as Resetar just restored it. On a hit Chao snaps to
        // the point with world-aligned rotation; on a miss it goes to y = -999 under this object's
        // x and z.
        if (Physics.Raycast(chaoTransform.position, -Vector3.up, out hit, 20f, layerMask))
        {
            chaoTransform.position = hit.point;
            chaoTransform.rotation = Quaternion.identity;
        }

        else
        {
            posicaoInicialChao.x = myTransform.position.x;
            posicaoInicialChao.y = -999;
            posicaoInicialChao.z = myTransform.position.z;

            chaoTransform.position = posicaoInicialChao;
        }

        StartCoroutine(DelayDesligarCacos(1.2f));        
        StartCoroutine(DelayDesligarAudio(1));
    }
}
