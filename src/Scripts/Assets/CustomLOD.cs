/*
 * Swaps this object's skinned mesh between a mid and a low detail version, checking every 0.1
 * seconds from a coroutine. Start finds a camera and calls Enable, which resets the level and
 * restarts the check. UpdateMesh picks a level from visibility and from camera distance times
 * field of view. The Set methods write the mesh only when the level changes.
 */
using System.Collections;
using UnityEngine;

public class CustomLOD : MonoBehaviour
{
    public Mesh polyMID;
    public Mesh polyLOW;

    public Material materialHIGH;

    private Transform mainCameraTransform;

    private const float MIDPOLYMAX = 300f;

    private Transform myTransform;

    private GameObject MainCamera;

    private Camera cameraConfigurations;

    private float secondsToUpdate = 0.1f;

    private SkinnedMeshRenderer mySkinnedRenderer;
    private IEnumerator routine;
    private float calculation;
    /// <summary>
    /// Starts at -1, which matches no real level, so the first Set call after Enable always assigns
    /// a mesh.
    /// </summary>
    private int previousLodLevel = -1;
    private int currentLODLevel;


    private void Awake() {
        myTransform = transform;
        enabled = true;
    }

    private void Start() {
        cameraConfigurations = Camera.main;
        if (cameraConfigurations != null) {
            MainCamera = cameraConfigurations.gameObject;
            mainCameraTransform = MainCamera.transform;
        } else {
            // Used when no camera is tagged main; one of the two must exist, because UpdateMesh
            // reads its transform and field of view.
            MainCamera = GameObject.Find("Camera Environment");
            mainCameraTransform = MainCamera.transform;
            cameraConfigurations = MainCamera.GetComponent<Camera>();
        }
        Enable();
    }

    public void Enable() {
        enabled = true;
        previousLodLevel = -1;
        currentLODLevel = 0;
        // Stopping first keeps repeated Enable calls from running two checking coroutines at once.
        StopMyRoutine();
        mySkinnedRenderer = GetComponent<SkinnedMeshRenderer>();
        mySkinnedRenderer.sharedMaterial = materialHIGH;
        routine = CheckLODRoutine();
        StartCoroutine(routine);
    }

    public void StopMyRoutine() {
        if (routine != null) {
            StopCoroutine(routine);
            routine = null;
        }
    }

    IEnumerator CheckLODRoutine() {
        while (true) {
            UpdateMesh();
            yield return new WaitForSeconds(secondsToUpdate);
        }
    }

    public void UpdateMesh() {
        if (mySkinnedRenderer.isVisible) {
            // Example: 5 units away at a 60 degree field of view gives 300, which is not above
            // MIDPOLYMAX, so the mid mesh is used; 6 units gives 360 and switches to low.
            calculation = Vector3.Distance(myTransform.position, mainCameraTransform.position) * cameraConfigurations.fieldOfView;
            if (calculation > MIDPOLYMAX) {
                SetLowMesh();
            } else {
                SetMidMesh();
            }
        } else {
            SetLowMesh();
        }
    }

    public void SetLowMesh() {
        currentLODLevel = 2;
        if (currentLODLevel != previousLodLevel) {
            previousLodLevel = currentLODLevel;
            mySkinnedRenderer.sharedMesh = polyLOW;
        }
    }

    public void SetMidMesh() {
        currentLODLevel = 1;
        if (currentLODLevel != previousLodLevel) {
            previousLodLevel = currentLODLevel;
            mySkinnedRenderer.sharedMesh = polyMID;
        }
    }

    public Mesh GetSkinnedMeshMID() {
        return polyMID;
    }

    public Material GetMaterialHIGH() {
        return materialHIGH;
    }
}
