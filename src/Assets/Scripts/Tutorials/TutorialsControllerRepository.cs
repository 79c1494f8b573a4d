using UnityEngine;

//  The scene's tutorials: MasterController hands them to the TutorialsController when the scene starts
public class TutorialsControllerRepository : MonoBehaviour
{
    #region Variables
    //  Indexed by TutorialsIndex in the mission scenes
    [SerializeField] private Tutorial[] sceneTutorials;

    //  Camera the tutorial is drawn over (the scene's MainCamera when empty)
    [SerializeField] private Camera tutorialCamera;

    //  Canvas of the scene, hidden while a rails tutorial is shown
    [SerializeField] private Canvas tutorialCanvas;

    [SerializeField] private float canvasPlaneDistance = 1f;

    //  Freezes the screen under the tutorial with a snapshot of the cameras
    [SerializeField] private bool useSnapshot = true;

    //  The scene is a mission on rails: its tutorials are shown during the gameplay
    [SerializeField] private bool showRailsTutorials;
    #endregion

    #region Methods
    public void SetSceneTutorials()
    {
        TutorialsController.instance.SetSceneTutorials(sceneTutorials);
        TutorialsController.instance.ConfigTutorialsController(tutorialCamera ? tutorialCamera.gameObject : null,
            tutorialCanvas, canvasPlaneDistance, useSnapshot);
    }

    public bool GetShowRailsTutorials()
    {
        return showRailsTutorials;
    }
    #endregion
}
