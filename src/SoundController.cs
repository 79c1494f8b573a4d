/*
 * Central audio hub for the game, kept as a single persistent instance. Awake creates every fixed
 * AudioSource on this GameObject and routes each one to a mixer group. Music runs on three
 * sources: an intro and two loops. Coroutines chain the intro into the first loop, crossfade
 * between the loops or move a loop point. Sound effects go through a round-robin pool, fixed-index
 * specific channels, a six-slot cutscene ring, a single UI source and boss pools that are created
 * on first use. Volumes are saved through PlayerPrefsEncrypted and pushed to Main_Mixer's exposed
 * parameters, while snapshots handle pause, fade and ad muting. The flags stopIntroWhile and
 * forceStopFade let a new call cut short a coroutine loop that is already running.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;
using static SoundControllerRepository;
using System.Collections.Generic;


/// <summary>
/// Clips, mixers, groups and snapshots are assigned in the Inspector. The public play methods pick
/// one clip and hand it to one of the private helpers, which choose the channel.
/// </summary>
public class SoundController : MonoBehaviour
{

    /// <summary>
    /// Set by the first SoundController to wake. Any later one destroys its own GameObject in Awake
    /// and returns before creating any sources.
    /// </summary>
    public static SoundController instance;

    //*** MASTER CONTROLLER ***
    [SerializeField] private AudioMixer Main_Mixer;
    /// <summary>
    /// BGM_Mixer is the mixer on which CutsceneBGMFadeOut and CutsceneBGMFadeIn blend the masterOn
    /// and masterOff snapshots.
    /// </summary>
    [SerializeField] private AudioMixer BGM_Mixer;
    [SerializeField] private AudioMixer SFX_Mixer;
    //  Audio Mixer Groups
    [SerializeField] private AudioMixerGroup BGM1_Group; 
    [SerializeField] private AudioMixerGroup BGM2_Group; 
    [SerializeField] private AudioMixerGroup BGMIntro_Group;
    /// <summary>
    /// Cutscene channels output to SFXVoices_Group. General, specific and boss channels output to
    /// SFXEffects_Group, and noFXChannel outputs to SFXUI_Group.
    /// </summary>
    [SerializeField] private AudioMixerGroup SFXVoices_Group; 
    [SerializeField] private AudioMixerGroup SFXEffects_Group; 
    [SerializeField] private AudioMixerGroup SFXAmbient_Group; 
    [SerializeField] private AudioMixerGroup SFXUI_Group;
    //  Audio Mixer Snapshots
    [SerializeField] private AudioMixerSnapshot MainMixerMasterOn_Snapshot;
    /// <summary>
    /// These two are used only by ShowingAd, with 0.01 second transitions.
    /// </summary>
    [SerializeField] private AudioMixerSnapshot MainMixerMasterOff_Snapshot;
    [SerializeField] private AudioMixerSnapshot defaultBGM_Snapshot;
    /// <summary>
    /// pausedBGM, defaultBGM, pausedSFX and unpausedSFX are switched by SetBGMPauseEffect. masterOn
    /// and masterOff drive the BGM fades and the cutscene blends.
    /// </summary>
    [SerializeField] private AudioMixerSnapshot pausedBGM_Snapshot;
    [SerializeField] private AudioMixerSnapshot masterOn_Snapshot;
    [SerializeField] private AudioMixerSnapshot masterOff_Snapshot;
    [SerializeField] private AudioMixerSnapshot pausedSFX_Snapshot;
    [SerializeField] private AudioMixerSnapshot unpausedSFX_Snapshot;
    [SerializeField] private AudioMixerSnapshot muteSFX_Snapshot;

    //*** SOUND CONTROLLER ***
    //  BGM and Cutscene Music
    [SerializeField] private AudioClip BGMIntro;
    /// <summary>
    /// These mirror the clips on bgmChannel1 and bgmChannel2. UpdateBgmClips and SetResetClips are
    /// the methods that write them.
    /// </summary>
    [SerializeField] private AudioClip BGM1;
    [SerializeField] private AudioClip BGM2;

    // OTHER SOUNDS
    //  Player Reactions
    [SerializeField] private AudioClip[] menReactions;
    [SerializeField] private AudioClip[] menReactionsFalling;
    /// <summary>
    /// playReloadVoice walks womenReload in order and then cycles through womenOMG, so both need at
    /// least one clip.
    /// </summary>
    [SerializeField] private AudioClip[] womenReload;
    [SerializeField] private AudioClip[] womenOMG;
    //Combo
    [SerializeField] AudioClip[] comboAnnouncerSounds;
    //  Character Reactions
    [SerializeField] private AudioClip bodyHitGround;
    [SerializeField] private AudioClip womenDying;
    //  Weapons
    [SerializeField] private AudioClip pentNoise;
    [SerializeField] private AudioClip bulletInsertion;
    [SerializeField] private AudioClip weaponClick;
    [SerializeField] private AudioClip weaponClosing;
    [SerializeField] private AudioClip slowMotionOn;
    [SerializeField] private AudioClip slowMotionOff;
    [SerializeField] private AudioClip dryFire;
    [SerializeField] private AudioClip playerSuffering;
    [SerializeField] private AudioClip reloadSound;
    [SerializeField] private AudioClip reloadSoundIn;
    [SerializeField] private AudioClip reloadSoundOut;
    [SerializeField] private AudioClip changeWeapon;
    //- shotgun
    [SerializeField] private AudioClip shotgunPump;
    [SerializeField] private AudioClip shotgunPumpP1;
    [SerializeField] private AudioClip shotgunPumpP2;
    [SerializeField] private AudioClip enemyPistol;
    //- head enhancer
    [SerializeField] private AudioClip bigHeadGrow;
    [SerializeField] private AudioClip bigHeadShrink;
    //  Score
    [SerializeField] private AudioClip missionComplete;
    [SerializeField] private AudioClip starScore;
    //  User Interface
    [SerializeField] AudioClip typingText;
    [SerializeField] AudioClip menuButton;
    [SerializeField] AudioClip diamondBought;
    [SerializeField] AudioClip slowWhoosh;
    [SerializeField] AudioClip slowWhooshDarker;
    [SerializeField] AudioClip shortWhoosh;
    [SerializeField] AudioClip enterUIElement;
    [SerializeField] AudioClip exitUIElement;
    [SerializeField] AudioClip openMetalDoor;
    [SerializeField] AudioClip menuNewWeaponCelebration;
    [SerializeField] AudioClip breakPadlock;
    [SerializeField] AudioClip menuPopUpPromotion;
    [SerializeField] AudioClip starScoreBarAchieved;
    [SerializeField] AudioClip starScoreBarLost;
    //  Events
    [SerializeField] AudioClip adrenalineInjection;
    [SerializeField] private AudioClip defaultPistol;
    [SerializeField] private AudioClip womanSuffering;
    [SerializeField] private AudioClip waterSplashSound;
    //  Boss
    [SerializeField] private AudioClip bossRocketLaunch;
    [SerializeField] private AudioClip bossMinigunRotating;
    [SerializeField] private AudioClip bossMinigunShowing;
    [SerializeField] private AudioClip bossMinigunShooting;
    [SerializeField] private AudioClip bossMineDoors;
    [SerializeField] private AudioClip bossRocketShowing;
    //   Beakable Objects
    [SerializeField] AudioClip gasExplosion;
    [SerializeField] AudioClip potBreak;
    [SerializeField] AudioClip crateBreak;
    [SerializeField] AudioClip metalImpact;
    
    [SerializeField] AudioClip reloadCompleteFeedback;
    /// <summary>
    /// PlayBreakableSound maps these values to clips. Only CrateBreak, GasExplosion, MetalImpact
    /// and PotBreak have clips of their own.
    /// </summary>
    public enum BeakableObjectsSounds
    {
        Default,
        GasExplosion,
        PotBreak,
        CrateBreak,
        MetalImpact,
        GlassBreak,
        Eletric,
        CardboardBreak,
        SoftWood
    }
    
    
    [SerializeField] AudioClip cashRegister;

    /// <summary>
    /// Read-only access to the pistol clip, for callers that play it themselves.
    /// </summary>
    public AudioClip GetDefaultPistol {
        get { return defaultPistol; }
    }
    
    //  Channels
    //  > BGM
    AudioSource bgmIntroChannel, bgmChannel1, bgmChannel2;

    //  > SFX
    AudioSource[] 
        generalChannels,    //  "sfx channels" of effects, weapons ...
        specificChannels,   //  when a specific animaton needs to play a specific sound
        channelsCutscene;   //  cutscene animation characters, 6 channels
    /// <summary>
    /// Both boss arrays stay null until the first PlayAudioBossGeneral or PlayAudioBossSpecific
    /// call creates them.
    /// </summary>
    AudioSource[] channelsBossGeneral, channelsBossSpecific;    //  Used by boss battle

    //  Variables
    [SerializeField] bool loopBGM = true;
    /// <summary>
    /// Scratch arrays reused by the cutscene blends. Index 0 pairs with masterOn_Snapshot and index
    /// 1 with masterOff_Snapshot.
    /// </summary>
    float[] snapshotWeightsToBlend = new float[2];
    List<AudioSource> allChannels = new List<AudioSource>();
    AudioMixerSnapshot[] mixerSnapshotsToBlend = new AudioMixerSnapshot[2];
    /// <summary>
    /// Pool sizes are 6 general, 6 specific, 6 cutscene, 6 boss general and 3 boss specific.
    /// generalChannelsTemp and bossChannelsTemp keep counting up and are reduced modulo the pool
    /// size to pick a slot. typingTemp alternates between 0 and 1, and channelCutsceneIndex wraps
    /// within 0 to 5.
    /// </summary>
    int 
        i, 
        intTemp, 
        channelCutsceneIndex, 
        channelCutsceneMAX = 6, 
        typingTemp, 
        generalChannelsMAX = 6, 
        generalChannelsTemp,  
        specificChannelsMAX = 6, 
        bossChannelsGeneralMAX = 6, 
        bossChannelsTemp, 
        bossChannelsSpecificMAX = 3, 
        menReactionsIndex, 
        menReactionsLength, 
        menReactionsFallingLength, 
        womenReloadIndex, 
        womenReloadLength, 
        countOMG, 
        lastFallingIndex,
        bgmSamples, bgmSamplesTemp; 
    /// <summary>
    /// setPitch is used only by playAudioSetPitch. masterMusicVolume and masterFxVolume cache the
    /// saved settings, which default to 0.8.
    /// </summary>
    float 
        bgmCutsceneVolume = 1f, 
        masterMusicVolume, 
        volumeFadeTargetTemp, 
        masterFxVolume,
        setPitch = 0.8f, 
        bgmVolume,
        bgmPreviousVolume,
        smoothnessDefault = 0.1f,
        timeToPlayBgm,
        smoothnessTemp;
    /// <summary>
    /// firstToSecond gives the next crossfade's direction. stopIntroWhile ends a running
    /// PlayBGMIntro without chaining to the loop, and forceStopFade ends a running BGMCrossFading.
    /// </summary>
    bool 
        firstToSecond, 
        playingIntro, 
        playingBgm,
        forceStopFade, 
        stopIntroWhile,
        syncCrossFade;
    GameObject MusicClone;
    /// <summary>
    /// currentChannelTemp holds the music source that GamePaused and GameUnpaused act on. It stays
    /// null until a BGM method assigns it.
    /// </summary>
    AudioSource
        channelTemp, currentChannelTemp, noFXChannel,
        bossChannelTemp;
        AudioMixerGroup currentGroupTemp;
   
    

    // *** INITIALIZING ***
    private void Awake()
    {
        //  GAME CONTROLLER
        // Singleton: Create if don't exist
        if (instance == null) instance = this;
        // Singleton: Destroy if exist duplicate
        else { Destroy(gameObject); return; }

        //  SOUND CONTROLLER

        /// BGM Music Object
        bgmIntroChannel = gameObject.AddComponent<AudioSource>();
        // Every source is a component on this GameObject, so DontDestroyOnLoad below carries all
        // of them across scene loads.
        bgmChannel1 = gameObject.AddComponent<AudioSource>();
        bgmChannel2 = gameObject.AddComponent<AudioSource>();
        bgmIntroChannel.outputAudioMixerGroup = BGMIntro_Group;
        bgmChannel1.outputAudioMixerGroup = BGM1_Group;
        bgmChannel2.outputAudioMixerGroup = BGM2_Group;

        //  Create an General SFX AudioSources list
        generalChannels = new AudioSource[generalChannelsMAX];
        // The arrays are filled only here, so no play helper can run before Awake has completed.
        for (i = 0; i < generalChannelsMAX; i++)
        {
            // Add the AudioSource to the list
            generalChannels[i] = gameObject.AddComponent<AudioSource>();
            generalChannels[i].outputAudioMixerGroup = SFXEffects_Group;
        }

        //  Create an Specific specific SFX AudioSources list
        specificChannels = new AudioSource[specificChannelsMAX];
        for (i = 0; i < specificChannelsMAX; i++)
        {
            // Add the AudioSource to the list
            specificChannels[i] = gameObject.AddComponent<AudioSource>();
            specificChannels[i].outputAudioMixerGroup = SFXEffects_Group;
        }

        /// CUTSCENE (SFX CHAR)
        channelsCutscene = new AudioSource[channelCutsceneMAX];
        // These are the cutscene ring slots, filled in order by playCutsceneSound and its
        // pitch-variation twin.
        for (i = 0; i < channelCutsceneMAX; i++)
        {
            channelsCutscene[i] = gameObject.AddComponent<AudioSource>();
            channelsCutscene[i].outputAudioMixerGroup = SFXVoices_Group;
        }

        // UI CHANNEL
        noFXChannel = gameObject.AddComponent<AudioSource>();
        // The single UI source. Setting bypassEffects makes UI sounds skip any effect components
        // on this AudioSource.
        noFXChannel.outputAudioMixerGroup = SFXUI_Group;
        noFXChannel.bypassEffects = true;

        // ENEMY REACTIONS
        menReactionsLength = menReactions.Length;
        menReactionsFallingLength = menReactionsFalling.Length;
        // The value -1 means no falling clip has been played yet, so the first playEnemyFalling
        // call picks a random starting point.
        lastFallingIndex = -1;
        menReactionsIndex = -1;

        // The saved volumes are read with a default of 0.8 and written straight back, so both keys
        // exist after the first launch.
        masterMusicVolume = PlayerPrefsEncrypted.GetFloat("CFG_MusicVolume", 0.8f);
        masterFxVolume = PlayerPrefsEncrypted.GetFloat("CFG_FXVolume", 0.8f);
        PlayerPrefsEncrypted.SetFloat("CFG_MusicVolume", masterMusicVolume);
        PlayerPrefsEncrypted.SetFloat("CFG_FXVolume", masterFxVolume);
        //  Setting mixer values
        Main_Mixer.SetFloat("bgmVolume", AudioCalculator.PercentageInDecibels(masterMusicVolume));
        Main_Mixer.SetFloat("sfxVolume", AudioCalculator.PercentageInDecibels(masterFxVolume));

        DontDestroyOnLoad(gameObject);

        // Cached for the index thresholds in playReloadVoice.
        womenReloadLength = womenReload.Length;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // Applies the saved volumes again through the public setters, once every object's Awake
        // has run.
        UpdateMusicVolume(GetMusicVolume());
        UpdateFxVolume(GetFxVolume());
    }
    public void DeleteGameObject()
    {
        // Unity's overloaded equality makes the destroyed instance compare equal to null, so a
        // SoundController that wakes later becomes the new instance.
        Destroy(gameObject);
    }

    public void SetResetClips(bool newState)
    {
        // Passing false does nothing. Passing true stops every coroutine on this component,
        // silences all three music sources and clears their clips. After that, the next
        // UpdateBgmClips call treats any non-null clip as new and loads it.
        if (newState)
        {
            StopAllCoroutines();
            bgmIntroChannel.Stop();
            bgmChannel1.Stop();
            bgmChannel2.Stop();
            BGMIntro = null;
            BGM1 = null;
            BGM2 = null;
            bgmIntroChannel.clip = null;
            bgmChannel1.clip = null;
            bgmChannel2.clip = null;
        }
    }

    /// <summary>
    ///  UpdateBgmClips uses the default configuration,
    ///    then BgmLoop is playOnAwake,
    ///    example: UpdateBgmClips(bgmLoop1Prologue, false);
    /// </summary>
    public void UpdateBgmClips(AudioClip newBgmLoop, bool newLoop)
    {
        // Single-loop shortcut: no intro and no second loop, and loop 1 starts at once if the clip
        // differs from the one already loaded.
        UpdateBgmClips(null, newBgmLoop, null, newLoop, PlayFirst.BgmLoop);
    }

    /// <summary>
    /// Each of the three sections acts only when the passed clip differs from the one on its
    /// channel, so repeating the same clip does not restart it. At most one channel is started,
    /// chosen by newPlayFirst and skipped for a null clip. For example, (intro, A, B, true,
    /// PlayFirst.Intro) starts the intro watcher, loads A and B silently, and later PlayBGMIntro
    /// starts A.
    /// </summary>
    public void UpdateBgmClips(AudioClip newBgmIntro, AudioClip newBgmLoop, AudioClip newBgmLoop2, bool newLoop, PlayFirst newPlayFirst)
    {
        playingIntro = false;
        playingBgm = false;
        // Set before any new start so that a PlayBGMIntro left over from an earlier call exits
        // without starting the loop. The start branches below clear it again.
        stopIntroWhile = true;
        loopBGM = newLoop;


        //   BGM1 INTRO
        ///////////  Intro
        if (newBgmIntro != bgmIntroChannel.clip)
        {
            bgmIntroChannel.clip = null;
            BGMIntro = newBgmIntro;
            bgmIntroChannel.clip = BGMIntro;
            bgmIntroChannel.timeSamples = 0;
            bgmIntroChannel.loop = false;
            bgmChannel1.playOnAwake = false;


            if (newPlayFirst == PlayFirst.Intro && bgmIntroChannel.clip)
            {
                // StopAllCoroutines also ends crossfades, loop-point watchers and StopAudio timers
                // that are running on this component.
                StopAllCoroutines();
                playingIntro = true;
                stopIntroWhile = false;
                StartCoroutine(PlayBGMIntro());
            }
        }


        //   BGM LOOP 01
        ///////////  Loop 01
        if (newBgmLoop != bgmChannel1.clip)
        {
            bgmChannel1.clip = null;
            BGM1 = newBgmLoop;
            bgmChannel1.clip = BGM1;
            bgmChannel1.timeSamples = 0;
            bgmChannel1.volume = 0;
            bgmChannel1.playOnAwake = false;
            if (loopBGM)
            {
                bgmChannel1.loop = true;
            }
            else
            {
                bgmChannel1.loop = false;
            }

            // playingIntro blocks loop 1 from starting when the intro was just started. Loop 1 is
            // then started later by PlayBGMIntro.
            if (!playingIntro && newPlayFirst == PlayFirst.BgmLoop && bgmChannel1.clip)
            {
                StopAllCoroutines();
                stopIntroWhile = false;
                forceStopFade = true;
                playingBgm = true;
                // Loop 1 is now the audible channel, so the next crossfade must run from channel 1
                // to channel 2.
                firstToSecond = true;
                PlayBGM();
            }
        }


        //   BGM LOOP 02
        ///////////  Loop 02
        if (newBgmLoop2 != bgmChannel2.clip)
        {
            bgmChannel2.clip = null;
            BGM2 = newBgmLoop2;
            bgmChannel2.clip = BGM2;
            bgmChannel2.timeSamples = 0;
            bgmChannel2.volume = 0;
            bgmChannel2.playOnAwake = false;
            if (loopBGM)
            {
                bgmChannel2.loop = true;
            }
            else
            {
                bgmChannel2.loop = false;
            }

            // playingBgm keeps loop 2 from starting when loop 1 has just been started in this same
            // call.
            if (!playingIntro && !playingBgm && newPlayFirst == PlayFirst.BgmLoop2 && bgmChannel2.clip)
            {
                StopAllCoroutines();
                stopIntroWhile = false;
                forceStopFade = true;
                firstToSecond = false;
                PlayBGM2();
            }
        }

        // These lines run after any PlayBGM or PlayBGM2 call above, so a loop started here ends up
        // at volume 1 rather than masterMusicVolume. The music level then comes from the mixer's
        // bgmVolume parameter.
        bgmChannel1.volume = 1;
        bgmChannel2.volume = 1;
        bgmIntroChannel.volume = 1;
    }

    public float GetMusicVolume()
    {
        // Reads from storage each time, not the cached masterMusicVolume.
        return PlayerPrefsEncrypted.GetFloat("CFG_MusicVolume", 0.8f);
    }
    public float GetFxVolume()
    {
        return PlayerPrefsEncrypted.GetFloat("CFG_FXVolume", 0.8f);
    }

    public void UpdateMusicVolume(float newMasterMusicVolume)
    {
        // Saves the value, updates the cache and sets the mixer parameter. The volume of each
        // AudioSource is left as it is.
        PlayerPrefsEncrypted.SetFloat("CFG_MusicVolume", newMasterMusicVolume);
        masterMusicVolume = newMasterMusicVolume;
        Main_Mixer.SetFloat("bgmVolume", AudioCalculator.PercentageInDecibels(masterMusicVolume));
    }

    public void UpdateFxVolume(float newMasterFxVolume)
    {
        PlayerPrefsEncrypted.SetFloat("CFG_FXVolume", newMasterFxVolume);
        masterFxVolume = newMasterFxVolume;
        Main_Mixer.SetFloat("sfxVolume", AudioCalculator.PercentageInDecibels(masterFxVolume));
    }

    public float GetMasterFxVolume()
    {
        return masterFxVolume;
    }
    public float GetMasterMusicVolume()
    {
        return masterMusicVolume;
    }

    public void SetChannelCutsceneSpeed(float speed)
    {
        // Pitch scales playback speed, and only the cutscene and music sources are changed.
        // General, specific and UI channels keep their own pitch.
        for (i = 0; i < channelCutsceneMAX; i++)
        {
            channelsCutscene[i].pitch = speed;
        }
        bgmIntroChannel.pitch = speed;
        bgmChannel1.pitch = speed;
        bgmChannel2.pitch = speed;
    }

    IEnumerator PlayBGMIntro()
    {
         currentChannelTemp = bgmIntroChannel;
         currentChannelTemp.loop = false;
         currentChannelTemp.Stop();
         currentChannelTemp.Play();
         bgmIntroChannel.timeSamples = 1;
         // The intro hands over to the loop 1000 samples before its end. For a 441000-sample intro
         // the handover happens at sample 440000, about 23 ms early at 44.1 kHz, so the loop
         // starts before the intro's tail.
         while (bgmIntroChannel.timeSamples < BGMIntro.samples - 1000)
         {
             if (stopIntroWhile)
             {
                 break;
             }
             // A source that is no longer playing also ends the wait. Unless stopIntroWhile is
             // set, loop 1 then starts.
             if (!bgmIntroChannel.isPlaying)
             {
                 break;
             }
             yield return null;
         }
         // The stop flag is consumed here, so the next intro can run normally.
         if (stopIntroWhile)
         {
             stopIntroWhile = false;
         }
         else
         {
             PlayBGM();
         }
         yield return null; 
    }

    public void PlayBGM()
    {
        
        // Makes loop 1 the source that pause and resume act on, and sets it to the cached music
        // volume.
        currentChannelTemp = bgmChannel1;
        currentChannelTemp.Stop();
        currentChannelTemp.Play();
        currentChannelTemp.volume = masterMusicVolume;
    }
    public void PlayBGM2()
    {
        currentChannelTemp = bgmChannel2;
        currentChannelTemp.Stop();
        currentChannelTemp.Play();
        currentChannelTemp.volume = masterMusicVolume;
    }

    public void SetCustomBGM(AudioClip newBGM, bool newLoop, int newTimeSamples)
    {
        bgmChannel1.clip = null;
        // Loads a clip at a sample offset without playing it, and leaves BGM1 as it is. Because
        // the channel becomes currentChannelTemp, GameUnpaused or a later PlayBGM is what starts
        // it.
        bgmChannel1.clip = newBGM;
        bgmChannel1.loop = newLoop;
        bgmChannel1.timeSamples = newTimeSamples;
        playingIntro = false;
        currentChannelTemp = bgmChannel1;
    }

    /* SoundController stands for:
     *  a) Control access to playAudio() method
    */
    public void playAudioUI(AudioClip clipToPlay)
    {
        // There is only one UI source, so a new UI sound cuts off the one before it.
        noFXChannel.clip = null;
        noFXChannel.clip = clipToPlay;
        noFXChannel.Play();
    }

    public void playAudio(AudioClip clipToPlay, bool pitchVariation)
    {
        /*  This first statement ensures that each following
         *  sound coming from generic source will play in a
         *  different Audio Source.
         */
        channelTemp = generalChannels[generalChannelsTemp % generalChannelsMAX];
        generalChannelsTemp++;
        channelTemp.clip = null;
        channelTemp.clip = clipToPlay;
        if (pitchVariation)
        {
            // Random.Range with integers excludes the upper bound, so the pitch falls between 0.90
            // and 1.09.
            channelTemp.pitch = Random.Range(90, 110) * 0.01f;
        }
        else
        {
            channelTemp.pitch = 1;
        }

        channelTemp.Play();
    }

    void playAudio(AudioClip clipToPlay, int desiredChannel, bool pitchVariation)
    {
        // Specific channel use in this class: 0 is shots, 1 is weapon handling, 1 and 2 are
        // typing, 3 is reload voice and enemy reactions, 4 is player suffering, and 5 is combo and
        // star score. A new sound on a channel cuts off the one already playing there.
        if (desiredChannel < specificChannelsMAX)
        {
            channelTemp = specificChannels[desiredChannel];
        }
        else
        {
            Debug.LogWarning("This audio channel (" + desiredChannel + ") does not exist!");
        }

        channelTemp.clip = null;
        channelTemp.clip = clipToPlay;
        if (pitchVariation)
        {
            channelTemp.pitch = Random.Range(90, 110) * 0.01f;
        }
        else
        {
            channelTemp.pitch = 1;
        }

        channelTemp.Play();
    }

    /// <summary>
    /// Same as the specific overload, but the pitch comes from setPitch, which playStarScore raises
    /// before each call.
    /// </summary>
    void playAudioSetPitch(AudioClip clipToPlay, int desiredChannel)
    {
        if (desiredChannel < specificChannelsMAX)
        {
            channelTemp = specificChannels[desiredChannel];
        }
        else
        {
            Debug.LogWarning("This audio channel (" + desiredChannel + ") does not exist!");
        }
        channelTemp.clip = null;
        channelTemp.clip = clipToPlay;
        channelTemp.pitch = setPitch;

        channelTemp.Play();
    }

    /// <summary>
    /// Checks the channel's position once per frame and stops it once it reaches atTimeSamples. The
    /// first check runs synchronously inside StartCoroutine, so the order of this call relative to
    /// playAudio decides which clip's position is tested first.
    /// </summary>
    IEnumerator StopAudio(int desiredChannel, int atTimeSamples)
    {
        while (specificChannels[desiredChannel].timeSamples < atTimeSamples)
        {
            yield return null;
        }
        if (desiredChannel < specificChannelsMAX)
        {
            specificChannels[desiredChannel].Stop();
        }
    }

    public void playCustomFireShot(AudioClip shotAudioClip)
    {
        playAudio(shotAudioClip, 0, true);
    }
    public void playSFXVolumeSlider()
    {
        playAudioUI(defaultPistol);
    }
    public void playDefaultPistol()
    {
        playAudio(defaultPistol, 0, true);
    }
    public void playDefaultPistolUI()
    {
        playAudioUI(defaultPistol);
    }

    public void playDryFire()
    {
        playAudio(dryFire, 1, false);
    }
    public void playTyping()
    {
        // Alternates between specific channels 1 and 2, so consecutive keystrokes overlap instead
        // of cutting each other off.
        playAudio(dryFire, 1 + typingTemp, false);
        typingTemp = (typingTemp + 1) % 2;
    }
    public void playBulletInsertion()
    {
        playAudio(bulletInsertion, 1, true);
    }
    public void playReloadSound()
    {
        playAudio(reloadSound, 1, false);
    }
    public void playReloadSoundIn()
    {
        playAudio(reloadSoundIn, 1, false);
    }
    public void playReloadSoundOut()
    {
        playAudio(reloadSoundOut, 1, false);
    }
    public void playPentNoise()
    {
        playAudio(pentNoise, 1, false);
    }
    public void playWeaponClick()
    {
        playAudio(weaponClick, 1, false);
    }
    public void playWeaponClosing()
    {
        playAudio(weaponClosing, 1, false);
    }
    public void playGetWeapon()
    {
    }
    public void playShotgunPump()
    {
        playAudio(shotgunPump, 1, false);
    }
    public void playShotgunPumpP1()
    {
        playAudio(shotgunPumpP1, false);
    }
    public void playShotgunPumpP2()
    {
        playAudio(shotgunPumpP2, false);
    }
    public void playChangeWeaponButton()
    {
        playAudio(changeWeapon, false);
    }
    public void playAdrenalineShot()
    {
        playAudio(adrenalineInjection, false);
        StartCoroutine(StopAudio(4, 50000));
    }
    public void resetReloadIndex()
    {
        // Restarts the reload voice sequence and the womenOMG cycle.
        womenReloadIndex = 0;
        countOMG = 0;
    }
    public void playReloadVoice()
    {
        // With 4 reload clips, calls 0 to 2 play clips 0 to 2. Calls 3 to 5 play clip 3, the last
        // one, because each is below length + 2 = 6. From call 6 on, the womenOMG clips cycle in
        // order.
        if (womenReloadIndex < womenReloadLength - 1)
        {
            playAudio(womenReload[womenReloadIndex], 3, false);
        }
        else if (womenReloadIndex < womenReloadLength + 2)
        {
            playAudio(womenReload[womenReloadLength - 1], 3, false);
        }
        else
        {
            playAudio(womenOMG[countOMG], 3, false);
            countOMG = (countOMG + 1) % womenOMG.Length;
        }
        womenReloadIndex++;
    }
    public void playEnemyPistol()
    {
        playAudio(enemyPistol, 3, true);
    }
    public void playEnemySuffering()
    {
        // Picks uniformly from the whole array, so the same clip can play twice in a row.
        menReactionsIndex = Random.Range(0, menReactionsLength);
        playAudio(menReactions[menReactionsIndex], 3, false);
    }
    public void playEnemyQuestion()
    {

    }
    public void playEnemyFalling()
    {
        // Only the first call is random. After that the index steps by one, so with 3 clips and a
        // random start of 2 the clips play as 0, 1, 2, 0 and so on.
        if(lastFallingIndex < 0)
        {
            lastFallingIndex = Random.Range(0, menReactionsFallingLength);
        }
        lastFallingIndex = (lastFallingIndex + 1) % menReactionsFallingLength;
        
        playAudio(menReactionsFalling[lastFallingIndex], 3, false);
    }
    public void playPlayerSuffering()
    {
        playAudio(playerSuffering, 4, false);
    }
    public void playPlayerSufferingWoman()
    {
        StartCoroutine(StopAudio(4, 25000));
        playAudio(womanSuffering, 4, false);
    }
    public void playWomenDying()
    {
        playAudio(womenDying, 4, false);
    }
    public void playBodyHitGround()
    {
        playAudio(bodyHitGround, false);
    }
    public void playBigHeadGrow()
    {
        playAudio(bigHeadGrow, false);
    }
    public void playBigHeadShrink()
    {
        playAudio(bigHeadShrink, false);
    }
    public void playSlowMotionOn()
    {
        playAudio(slowMotionOn, false);
    }
    public void playSlowMotionOff()
    {
        playAudio(slowMotionOff, false);
    }
    public void playMissionComplete()
    {
        playAudio(missionComplete, false);
    }
    public void resetStarScorePitch()
    {
        // Resets to 1, so the next playStarScore plays at 1.3, then 1.6 and so on. Before any
        // reset, the first call plays at 0.8 + 0.3 = 1.1.
        setPitch = 1f;
    }
    public void playStarScore()
    {
        setPitch += 0.3f;
        // The star score uses the last specific channel, index 5, which it shares with the combo
        // announcer.
        playAudioSetPitch(starScore, specificChannelsMAX - 1);
    }
    public void playTypingText()
    {
        playAudio(typingText, false);
    }
    public void playPotBreak()
    {
        playAudio(potBreak, true);
    }
    public void playCrateBreak()
    {
        playAudio(crateBreak, true);
    }
    public void playMetalImpact()
    {
        playAudio(metalImpact, true);
    }
    /*  MENU  */
    public void playOpenDoor()
    {
        playAudio(openMetalDoor, false);
    }
    public void playMenuNewWeaponCelebration()
    {
        playAudio(menuNewWeaponCelebration, false);
    }
    public void playBreakPadlock()
    {
        playAudio(breakPadlock, true);
    }
    public void playMenuPopUpPromotion()
    {
        playAudio(menuPopUpPromotion, false);
    }
    public void playSlowWhooshDarker()
    {
        playAudio(slowWhooshDarker, true);
    }
    public void playShortWhoosh()
    {
        playAudio(shortWhoosh, false);
    }

    // CUTSCENE... soundClip is transformed in first parameter
    public void playCutsceneSound(AudioClip soundClip)
    {
        // Up to six cutscene sounds can overlap, and the seventh reuses the oldest slot.
        channelsCutscene[channelCutsceneIndex].clip = null;
        channelsCutscene[channelCutsceneIndex].clip = soundClip;
        channelsCutscene[channelCutsceneIndex].pitch = 1;
        channelsCutscene[channelCutsceneIndex].Play();

        channelCutsceneIndex = (channelCutsceneIndex + 1) % channelCutsceneMAX;
    }
    public void playCutsceneSoundPitchVariation(AudioClip soundClip)
    {
        channelsCutscene[channelCutsceneIndex].clip = null;
        channelsCutscene[channelCutsceneIndex].clip = soundClip;
        channelsCutscene[channelCutsceneIndex].pitch = Random.Range(90, 110) * 0.01f;
        channelsCutscene[channelCutsceneIndex].Play();

        channelCutsceneIndex = (channelCutsceneIndex + 1) % channelCutsceneMAX;
    }
    //  Cutscene SFX End

    //  Combo
    public void playComboAnnouncer(int comboCounter)
    {
        // Values 1 to 5 play the element with the same index on channel 5. Zero, negative values
        // and values above 5 play nothing, and element 0 is never used, so the array needs at
        // least 6 entries.
        switch (comboCounter)
        {
            case 0:
                break;
            case 1:
                playAudio(comboAnnouncerSounds[1], 5, false);
                break;
            case 2:
                playAudio(comboAnnouncerSounds[2], 5, false);
                break;
            case 3:
                playAudio(comboAnnouncerSounds[3], 5, false);
                break;
            case 4:
                playAudio(comboAnnouncerSounds[4], 5, false);
                break;
            case 5:
                playAudio(comboAnnouncerSounds[5], 5, false);
                break;
        }
    }

    public void playGasExplosion()
    {
        playAudio(gasExplosion, true);
    }

    // FX Volume 0% --> 100%
    public void SFXFadeIn()
    {
        // Transitions the mixer that owns unpausedSFX_Snapshot over one second.
        unpausedSFX_Snapshot.TransitionTo(1f);
    }

    // FX Volume 100% --> 0%
    public void SFXFadeOut()
    {
        // The coroutine waits one frame and then transitions to muteSFX_Snapshot over one second.
        StartCoroutine(SFXFadeOutCoroutine());
    }

    IEnumerator SFXFadeOutCoroutine()
    {
        yield return null;
        muteSFX_Snapshot.TransitionTo(1f);
    }

    // BGM Volume 0% --> 100%
    public void BGMFadeIn()
    {
        StartCoroutine(BGMFadingIn());
    }

    public void BGMFadeInMixer()
    {
        // Unlike BGMFadeIn, this switches instantly and resets all three music source volumes to
        // 1.
        masterOn_Snapshot.TransitionTo(0f);
        bgmChannel1.volume = 1;
        bgmChannel2.volume = 1;
        bgmIntroChannel.volume = 1;
    }

    // BGM Volume 100% --> 0%
    public void BGMFadeOut()
    {
        // Setting forceStopFade also makes a crossfade in progress exit at its next frame, with
        // the incoming channel left at its current volume and the outgoing one stopped.
        forceStopFade = true;
        StartCoroutine(BGMFadingOut());
    }

    public void BGMCrossFade()
    {
        forceStopFade = true;
        syncCrossFade = true;
        // The default crossfade keeps the loops in sync and waits 0.5 seconds first. The delay
        // gives an older crossfade frames to see forceStopFade before the new one clears it.
        StartCoroutine(BGMCrossFading(true));
    }

    public void BGMCrossFade(bool synchronizedTimeSamples)
    {
        forceStopFade = true;
        syncCrossFade = synchronizedTimeSamples;
        StartCoroutine(BGMCrossFading(true));
    }

    public void BGMCrossFade(bool synchronizedTimeSamples, bool withInitialDelay)
    {
        forceStopFade = true;
        syncCrossFade = synchronizedTimeSamples;
        StartCoroutine(BGMCrossFading(withInitialDelay));
    }

    public void PlayMenuButton()
    {
        playAudioUI(menuButton);
    }

    public void PlayDiamondBought()
    {
        playAudio(diamondBought, false);
    }

    public void PlaySlowWhoosh()
    {
        playAudio(slowWhoosh, false);
    }

    public void PlayEnterUIElement()
    {
        playAudioUI(enterUIElement);
    }

    public void PlayExitUIElement()
    {
        playAudioUI(exitUIElement);
    }

    public void PlayStarScoreBarAchieved()
    {
        playAudio(starScoreBarAchieved,false);
    }

    public void PlayStarScoreBarLost()
    {
        playAudio(starScoreBarLost,false);
    }

    public void PlayReloadCompleteFeedback()
    {
        playAudio(reloadCompleteFeedback, false);
    }

    #region BOSS
    /// <summary>
    /// The pool is created on first use and used round-robin, six sources deep. A busy slot is
    /// stopped before it is reused.
    /// </summary>
    void PlayAudioBossGeneral(AudioClip clipToPlay, bool pitchVariation, bool loopAudio, bool reverseAudio)
    {
        //  BossGeneral

        if (channelsBossGeneral == null)
        {
            //  Create Boss AudioSources
            channelsBossGeneral = new AudioSource[bossChannelsGeneralMAX];
            for (i = 0; i < channelsBossGeneral.Length; i++)
            {
                channelsBossGeneral[i] = gameObject.AddComponent<AudioSource>() as AudioSource;
                channelsBossGeneral[i].outputAudioMixerGroup = SFXEffects_Group;
            }
        }

        bossChannelTemp = channelsBossGeneral[bossChannelsTemp % bossChannelsGeneralMAX];
        bossChannelsTemp++;
        if (bossChannelTemp.isPlaying)
        {
            bossChannelTemp.Stop();
        }
        bossChannelTemp.clip = null;
        bossChannelTemp.clip = clipToPlay;
        bossChannelTemp.loop = loopAudio;
        bossChannelTemp.timeSamples = 0;
        // Reverse playback starts at the last sample with a pitch of -1. For a 48000-sample clip
        // it starts at 47999 and plays backwards, which is how the hiding and closing sounds reuse
        // the showing and opening clips. Pitch variation is ignored in this case.
        if (reverseAudio)
        {
            bossChannelTemp.timeSamples = (bossChannelTemp.clip.samples - 1);
            bossChannelTemp.pitch = -1;
        }
        else if (pitchVariation)
        {
            bossChannelTemp.pitch = Random.Range(90, 110) * 0.01f;
        }
        else
        {
            bossChannelTemp.pitch = 1;
        }

        bossChannelTemp.Play();
    }

    void PlayAudioBossSpecific(AudioClip clipToPlay, int desiredChannel, bool pitchVariation, bool loopAudio, bool reverseAudio)
    {
        //  BossSpecific
        if (channelsBossSpecific == null)
        {
            //  Create Boss AudioSources
            channelsBossSpecific = new AudioSource[bossChannelsSpecificMAX];
            for (i = 0; i < bossChannelsSpecificMAX; i++)
            {
                channelsBossSpecific[i] = gameObject.AddComponent<AudioSource>() as AudioSource;
                channelsBossSpecific[i].outputAudioMixerGroup = SFXEffects_Group;
            }
        }

        // There are three fixed boss slots: 0 is the minigun shooting loop, 1 is the minigun
        // rotating loop and 2 is the rocket launch. An index outside the pool only logs a warning.
        if (desiredChannel < bossChannelsSpecificMAX)
        {
            channelsBossSpecific[desiredChannel].loop = loopAudio;
            channelsBossSpecific[desiredChannel].clip = clipToPlay;
            channelsBossSpecific[desiredChannel].timeSamples = 0;
            if (reverseAudio)
            {
                channelsBossSpecific[desiredChannel].timeSamples = (channelsBossSpecific[desiredChannel].clip.samples - 1);
                channelsBossSpecific[desiredChannel].pitch = -1;
            }
            else if (pitchVariation)
            {
                channelsBossSpecific[desiredChannel].pitch = Random.Range(90, 110) * 0.01f;
            }
            else
            {
                channelsBossSpecific[desiredChannel].pitch = 1;
            }
            channelsBossSpecific[desiredChannel].Stop();
            channelsBossSpecific[desiredChannel].Play();
        }
        else
        {
            Debug.LogWarning("The audio channel " + desiredChannel + " of /channelsBossSpecific/ does not exist!");
        }
    }

    void StopAudioBossSpecific(int desiredChannel)
    {
        // Does nothing while the boss channels have not been created, so StopSoundsOnLoop can also
        // run outside a boss fight.
        if (desiredChannel < bossChannelsSpecificMAX && channelsBossSpecific != null)
        {
            if (channelsBossSpecific[desiredChannel].isPlaying)
            {
                channelsBossSpecific[desiredChannel].Stop();
            }
        }
    }

    public void PlayWaterSplash()
    {
        playAudio(waterSplashSound, false);
    }
    #endregion

    public void PlayCashRegister()
    {
        playAudioUI(cashRegister);
    }

    #region BOSS
    public void PlayRocketLaunch()
    {
        PlayAudioBossSpecific(bossRocketLaunch, 2, false, false, false);
    }

    public void PlayBossMinigunShooting()
    {
        PlayAudioBossSpecific(bossMinigunShooting, 0, false, true, false);
    }

    public void StopBossMinigunShooting()
    {
        // Ends the looping shooting sound that PlayBossMinigunShooting started on boss slot 0.
        StopAudioBossSpecific(0);
    }

    public void PlayBossMinigunShowing()
    {
        PlayAudioBossGeneral(bossMinigunShowing, false, false, false);
    }

    public void PlayBossMinigunHiding()
    {
        PlayAudioBossGeneral(bossMinigunShowing, false, false, true);
    }

    public void PlayBossMinigunRotating()
    {
        PlayAudioBossSpecific(bossMinigunRotating, 1, false, true, false);
    }
    public void StopBossMinigunRotating()
    {
        // Ends the looping rotation sound on boss slot 1.
        StopAudioBossSpecific(1);
    }

    public void PlayBossMineDoorOpen()
    {
        PlayAudioBossGeneral(bossMineDoors, false, false, false);
    }

    public void PlayBossMineDoorClose()
    {
        PlayAudioBossGeneral(bossMineDoors, false, false, true);
    }

    public void PlayBossRocketShowing()
    {
        PlayAudioBossGeneral(bossRocketShowing, false, false, false);
    }

    public void PlayBossRocketHiding()
    {
        PlayAudioBossGeneral(bossRocketShowing, false, false, true);
    }
    #endregion

    public void SetBGMLoopStartTime(int bgmChannelIndex, float newTimeToStart)
    {
        // Gives a channel a loop point other than 0. Index 1 selects loop 1, index 2 selects loop
        // 2 and any other value selects the intro.
        StartCoroutine(BGMLoopStartAhead(bgmChannelIndex, newTimeToStart));
    }

    IEnumerator BGMLoopStartAhead(int bgmChannelIndex, float newTimeToStart)
    {
        AudioSource channelTemp;
        if (bgmChannelIndex == 1)
        {
            channelTemp = bgmChannel1;
        }
        else if (bgmChannelIndex == 2)
        {
            channelTemp = bgmChannel2;
        }
        else
        {
            channelTemp = bgmIntroChannel;
        }

        // This loop has no exit, so it runs until StopAllCoroutines, for example from
        // UpdateBgmClips starting playback or from SetResetClips. For a 60-second clip with a
        // start of 12, playback jumps to 12 once time passes 59.9. The channel needs a clip every
        // frame.
        while (true)
        {
            if(channelTemp.time > (channelTemp.clip.length - 0.1f))
            {
                channelTemp.time = newTimeToStart;
            }
            yield return null;
        }
    }

    IEnumerator BGMFadingIn()
    {
        yield return null;
        // Waits one frame, then transitions to masterOn_Snapshot over 2.5 seconds.
        masterOn_Snapshot.TransitionTo(2.5f);
    }

    IEnumerator BGMFadingOut()
    {
        yield return null;
        masterOff_Snapshot.TransitionTo(2.5f);
    }

    public void SetFirstToSeconds(bool condition)
    {
        // Lets callers set which loop the next crossfade starts from, for example after starting
        // loop 2 by some other route.
        firstToSecond = condition;
    }

    IEnumerator BGMCrossFading(bool withInitialDelay)
    {
        if (withInitialDelay)
        {
            // Without the delay, forceStopFade is cleared within the same call that set it.
            yield return new WaitForSeconds(0.5f);
        }

        forceStopFade = false;
        // Each frame the incoming volume moves 2% of the remaining distance toward
        // masterMusicVolume and the outgoing volume moves 2% toward 0. From 0 with a master volume
        // of 1, the volume after n frames is 1 - 0.98^n, which reaches the 0.99 target after about
        // 228 frames. The length therefore depends on frame rate.
        volumeFadeTargetTemp = masterMusicVolume * 0.99f;
        smoothnessTemp = 0.02f;

        if (firstToSecond)
        {
            // Syncing copies the sample position, so loops of equal length stay aligned, and the
            // incoming loop starts silent. Without syncing, the incoming loop plays from its own
            // position at half volume and needs about 194 frames to reach the target.
            if (syncCrossFade)
            {
                bgmChannel2.timeSamples = bgmChannel1.timeSamples;
                bgmChannel2.volume = 0;
            }
            else
            {
                bgmChannel2.volume = 0.5f;
            }
            bgmChannel2.Play();
            currentChannelTemp = bgmChannel2;
            // The direction flips before the fade runs, so an interrupted fade still leaves the
            // next crossfade going back the other way.
            firstToSecond = false;
            // With a master volume of 0 the target is 0, so this loop is skipped and the channels
            // switch at once.
            while (bgmChannel2.volume < volumeFadeTargetTemp)
            {
                bgmChannel2.volume += (masterMusicVolume - bgmChannel2.volume) * smoothnessTemp;
                bgmChannel1.volume += (0 - bgmChannel1.volume) * smoothnessTemp;
                if (forceStopFade)
                {
                    break;
                }
                yield return null;
            }
            // An interrupted fade keeps the incoming volume where it stopped. Only a completed
            // fade snaps it to masterMusicVolume.
            if (forceStopFade)
            {
                forceStopFade = false;
            }
            else
            {
                bgmChannel2.volume = masterMusicVolume;
            }
            
            bgmChannel1.volume = 0;
            bgmChannel1.Stop();
        }

        else
        {
            if (syncCrossFade)
            {
                bgmChannel1.timeSamples = bgmChannel2.timeSamples;
                bgmChannel1.volume = 0;
            }
            else
            {
                bgmChannel1.volume = 0.5f;
            }
            
            bgmChannel1.Play();
            currentChannelTemp = bgmChannel1;
            firstToSecond = true;
            while (bgmChannel1.volume < volumeFadeTargetTemp)
            {
                bgmChannel1.volume += (masterMusicVolume - bgmChannel1.volume) * smoothnessTemp;
                bgmChannel2.volume += (0 - bgmChannel2.volume) * smoothnessTemp;
                if (forceStopFade)
                {
                    break;
                }
                yield return null;
            }
            if (forceStopFade)
            {
                forceStopFade = false;
            }
            else
            {
                bgmChannel1.volume = masterMusicVolume;
            }
            bgmChannel2.volume = 0;
            bgmChannel2.Stop();
        }
        yield return null;
    }

    public void GamePaused()
    {
        // Requires a BGM method to have set currentChannelTemp first. Only that one source is
        // paused.
        currentChannelTemp.Pause();
    }

    public void GameUnpaused()
    {
        currentChannelTemp.Play();
    }

    public void ShowingAd(bool condition)
    {
        if (condition)
        {
            // Mutes or restores the main mixer within 0.01 seconds while an ad is showing.
            MainMixerMasterOff_Snapshot.TransitionTo(0.01f);
        }
        else
        {
            MainMixerMasterOn_Snapshot.TransitionTo(0.01f);
        }
    }

    public AudioSource GetBGMAudioSource()
    {
        // Always returns loop 1, even when loop 2 is the one playing after a crossfade.
        return bgmChannel1;
    }

    public void PlayBreakableSound(BeakableObjectsSounds sound)
    {
        // CrateBreak, GasExplosion, MetalImpact and PotBreak play their own clips. All other
        // values, including Default, play the bigHeadGrow clip.
        switch (sound)
        {
            case BeakableObjectsSounds.CrateBreak:
                playCrateBreak();
                break;
            case BeakableObjectsSounds.GasExplosion:
                playGasExplosion();
                break;
            case BeakableObjectsSounds.MetalImpact:
                playMetalImpact();
                break;
            case BeakableObjectsSounds.PotBreak:
                playPotBreak();
                break;
            case BeakableObjectsSounds.GlassBreak:
                playBigHeadGrow();
                break;
            case BeakableObjectsSounds.Eletric:
                playBigHeadGrow();
                break;
            case BeakableObjectsSounds.CardboardBreak:
                playBigHeadGrow();
                break;
            case BeakableObjectsSounds.SoftWood:
                playBigHeadGrow();
                break;
            default:
                playBigHeadGrow();
                break;
        }
    }

    public void SetStopIntroWhile(bool newState)
    {
        // Setting this to true makes a running PlayBGMIntro exit at its next frame without
        // starting loop 1.
        stopIntroWhile = newState;
    }

    public void PlayBgmPrologue(AudioClip newBgmPrologue)
    {
        PlayBgmPrologue(newBgmPrologue, 1f);
        // Clearing loop 2's clip means the next UpdateBgmClips call with a non-null second loop
        // will reload it.
        bgmChannel2.clip = null;
    }

    public void PlayBgmPrologue(AudioClip newBgmPrologue, float newVolume)
    {
        currentChannelTemp = bgmIntroChannel;
        currentChannelTemp.clip = newBgmPrologue;

        // The volume is capped at the music setting. With masterMusicVolume at 0.6, a request of 1
        // plays at 0.6.
        if(newVolume > masterMusicVolume)
        {
            newVolume = masterMusicVolume;
        }
        currentChannelTemp.volume = newVolume;
        currentChannelTemp.loop = true;
        currentChannelTemp.Play();
    }

    public void StopAllBGM()
    {
        // Coroutines keep running. A pending PlayBGMIntro sees the intro stop and starts loop 1
        // unless stopIntroWhile is set.
        bgmIntroChannel.Stop();
        bgmChannel1.Stop();
        bgmChannel2.Stop();
    }

    public void StopSoundsOnLoop()
    {
        // Stops both looping minigun sounds. Each stop does nothing if the boss channels do not
        // exist yet.
        StopBossMinigunRotating();
        StopBossMinigunShooting();
    }

    public void StopAllCutsceneSounds()
    {
        for (i = 0; i < channelsCutscene.Length; i++)
        {
            channelsCutscene[i].Stop();
        }
    }

    public void SetBGMPauseEffect(bool condition)
    {
        // Pausing blends music over 0.2 seconds and effects over 0.1 seconds. Unpausing blends
        // music back over 0.5 seconds and restores effects instantly.
        if (condition)
        {
            pausedBGM_Snapshot.TransitionTo(0.2f);
            pausedSFX_Snapshot.TransitionTo(0.1f);
        }
        else
        {
            defaultBGM_Snapshot.TransitionTo(0.5f);
            unpausedSFX_Snapshot.TransitionTo(0);
        }
    }

    // CUTSCENE BGM... FADE OUT
    public void CutsceneBGMFadeOut()
    {
        mixerSnapshotsToBlend[0] = masterOn_Snapshot;
        mixerSnapshotsToBlend[1] = masterOff_Snapshot;
        // Blends BGM_Mixer toward a mix weighted mostly to masterOn, with a smaller share of
        // masterOff, over 2 seconds, which lowers the music without muting it.
        snapshotWeightsToBlend[0] = 0.75f;
        snapshotWeightsToBlend[1] = 0.15f;
        BGM_Mixer.TransitionToSnapshots(mixerSnapshotsToBlend, snapshotWeightsToBlend, 2f);
    }

    // CUTSCENE BGM... FADE IN
    public void CutsceneBGMFadeIn()
    {
        mixerSnapshotsToBlend[0] = masterOn_Snapshot;
        mixerSnapshotsToBlend[1] = masterOff_Snapshot;
        // Weights of 1 and 0 return BGM_Mixer fully to masterOn over 2 seconds, undoing
        // CutsceneBGMFadeOut.
        snapshotWeightsToBlend[0] = 1.0f;
        snapshotWeightsToBlend[1] = 0;
        BGM_Mixer.TransitionToSnapshots(mixerSnapshotsToBlend, snapshotWeightsToBlend, 2f);
    }
}
