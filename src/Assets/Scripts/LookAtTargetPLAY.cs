/*
 * Drives a camera's rotation and field of view. While activated, it eases the FOV toward a
 * requested or default value and turns to look at MasterController's TargetRealtimeFollow. While
 * not activated, it eases rotation back to its parent's rotation and FOV back to the default. The
 * easing factor comes from smoothSeconds as deltaTime * 4 / smoothSeconds. Callers steer it
 * through the setters, and StartUpdates/StopUpdates toggle the component so LateUpdate halts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LookAtTargetPLAY : MonoBehaviour
{

    public Transform Target;
    public Transform ParentTransform;

    public bool activated;
    private bool animationZoom;

    private bool dontZoomIn;

    const float initialFov = 45f;

    [SerializeField]
    private float smoothSeconds = 4f;
    private float smoothStep;

    private float defaultFov = initialFov;
    private float fovTemp = initialFov;
    private float newFov = initialFov;

    private Vector3 positionTemp;

    private Quaternion rotationTemp;

    private Transform myTransform;
    private Camera myCamera;

    private void Awake()
    {
        myTransform = transform;

        // Throws if the camera has no parent.
        ParentTransform = myTransform.parent.transform;

        myCamera = GetComponent<Camera>();
    }

    // Use this for initialization
    void Start()
    {
        ParentTransform = myTransform.parent.transform;

        // Needs MasterController.instance to exist by the time Start runs.
        Target = MasterController.instance.TargetRealtimeFollow.transform;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        UpdateRotation();
    }

    public void SetDontZoom(bool value)
    {
        dontZoomIn = value;
    }

    public void SetEnable(bool condition)
    {
        if (condition)
            activated = true;
        else
        {
            // While the player is dead, a request to deactivate is ignored and tracking stays on.
            if (!MasterController.instance.GameController.GetPlayerIsDead())
                activated = false;
            else
                activated = true;
        }
    }

    public void SetSmoothSeconds(float value)
    {
        smoothSeconds = value;
    }

    public float GetSmoothSeconds()
    {
        return smoothSeconds;
    }

    public bool GetEnable()
    {
        return activated;
    }

    public void ResetFOV()
    {
        // Copies defaultFov as it is now; a later SetDefaultFOV does not change newFov.
        newFov = defaultFov;
    }

    public void SetFOV(float value)
    {
        newFov = value;
    }

    public void SetDefaultFOV(float value)
    {
        defaultFov = value;
    }

    public void ResetDefaultFOVToInitial()
    {
        defaultFov = initialFov;
    }

    public void TurnOnAnimationZoom()
    {
        animationZoom = true;
    }

    public void TurnOffAnimationZoom()
    {
        animationZoom = false;
    }

    public void SetLowSpeedTracking()
    {
        // Gives a factor of deltaTime * 0.4, about 0.007 per frame at 60 fps.
        smoothSeconds = 10;
    }

    public void SetHighSpeedTracking()
    {
        // Gives a factor of deltaTime * 40, about 0.67 per frame at 60 fps.
        smoothSeconds = 0.1f;
    }

    IEnumerator SetEnableDelayed(bool condition)
    {
        yield return new WaitForSeconds(0.5f);

        if (condition)
            activated = true;
        else
            activated = false;
    }

    public void StartUpdates()
    {
        enabled = true;
    }

    public void StopUpdates()
    {
        enabled = false;
    }

    public void ResetParent()
    {
        ParentTransform = myTransform.parent.transform;
    }

    void UpdateRotation()
    {
        if (activated)
        {
            fovTemp = myCamera.fieldOfView;
            if (!animationZoom)
            {
                // With smoothSeconds 4 the factor equals deltaTime, e.g. 0.02 closes 2% of the FOV
                // gap per frame.
                smoothStep = Time.deltaTime * (4 * (1 / smoothSeconds));
                if(dontZoomIn)
                {
                    myCamera.fieldOfView = Mathf.Lerp(fovTemp, defaultFov, smoothStep);
                }
                else
                {
                    smoothStep = Time.deltaTime * (4 * (1 / smoothSeconds));
                    // A requested FOV below 1, such as SetFOV(0), counts as no request and falls
                    // back to defaultFov.
                    if (newFov < 1)
                    {
                        myCamera.fieldOfView = Mathf.Lerp(fovTemp, defaultFov, smoothStep);
                    }
                    else
                    {
                        myCamera.fieldOfView = Mathf.Lerp(fovTemp, newFov, smoothStep);
                    }
                }               
            }
            else
            {
                smoothStep = Time.deltaTime * (4 * (1 / smoothSeconds));
                myCamera.fieldOfView = Mathf.Lerp(fovTemp, defaultFov, smoothStep);
            }
            {
                // Below a height of -10 the camera holds its rotation, though the FOV still eases.
                if (Target.position.y > -10)
                {
                    rotationTemp = Quaternion.LookRotation(Target.position - myTransform.position, Vector3.up);

                    myTransform.rotation = Quaternion.Lerp(myTransform.rotation, rotationTemp, smoothStep);
                }
            }
        }
        else
        {
            if (animationZoom)
            {
                smoothStep = Time.deltaTime * (4 * (1 / smoothSeconds));
            }
            else
            {
                // Here the rate ignores smoothSeconds and matches smoothSeconds = 4.
                smoothStep = Time.deltaTime;
            }

            // Requires ParentTransform, which is set in Awake and refreshed by ResetParent.
            myTransform.rotation = Quaternion.Lerp(myTransform.rotation, ParentTransform.rotation, smoothStep);

            fovTemp = myCamera.fieldOfView;
            myCamera.fieldOfView = Mathf.Lerp(fovTemp, defaultFov, smoothStep);
        }
    }
}
