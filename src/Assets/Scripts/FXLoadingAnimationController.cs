using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

//Scene loader with a transition animation: covers the screen, loads the scene and uncovers it in the new scene.
public class FXLoadingAnimationController : MonoBehaviour
{
    public static FXLoadingAnimationController instance;

    #region Scenes
    [SerializeField] private string mainMenuScene = "MissionSelect";
    [SerializeField] private string menuScene = "Menu";
    [SerializeField] private string postBossScene = "C1_A6_PostBoss";
    //One fly-by scene per act, in act order
    [SerializeField] private string[] flyByScenes = new string[] { "Flyby_Desert", "Flyby_Beach" };
    #endregion

    //Time the cover animation takes before the scene is loaded
    [SerializeField] private float transitionDuration = 1f;

    private Animator myAnimator;
    private AnimatorUpdateMode defaultUpdateMode;
    private AnimatorUpdateMode currentUpdateMode;
    private bool calledLoadNextScene;
    private float elapsedTemp;
    private float bgmVolumeTemp;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        myAnimator = GetComponent<Animator>();
        defaultUpdateMode = myAnimator.updateMode;
        currentUpdateMode = defaultUpdateMode;

        DontDestroyOnLoad(gameObject);
    }

    public void DeleteGameObject()
    {
        Destroy(gameObject);
    }

    #region Load Scenes
    public void LoadNextScene(string scene)
    {
        LoadNextScene(scene, (AudioSource)null);
    }

    public void LoadNextScene(string scene, bool fadeBGM)
    {
        if (fadeBGM && SoundController.instance)
        {
            LoadNextScene(scene, SoundController.instance.GetBGMAudioSource());
        }
        else
        {
            LoadNextScene(scene, (AudioSource)null);
        }
    }

    public void LoadNextScene(string scene, AudioSource bgmToFade)
    {
        //A scene is already being loaded
        if (calledLoadNextScene)
        {
            return;
        }
        calledLoadNextScene = true;
        StartCoroutine(LoadNextSceneRoutine(scene, bgmToFade));
    }

    //Called from missions, which may be paused (Time.timeScale == 0): these run in unscaled time
    public void LoadMainMenu()
    {
        SetAnimatorUpdateMode(AnimatorUpdateMode.UnscaledTime);
        LoadNextScene(mainMenuScene, true);
    }

    public void LoadMenu()
    {
        SetAnimatorUpdateMode(AnimatorUpdateMode.UnscaledTime);
        LoadNextScene(menuScene, true);
    }

    public void LoadPostBossScene()
    {
        SetAnimatorUpdateMode(AnimatorUpdateMode.UnscaledTime);
        LoadNextScene(postBossScene, true);
    }

    //The fly-by of the act being played (Flyby_Desert for act 1, Flyby_Beach for act 2)
    public void LoadFlyByScene()
    {
        SetAnimatorUpdateMode(AnimatorUpdateMode.UnscaledTime);
        LoadNextScene(flyByScenes[Mathf.Clamp(GetActiveSceneAct() - 1, 0, flyByScenes.Length - 1)], true);
    }

    //The act in a mission scene's name, e.g. 2 for "C1_A2_M1_D1"; 0 when the name has none
    int GetActiveSceneAct()
    {
        string sceneName = SceneManager.GetActiveScene().name;
        int actStart = sceneName.IndexOf("_A");
        int act = 0;
        for (int index = actStart + 2; actStart >= 0 && index < sceneName.Length && char.IsDigit(sceneName[index]); index++)
        {
            act = act * 10 + (sceneName[index] - '0');
        }
        return act;
    }

    IEnumerator LoadNextSceneRoutine(string scene, AudioSource bgmToFade)
    {
        Scene previousScene = SceneManager.GetActiveScene();

        myAnimator.updateMode = currentUpdateMode;
        myAnimator.SetTrigger(AnimatorStrings.hash_t_SHOW);

        //Covering the screen (and fading the music)
        bgmVolumeTemp = bgmToFade ? bgmToFade.volume : 0f;
        elapsedTemp = 0f;
        while (elapsedTemp < transitionDuration)
        {
            yield return null;
            elapsedTemp += currentUpdateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            if (bgmToFade)
            {
                bgmToFade.volume = Mathf.Lerp(bgmVolumeTemp, 0f, elapsedTemp / transitionDuration);
            }
        }

        SceneManager.LoadScene(scene);

        //Waiting for the new scene
        while (SceneManager.GetActiveScene() == previousScene)
        {
            yield return null;
        }

        calledLoadNextScene = false;
        myAnimator.SetTrigger(AnimatorStrings.hash_t_HIDE);

        //The next load uses the prefab's update mode unless it is asked again
        currentUpdateMode = defaultUpdateMode;
    }
    #endregion

    #region Setters and Getters
    public void SetAnimatorUpdateMode(AnimatorUpdateMode newUpdateMode)
    {
        currentUpdateMode = newUpdateMode;
        myAnimator.updateMode = newUpdateMode;
    }

    public bool GetCalledLoadNextScene()
    {
        return calledLoadNextScene;
    }
    #endregion
}
