/*
 * Holds a cutscene's animation clips, camera transforms and animatable objects, and lets another
 * component overwrite those arrays through CopyParameters. Awake forces both field-of-view values
 * to 45, which replaces the serialized inspector value on every load. In play mode, Start makes
 * sure sceneAnimations holds at least one clip and resets the current index to 0. In edit mode,
 * Update writes newFieldOfView onto the main camera each frame that it runs.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using DraveZo;

[ExecuteInEditMode]
public class TimeControllerHeadersExport : MonoBehaviour
{
    [SerializeField] bool overrideFOV;
    [SerializeField] Animation animationCamera;
    [SerializeField] AnimationClip[] sceneAnimations;
    [SerializeField] Transform[] cutsceneCameras;
    [SerializeField] GameObject[] objectsToAnimate;
    [Range(0.1f, 120)][SerializeField] float newFieldOfView = 45;
    private Camera mainCamera;
    private int inputToProceed = 0;
    private float shakeAmount = 0;
    bool isBossScene = false;
    int currentAnimation = 0;

    [SerializeField] int mainAnimationIndex = 1;

    float initialFOV = 45;

    void Awake()
    {
        initialFOV = 45;
        newFieldOfView = 45;
    }

    void Start()
    {
        mainCamera = Camera.main;

        if (Application.isPlaying)
        {
            // A null array and an empty array both fall back to a one-element array holding the
            // default clip of the Animation component on this GameObject, so that component must
            // be present.
            if (sceneAnimations == null)
            {
                sceneAnimations = new AnimationClip[1];
                sceneAnimations[0] = GetComponent<Animation>().clip;
            }

            if (sceneAnimations.Length == 0)
            {
                sceneAnimations = new AnimationClip[1];
                sceneAnimations[0] = GetComponent<Animation>().clip;
            }

            SetNewAnimation(0);
        }
    }

    void Update()
    {
        // Both branches behave the same: edit mode writes newFieldOfView to the camera cached in
        // Start, and play mode does nothing, so overrideFOV changes nothing here.
        if (overrideFOV == true)
        {
            if (Application.isPlaying)
            {
            }
            else
            {
                mainCamera.fieldOfView = newFieldOfView;
            }
        }
        else
        {
            if (Application.isPlaying)
            {
            }
            else
            {
                mainCamera.fieldOfView = newFieldOfView;
            }
        }
    }

    /// <summary>
    /// Arrays are reference types, so these assignments share the caller's arrays rather than
    /// copying their elements.
    /// </summary>
    public void CopyParameters(AnimationClip[] sceneAnimations_old, Transform[] cutsceneCameras_old, GameObject[] objectsToAnimate_old)
    {
        sceneAnimations = sceneAnimations_old;
        cutsceneCameras = cutsceneCameras_old;
        objectsToAnimate = objectsToAnimate_old;
    }

    public void AnimateObject(int index)
    {
        // The index must be inside objectsToAnimate, and that object needs an Animator for the
        // trigger to be set.
        objectsToAnimate[index].GetComponent<Animator>().SetTrigger("ANIMATE");
    }

    public void DoEvent(int index)
    {
        Debug.Log("DoEvent(" + index + ")");
    }

    public void SetNewAnimation(int i)
    {
        currentAnimation = i;
    }

    public void SetNextAnimation()
    {
        // Only advances the index, with no bounds check; nothing in this class reads
        // currentAnimation.
        currentAnimation++;
    }
}
