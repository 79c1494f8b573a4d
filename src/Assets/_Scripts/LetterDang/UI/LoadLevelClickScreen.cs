using UnityEngine;

/// <summary>
/// Intro screen: once the logo animation allows it, a tap anywhere loads the next scene.
/// </summary>
public class LoadLevelClickScreen : MonoBehaviour
{
    [SerializeField] private string sceneToLoad = "MissionSelect";

    private bool canLoad;
    private bool loadCalled;

    void Update()
    {
        if (!canLoad || loadCalled)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            LoadLevel();
        }
    }

    public void SetCanLoad(bool newState)
    {
        canLoad = newState;
    }

    void LoadLevel()
    {
        loadCalled = true;
        FXLoadingAnimationController.instance.LoadNextScene(sceneToLoad, true);
    }
}
