using UnityEngine;

//  The scene's music: MasterController hands it to the SoundController when the scene starts
public class SoundControllerRepository : MonoBehaviour
{
    //  Which BGM channel starts first when the clips are handed over
    public enum PlayFirst
    {
        Intro,
        BgmLoop,
        BgmLoop2
    }

    #region Variables
    //  BGM of the scene
    [SerializeField] private AudioClip bgmIntro;
    [SerializeField] private AudioClip bgmLoop;
    [SerializeField] private AudioClip bgmLoop2;
    [SerializeField] private bool loopBGM = true;
    [SerializeField] private PlayFirst playFirst = PlayFirst.BgmLoop;
    //  false: the scene starts silent; its music starts later, from an animation event
    //  (UpdateBgmClips, or SetCustomBGM and PlayCustomBGM)
    [SerializeField] private bool playOnStart = true;
    #endregion

    #region Methods
    public void MasterControllerStart()
    {
        if (playOnStart)
        {
            UpdateBgmClips();
        }
        else
        {
            //  Silences the previous scene's music; the mixer is ready for the music started later
            SoundController.instance.SetStopIntroWhile(true);
            SoundController.instance.StopAllBGM();
            SoundController.instance.BGMFadeIn();
        }
    }

    public void UpdateBgmClips()
    {
        //  The same clips, stopped (a scene played again): they are handed over anew so that they start over
        if (!SoundController.instance.GetBGMAudioSource().isPlaying)
        {
            SoundController.instance.SetResetClips(true);
        }

        SoundController.instance.UpdateBgmClips(bgmIntro, bgmLoop, bgmLoop2, loopBGM, playFirst);
        //  The music may have been faded out by the previous scene or a cutscene
        SoundController.instance.BGMFadeIn();
    }

    //  Custom BGM: bgmLoop put on the BGM channel, ready to play from newTimeSamples (logo animation, skipped cutscenes)
    public void SetCustomBGM(int newTimeSamples)
    {
        SoundController.instance.SetStopIntroWhile(true);
        SoundController.instance.SetCustomBGM(bgmLoop, loopBGM, newTimeSamples);
    }

    public void PlayCustomBGM(bool newState)
    {
        AudioSource bgmChannel = SoundController.instance.GetBGMAudioSource();

        if (newState)
        {
            bgmChannel.volume = SoundController.instance.GetMasterMusicVolume();
            bgmChannel.Play();
        }
        else
        {
            bgmChannel.Stop();
        }
    }
    #endregion
}
