/*
 * Plays a glass-hit effect: a hole, shards (Cacos), audio, and two floor pieces placed behind and
 * in front of the hit point. Resetar cancels coroutines, hides parts, returns the floor pieces to
 * local z -0.15 and 0.15, sets the hole's rotation and size, and normalizes scale. Animate then
 * shows the hole and audio, sets pitch and volume, and projects the floor pieces onto the Floor
 * layer through RaycastFloors. It then shows the shards and hides them and the audio after 1 s.
 * Start also runs RaycastFloors once, so the pieces are placed before the first hit.
 */
using System.Collections;
using UnityEngine;

public class AnimFXTiroVidro : MonoBehaviour 
{
    [SerializeField]
    GameObject Cacos;
    [SerializeField]
    GameObject Buraco;
    [SerializeField]
    GameObject Audio;
    [SerializeField]
    GameObject FloorBack;
    [SerializeField]
    GameObject FloorFront;
    /// <summary>
    /// Assigned in the inspector rather than fetched from the Audio object.
    /// </summary>
    [SerializeField]
    AudioSource audioSourceComponent;

    float defaultVolume = 1f;

    Vector3 InitialFloorBackPosition = new Vector3(0f,0f,-0.15f);
    Vector3 InitialFloorFrontPosition = new Vector3(0f, 0f, 0.15f);

    int layerMask;
    Vector3 tempScale;
    Vector3 positionTemp;

    Transform myTransform;
    Transform buracoTransform;    
    Transform floorBackTransform;
    Transform floorFrontTransform;

    RaycastHit hit;

    GameObject tempFather;

	void Awake ()
    {       
        myTransform = transform;
        buracoTransform = Buraco.transform;
        floorBackTransform = FloorBack.transform;
        floorFrontTransform = FloorFront.transform;
        
        // Built in Awake, so the mask is ready for the raycast in Start.
        layerMask = 1 << LayerMask.NameToLayer("Floor");        
    }

    private void Start()
    {
        RaycastFloors();
    }

    public void Resetar()
    {
        StopAllCoroutines();

        audioSourceComponent.volume = 1f;

        Audio.SetActive(false);
        Cacos.SetActive(false);

        // The miss branch in RaycastFloors overwrites these vectors with world coordinates, so
        // they are rewritten before use as local positions.
        InitialFloorBackPosition.x = 0;
        InitialFloorBackPosition.y = 0;
        InitialFloorBackPosition.z = -0.15f;
        
        floorBackTransform.localPosition = InitialFloorBackPosition;

        InitialFloorFrontPosition.x = 0;
        InitialFloorFrontPosition.y = 0;
        InitialFloorFrontPosition.z = 0.15f;

        floorFrontTransform.localPosition = InitialFloorFrontPosition;

        Buraco.SetActive(false);
        buracoTransform.Rotate(Vector3.forward * Random.Range(0, 359));

        // 0.22 to 0.24, the same on every axis.
        tempScale.x = Random.Range(22, 25) * 0.01f;
        tempScale.y = tempScale.x;
        tempScale.z = tempScale.x;

        buracoTransform.localScale = tempScale;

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
            // PlayerPrefs.GetFloat returns 0 when the key is absent, which gives zero volume here.
            audioSourceComponent.volume = defaultVolume * PlayerPrefs.GetFloat("CFG_FXVolume");
        }


        // Runs after Resetar, so each ray starts from the restored local offsets.
        RaycastFloors();

        Cacos.SetActive(true);

        StartCoroutine(DelayDesligarCacos(1));        
        StartCoroutine(DelayDesligarAudio(1));
    }

    /// <summary>
    /// For each floor piece, casts 20 units straight down against Floor. On a hit the piece snaps
    /// to the hit point with world-aligned rotation; on a miss it goes to y = -999 under this
    /// object's x and z.
    /// </summary>
    void RaycastFloors()
    {
        if (Physics.Raycast(floorBackTransform.position, -Vector3.up, out hit, 20f, layerMask))
        {
            floorBackTransform.position = hit.point;
            floorBackTransform.rotation = Quaternion.identity;
        }

        else
        {
            InitialFloorBackPosition.x = myTransform.position.x;
            InitialFloorBackPosition.y = -999;
            InitialFloorBackPosition.z = myTransform.position.z;

            floorBackTransform.position = InitialFloorBackPosition;
        }

        if (Physics.Raycast(floorFrontTransform.position, -Vector3.up, out hit, 20f, layerMask))
        {
            floorFrontTransform.position = hit.point;
            floorFrontTransform.rotation = Quaternion.identity;
        }

        else
        {
            InitialFloorFrontPosition.x = myTransform.position.x;
            InitialFloorFrontPosition.y = -999;
            InitialFloorFrontPosition.z = myTransform.position.z;

            floorFrontTransform.position = InitialFloorFrontPosition;
        }
    }
}
