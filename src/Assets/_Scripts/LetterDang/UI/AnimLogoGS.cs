/*
 * Drives an intro logo sequence through parameterless public steps, each a one-line call for
 * another caller to make in order. They open the wings animator, fire the intro shot, play sounds
 * and music, vibrate the device, shake the camera, allow the scene to be skipped and show a touch
 * prompt. Update records whether the player has pressed at all, which controls whether the prompt
 * is shown.
 */
using UnityEngine;

public class AnimLogoGS : MonoBehaviour 
{
    [SerializeField] private GameObject TouchToPlayText;
    [SerializeField] private AudioClip Tiro, EscudoChegando, AsaAbrindo;
    [SerializeField] private SoundControllerRepository soundControllerRepository;
    [SerializeField] private CameraShake cameraShakeScript;
    [SerializeField] private Animator wingsAnimator;
    [SerializeField] private FXIntroController fXIntroControllerScript;
    [SerializeField] private LoadLevelClickScreen sceneScriptsLLCS;
    private bool clicked;
    private AudioSource AudioTemp,AudioTemp2,AudioTemp3;
    void Start()
    {
        AudioTemp = gameObject.AddComponent<AudioSource>();
        AudioTemp2 = gameObject.AddComponent<AudioSource>();
        AudioTemp3 = gameObject.AddComponent<AudioSource>();
        soundControllerRepository.SetCustomBGM(1799000);
    }
    void Update()
    {
        // Any primary-button press from the first frame on sets clicked, and nothing here clears
        // it.
        if (Input.GetMouseButtonDown(0)) {
            clicked = true;
        }
    }
    public void AbrirAsas() {
        wingsAnimator.SetTrigger(AnimatorStrings.hash_b_OPEN);
    }
    public void Atirar() {
        fXIntroControllerScript.Shoot();
    }
    public void SFX_PlayEscudoChegando() {
        SoundController.instance.playAudio(EscudoChegando, false);
    }

    public void SFX_PlayAsaAbrindo() {
        SoundController.instance.playAudio(AsaAbrindo, false);
    }
    public void SFX_PlayTiro()
    {
        SoundController.instance.playCustomFireShot(Tiro);
    }
    public void BGM_PlayBGM()
    {
        soundControllerRepository.PlayCustomBGM(true);
    }
    public void VibrarCelular()
    {
        Handheld.Vibrate();
    }
    public void VibrarCamera()
    {
        cameraShakeScript.Use(0.2f,0.2f);
    }
    public void EnableSkipScene() {
        sceneScriptsLLCS.SetCanLoad(true);
    }

    /// <summary>
    /// The prompt appears only if no press was seen before this call, and nothing here hides it
    /// once shown.
    /// </summary>
    public void ShowTouchToPlayText() {
        if (!clicked) {
            TouchToPlayText.SetActive(true);
        }
    }
}
