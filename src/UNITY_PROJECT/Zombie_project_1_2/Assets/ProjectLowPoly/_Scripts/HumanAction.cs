/*
 * Drives a human character through scripted scene events by turning data-defined step sequences
 * into timed animator and controller calls. At Awake it caches a name-to-sequence lookup.
 * StartRoutine then stops any sequence already running, copies the event's combat and ragdoll
 * settings into the HumanController, and starts ExecuteAction as a coroutine that walks the
 * sequence step by step, waiting where a step says so. The coroutineHappening flag and
 * myActualRoutine are shared by StartRoutine, StopRoutine and the coroutines, each of which clears
 * the flag at its end. The fixed-timeline coroutines hard-code similar sequences, and
 * ShootPriority registers the character in the GameController's shooting order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Needs myGameObject, myHumanController, myAnimator and myCharacterLookAtController assigned in
/// the Inspector, since every routine uses them without checks.
/// </summary>
public class HumanAction : MonoBehaviour
{

    [SerializeField]
    private GameObject myGameObject;

    [SerializeField]
    private HumanController myHumanController;
    [SerializeField]
    private Animator myAnimator;
    [SerializeField]
    private CharacterLookAtController myCharacterLookAtController;

    /// <summary>
    /// True while a routine is considered running. StopRoutine only calls StopCoroutine when it is
    /// set, and every coroutine here resets it to false at its end.
    /// </summary>
    [SerializeField]
    private bool coroutineHappening;



    /// <summary>
    /// The iterator handed to StartCoroutine, kept so StopRoutine can stop that exact instance.
    /// Only StartRoutine assigns it, always with an ExecuteAction iterator.
    /// </summary>
    IEnumerator myActualRoutine;


    /// <summary>
    /// Maps an action name to its step sequence. It is filled in Awake and read by ExecuteAction
    /// for each event.
    /// </summary>
    Dictionary<string, RawAction> actionDefinitions;

    /// <summary>
    /// Last offset drawn by a RANDOMIZE step, from 1 up to the event's Random_Quantity.
    /// </summary>
    private int tempRandom;



    private void Awake()
    {
        // Runs in Awake, so MasterController.instance and its ActionDictionary must already be set
        // when this component wakes. The lookup is built here once, and only Awake assigns it.
        actionDefinitions = MasterController.instance.ActionDictionary.GetActionSequences();
    }

    //rutina intermedia
    public void StartRoutine(SceneEvent mySceneEvent, float newTimeForShooting, int eventID)
    {
        // Only one ExecuteAction runs per character. A new event cancels the current one
        // mid-sequence, and animator parameters and controller settings stay as the old sequence
        // last set them.
        if (coroutineHappening)
        {
            StopRoutine();
        }
        // The per-event settings go into the HumanController before the coroutine starts, so they
        // are in place for the first steps, which StartCoroutine runs immediately up to the first
        // wait.
        myHumanController.SetMyShootTimer(mySceneEvent.Enemy_TimeForShooting);
        myHumanController.setMaxShotsTaken(mySceneEvent.maxShotsTakenAfterDead);
        myHumanController.SetTurnOffRagdollAfterDelay(mySceneEvent.turnOffRagdollAfterDelay);
        myHumanController.SetPreservParentAfterRagdoll(mySceneEvent.preservParentAfterRagdoll);
        myHumanController.SetTotalLife(mySceneEvent.lifeTotal);
        myHumanController.SetDelayTurnOffRagdollPhysics(mySceneEvent.turnOffRagdollDelay);
        myHumanController.SetDisappearActorAfterRagdollPhysicsStop(mySceneEvent.disappearActorAfterRagdollPhysicsStop);
        myHumanController.SetTurnOffCollidersAfterPhysicsStop(mySceneEvent.turnOffLimbCollisionAfterRagdollPhysicsStop);
        myHumanController.SetMyCameraAimTime(mySceneEvent.CameraAimTime);
        // Gravity is switched back on for every new event, whatever an earlier one left.
        myHumanController.SetUseGravity(true);
        myHumanController.SetEventID(eventID);

        // The event ID also serves as the base index that RANDOMIZE steps use into
        // SceneEventsController.
        this.myActualRoutine = ExecuteAction(mySceneEvent, eventID);

        // The flag is set before StartCoroutine because the coroutine runs synchronously up to its
        // first yield. A sequence with no wait steps reaches its end and clears the flag inside
        // StartCoroutine, and setting the flag afterwards would leave it stuck at true.
        this.coroutineHappening = true;
        StartCoroutine(this.myActualRoutine);
    }


    /// <summary>
    /// Returns each listed action type's enum member name, which is the same text that ToString
    /// gives and so matches the keys ExecuteAction falls back to. Values not listed go to the
    /// default branch.
    /// </summary>
    public static string ActionTypeToString(SceneEvent.ActionType valueToConvert)
    {
        switch (valueToConvert)
        {

            case SceneEvent.ActionType.Enemy_Roll:
                return "Enemy_Roll";
            case SceneEvent.ActionType.TUT_Enemy_Roll:
                return "TUT_Enemy_Roll";
            case SceneEvent.ActionType.Enemy_GetUp:
                return "Enemy_GetUp";
            case SceneEvent.ActionType.Enemy_Run:
                return "Enemy_Run";
            case SceneEvent.ActionType.Enemy_Turn:
                return "Enemy_Turn";
            case SceneEvent.ActionType.Enemy_Balcony:
                return "Enemy_Balcony";
            case SceneEvent.ActionType.Hostage_GetUp:
                return "Hostage_GetUp";
            case SceneEvent.ActionType.Hostage_SideWalk:
                return "Hostage_SideWalk";
            case SceneEvent.ActionType.TUT_Hostage_SideWalk:
                return "TUT_Hostage_SideWalk";
            case SceneEvent.ActionType.RANDOMIZE:
                return "RANDOMIZE";
            case SceneEvent.ActionType.BOSS_Barrel:
                return "BOSS_Barrel";
            case SceneEvent.ActionType.BOSS_Minigun:
                return "BOSS_Minigun";
            case SceneEvent.ActionType.BOSS_Rocket:
                return "BOSS_Rocket";
            default:
                return "fuck";

        }

    }

    //rutina real
    IEnumerator ExecuteAction(SceneEvent mySceneEvent, int index)
    {
        // Walks the named sequence once, from the first step to the last, and interprets each
        // ActionBit by its bitType. Only Yield and YieldRun steps pause, so all steps between two
        // waits run in the same frame.
        string currentActionName = mySceneEvent.actionName;

        // An empty actionName falls back to the action type's enum name: for example, actionType
        // Enemy_Roll looks up the key "Enemy_Roll". A non-empty name selects a custom sequence
        // instead.
        if (currentActionName == string.Empty)
        {
            currentActionName = mySceneEvent.actionType.ToString();
        }

        RawAction currentAction;

        // An unknown name runs no steps, and the coroutine just clears the flag and ends.
        if (actionDefinitions.TryGetValue(currentActionName, out currentAction))
        {
            {
                // The int overload of Random.Range excludes the upper bound, so AimType is set to
                // 0 or 1 at random before any step runs.
                myAnimator.SetFloat(AnimatorStrings.hash_f_AimType, Random.Range(0, 2));

                // loopPoint is the index of the last LoopCheckpoint, or 0 if there is none.
                // loopIteration counts the jumps back taken since that checkpoint.
                int loopPoint = 0;
                int loopIteration = 0;

                for (int bitIndex = 0; bitIndex < currentAction.actionSequence.Length; bitIndex++)
                {
                    switch (currentAction.actionSequence[bitIndex].bitType)
                    {
                        case ActionBitType.NullAction:
                            {
                                // NullAction, the type a new ActionBit starts with, does nothing.
                                break;
                            }
                        case ActionBitType.Yield:
                            {

                                // WaitForSeconds counts scaled time, so waits stretch when
                                // Time.timeScale is lowered.
                                yield return new WaitForSeconds(currentAction.actionSequence[bitIndex].yieldTime);

                                break;
                            }

                        case ActionBitType.SetTrigger:
                            {
                                // Animator names in ActionBit are int parameter hashes, passed
                                // straight to the int overloads.
                                myAnimator.SetTrigger(currentAction.actionSequence[bitIndex].triggerName);
                                break;
                            }
                        case ActionBitType.SetSetBool:
                            {
                                myAnimator.SetBool(currentAction.actionSequence[bitIndex].boolName, 
                                                   currentAction.actionSequence[bitIndex].boolValue);
                                break;
                            }
                        case ActionBitType.SetInt:
                            {
                                myAnimator.SetInteger(currentAction.actionSequence[bitIndex].intName, 
                                                      currentAction.actionSequence[bitIndex].intValue);
                                break;
                            }

                        case ActionBitType.SetFloat:
                            {
                                myAnimator.SetFloat(currentAction.actionSequence[bitIndex].floatName, 
                                                    currentAction.actionSequence[bitIndex].floatValue);
                                break;
                            }

                        case ActionBitType.SetTank:
                            {
                                myHumanController.SetTanker(currentAction.actionSequence[bitIndex].setTank);
                                break;
                            }


                        case ActionBitType.SetCollider:
                            {
                                myHumanController.SetCharacterColliderSize(currentAction.actionSequence[bitIndex].colliderSize);
                                break;
                            }

                        case ActionBitType.ShootPriority:
                            {
                                ShootPriority(mySceneEvent);
                                break;
                            }

                        case ActionBitType.TryAim:
                            {
                                // The step's looksAtTarget switches the camera look-at only for
                                // events with CameraAim, while the next-enemy search runs
                                // regardless.
                                if (mySceneEvent.CameraAim)
                                {
                                    MasterController.instance.TimeController.setLookAtTargetPlay(currentAction.actionSequence[bitIndex].looksAtTarget);
                                }
                                MasterController.instance.TargetRealtimeFollow.SearchNextEnemy();
                                break;
                            }

                        case ActionBitType.RootFaceCamera:
                            {
                                if (mySceneEvent.turnBodyToCamera)
                                {
                                    // looksAtTarget serves as the on/off value here. The flag is
                                    // left untouched when the event disables body turning.
                                    myCharacterLookAtController.rotateCharacterToPlayer = currentAction.actionSequence[bitIndex].looksAtTarget;
                                }
                                break;
                            }

                        case ActionBitType.TurnTorsoToCamera:
                            {
                                // Unlike the head step, torso aiming is not gated by any event
                                // flag.
                                myCharacterLookAtController.AIMLookAtPlayer();
                                break;
                            }

                        case ActionBitType.TurnHeadToCamera:
                            {
                                if (mySceneEvent.turnHeadToCamera)
                                {
                                    myCharacterLookAtController.HEADLookAtPlayer();
                                }
                                break;
                            }


                        case ActionBitType.YieldRun:
                            {

                                // Waits the event's running time minus 0.3 s, the same subtraction
                                // RunAndShoot makes after its opening 0.3 s wait. For example, an
                                // Enemy_timeRunningSeconds of 2 gives a 1.7 s wait.
                                yield return new WaitForSeconds(mySceneEvent.Enemy_timeRunningSeconds - 0.3f);

                                break;
                            }

                        case ActionBitType.Turn:
                            {
                                // Any direction other than Left takes the right-hand trigger.
                                if (mySceneEvent.direction == SceneEvent.Direction.Left)
                                {
                                    myAnimator.SetTrigger(AnimatorStrings.hash_t_TURNANDSHOOTL);
                                }
                                else
                                {
                                    myAnimator.SetTrigger(AnimatorStrings.hash_t_TURNANDSHOOTR);
                                }

                                break;
                            }

                        case ActionBitType.DieFalling:
                            {
                                // Sets the same pair of death flags that BalconyGetUp sets.
                                myHumanController.SetDieSpecial(true);
                                myHumanController.SetDieFalling(true);
                                break;
                            }

                        case ActionBitType.ImImportant:
                            {
                                // Requires a HostageController on myGameObject. Without one,
                                // GetComponent returns null and this assignment throws.
                                myGameObject.GetComponent<HostageController>().imImportant = currentAction.actionSequence[bitIndex].isImportat;
                                break;
                            }

                        case ActionBitType.SideWalk:
                            {
                                if (mySceneEvent.direction == SceneEvent.Direction.Left)
                                {
                                    myAnimator.SetTrigger(AnimatorStrings.hash_t_WalkLeft);
                                }
                                else
                                {
                                    myAnimator.SetTrigger(AnimatorStrings.hash_t_WalkRight);
                                }
                                break;
                            }

                        case ActionBitType.LoopCheckpoint:
                            {
                                loopIteration = 0;
                                // Records this index and restarts the count, so a later Loop step
                                // repeats the steps after this one.
                                loopPoint = bitIndex;
                                break;
                            }

                        case ActionBitType.Loop:
                            {
                                // While fewer than loopCount jumps have been taken, it jumps back.
                                // The for loop's increment then resumes at the step after the
                                // checkpoint, so the checkpoint never resets the count. With
                                // loopCount 2 the body runs 3 times (once through, then two
                                // jumps); with 0 it runs once.
                                if(loopIteration < currentAction.actionSequence[bitIndex].loopCount)
                                {
                                    loopIteration++;
                                    bitIndex = loopPoint;
                                }

                                break;
                            }

                        case ActionBitType.RANDOMIZE:
                            {
                                // Draws an offset from 1 to Random_Quantity (hence the +1, as the
                                // int Range excludes its upper bound). It turns off the
                                // Random_Quantity events that follow this one, then turns the
                                // drawn one back on. For example, with index 5 and quantity 3,
                                // events 6, 7 and 8 go off and one of them goes back on.
                                tempRandom = Random.Range(1, mySceneEvent.Random_Quantity + 1);
                                for(int i = 1; i <= mySceneEvent.Random_Quantity; i++)
                                {
                                    MasterController.instance.SceneEventsController.GetEvent(index+i).active = false;
                                }
                                MasterController.instance.SceneEventsController.GetEvent(index + tempRandom).active = true;

                                MasterController.instance.TimeController.ContinueAnimation();
                                break;
                            }
                    }
                }

            }
        }
        //fin coroutine
        this.coroutineHappening = false;
        // Yields one more frame after clearing the flag, so the coroutine finishes a frame after
        // the flag says it has.
        yield return null;


    }

    /// <summary>
    /// Cancels only the stored ExecuteAction iterator, and does nothing when the flag is already
    /// false, for example after the sequence ended on its own.
    /// </summary>
    public void StopRoutine()
    {
        if (this.coroutineHappening)
        {
            // StopCoroutine ends the iterator at its current wait, so its own end-of-routine reset
            // never runs; that is why the flag is cleared here.
            StopCoroutine(this.myActualRoutine);
            this.coroutineHappening = false;
        }
    }

    /// <summary>
    /// Fixed roll timeline: crouching collider, roll trigger, and the aim and stand-or-duck floats
    /// set to 1, followed by the look-at steps. The Aiming bool turns on 1.0 s after the start (0.2
    /// + 0.5 + 0.2 + 0.1). Like the other fixed routines, it clears the shared flag at its end.
    /// </summary>
    public IEnumerator RollAndShoot(SceneEvent mySceneEvent)
    {

        //quitarle el colisionador mas grande
        myHumanController.SetCharacterColliderSize(HumanController.CharacterColliderSize.Crouching);

        //lanzar animacion de rodar y disparar
        myAnimator.SetTrigger(AnimatorStrings.hash_t_ROLLANDSHOOTDUCK); //con valor 4

        myAnimator.SetFloat(AnimatorStrings.hash_f_AimType, 1);

        myAnimator.SetFloat(AnimatorStrings.hash_f_StandOrDuck, 1);

        ShootPriority(mySceneEvent);

        yield return new WaitForSeconds(0.2f);


        //Activa el lookat
        if (mySceneEvent.CameraAim)
        {
            MasterController.instance.TimeController.setLookAtTargetPlay(true);
        }
        MasterController.instance.TargetRealtimeFollow.SearchNextEnemy();

        yield return new WaitForSeconds(0.5f);

        //le decimos que rote la cabeza el procedural
        if (mySceneEvent.turnBodyToCamera)
        {
            myCharacterLookAtController.rotateCharacterToPlayer = true;
        }
        if (mySceneEvent.turnHeadToCamera)
        {
            myCharacterLookAtController.HEADLookAtPlayer();
        }
        yield return new WaitForSeconds(0.2f);


        //empiezan fases de apuntar
        myAnimator.SetTrigger(AnimatorStrings.hash_t_AIM); //con valor 8

        //le decimos que tank
        myHumanController.SetTanker(false);

        myCharacterLookAtController.AIMLookAtPlayer();

        yield return new WaitForSeconds(0.1f);

        //animator disparar
        myAnimator.SetBool(AnimatorStrings.hash_b_Aiming, true);


        //fin coroutine
        this.coroutineHappening = false;
        yield return null;
    }

    /// <summary>
    /// Stand-up timeline with the standing collider and tank off. Aiming begins 1.0 s in (0.2 + 0.2
    /// + 0.3 + 0.2 + 0.1), and the head look-at is requested twice: after standing and again once
    /// the aim trigger has fired.
    /// </summary>
    IEnumerator GetUpAndShoot(SceneEvent mySceneEvent)
    {

        //quitarle el colisionador mas pequeño
        myHumanController.SetCharacterColliderSize(HumanController.CharacterColliderSize.Standing);

        myHumanController.SetTanker(false);

        //lanzar animacion de rodar y disparar
        myAnimator.SetTrigger(AnimatorStrings.hash_t_GETUPANDSHOOT); //con valor 5

        ShootPriority(mySceneEvent);

        yield return new WaitForSeconds(0.2f);


        //Cuando has subido te fijas en el player
        if (mySceneEvent.CameraAim)
        {
            MasterController.instance.TimeController.setLookAtTargetPlay(true);
        }
        MasterController.instance.TargetRealtimeFollow.SearchNextEnemy();

        //le decimos que rote la cabeza el procedural
        if (mySceneEvent.turnBodyToCamera)
        {
            myCharacterLookAtController.rotateCharacterToPlayer = true;
        }

        yield return new WaitForSeconds(0.2f);


        //Poco despues de levantarse te giras
        if (mySceneEvent.turnHeadToCamera)
        {
            myCharacterLookAtController.HEADLookAtPlayer();
        }

        yield return new WaitForSeconds(0.3f);



        //empiezan fases de apuntar
        myAnimator.SetTrigger(AnimatorStrings.hash_t_AIM); //con valor 8

        yield return new WaitForSeconds(0.2f);


        //cuando apunta se fija en el player totalmente
        if (mySceneEvent.turnHeadToCamera)
        {
            myCharacterLookAtController.HEADLookAtPlayer();
        }

        myCharacterLookAtController.AIMLookAtPlayer();


        //le decimos que controlamos el controlador procedural 
        yield return new WaitForSeconds(0.1f);

        //animator disparar
        myAnimator.SetBool(AnimatorStrings.hash_b_Aiming, true);


        //fin coroutine
        this.coroutineHappening = false;
        yield return null;
    }

    /// <summary>
    /// Same timeline and timings as GetUpAndShoot, plus the two death flags, which are set before
    /// anything else.
    /// </summary>
    IEnumerator BalconyGetUp(SceneEvent mySceneEvent)
    {
        //quitarle el colisionador mas pequeño
        myHumanController.SetCharacterColliderSize(HumanController.CharacterColliderSize.Standing);

        //Dejar de ser tanke
        myHumanController.SetTanker(false);

        //Si cae, cae volando
        myHumanController.SetDieSpecial(true);
        myHumanController.SetDieFalling(true);

        //lanzar animacion de rodar y disparar
        myAnimator.SetTrigger(AnimatorStrings.hash_t_GETUPANDSHOOT); //con valor 5

        ShootPriority(mySceneEvent);

        yield return new WaitForSeconds(0.2f);


        //Cuando has subido te fijas en el player
        if (mySceneEvent.CameraAim)
        {
            MasterController.instance.TimeController.setLookAtTargetPlay(true);
        }
        MasterController.instance.TargetRealtimeFollow.SearchNextEnemy();

        //le decimos que rote la cabeza el procedural
        if (mySceneEvent.turnBodyToCamera)
        {
            myCharacterLookAtController.rotateCharacterToPlayer = true;
        }

        yield return new WaitForSeconds(0.2f);


        //Poco despues de levantarse te giras
        if(mySceneEvent.turnHeadToCamera)
        {
            myCharacterLookAtController.HEADLookAtPlayer();
        }

        yield return new WaitForSeconds(0.3f);



        //empiezan fases de apuntar
        myAnimator.SetTrigger(AnimatorStrings.hash_t_AIM); //con valor 8

        yield return new WaitForSeconds(0.2f);


        //cuando apunta se fija en el player totalmente
        if(mySceneEvent.turnHeadToCamera)
        {
            myCharacterLookAtController.HEADLookAtPlayer();
        }

        myCharacterLookAtController.AIMLookAtPlayer();


        //le decimos que controlamos el controlador procedural 
        yield return new WaitForSeconds(0.1f);

        //animator disparar
        myAnimator.SetBool(AnimatorStrings.hash_b_Aiming, true);


        //fin coroutine
        this.coroutineHappening = false;
        yield return null;
    }

    /// <summary>
    /// Turn timeline in which tank is on from the start and switched off only once aiming starts,
    /// 1.0 s in (0.2 + 0.3 + 0.2 + 0.2 + 0.1). Here the torso aim is gated by turnHeadToCamera.
    /// </summary>
    IEnumerator TurnAndShoot(SceneEvent mySceneEvent)
    {

        //quitarle el colisionador mas pequeño
        myHumanController.SetCharacterColliderSize(HumanController.CharacterColliderSize.Standing);

        myHumanController.SetTanker(true);

        //lanzar animacion de rodar y disparar
        //derecha o izquierda
        if (mySceneEvent.direction == SceneEvent.Direction.Left)
        {
            myAnimator.SetTrigger(AnimatorStrings.hash_t_TURNANDSHOOTL);
        }
        else
        {
            myAnimator.SetTrigger(AnimatorStrings.hash_t_TURNANDSHOOTR);
        }

        ShootPriority(mySceneEvent);

        yield return new WaitForSeconds(0.2f);


        //Cuando has subido te fijas en el player
        if (mySceneEvent.CameraAim)
        {
            MasterController.instance.TimeController.setLookAtTargetPlay(true);
        }
        MasterController.instance.TargetRealtimeFollow.SearchNextEnemy();

        //le decimos que rote la cabeza el procedural
        if (mySceneEvent.turnBodyToCamera)
        {
            myCharacterLookAtController.rotateCharacterToPlayer = true;
        }

        yield return new WaitForSeconds(0.3f);


        //Poco despues de levantarse te giras
        if (mySceneEvent.turnHeadToCamera)
        {
            myCharacterLookAtController.HEADLookAtPlayer();
        }

        yield return new WaitForSeconds(0.2f);



        //empiezan fases de apuntar
        myAnimator.SetTrigger(AnimatorStrings.hash_t_AIM); //con valor 8


        //cuando apunta se fija en el player totalmente
        yield return new WaitForSeconds(0.2f);

        if (mySceneEvent.turnHeadToCamera)
        {
            myCharacterLookAtController.AIMLookAtPlayer();
        }


        //le decimos que controlamos el controlador procedural 
        yield return new WaitForSeconds(0.1f);

        //animator disparar
        myAnimator.SetBool(AnimatorStrings.hash_b_Aiming, true);

        myHumanController.SetTanker(false);


        //fin coroutine
        this.coroutineHappening = false;
        yield return null;
    }

    /// <summary>
    /// Run timeline whose running phase lasts Enemy_timeRunningSeconds in total: 0.3 s, then the
    /// rest minus 0.3. With 2 s, Running turns off at 2.0 s and Aiming turns on at 2.5 s (0.1 + 0.1
    /// + 0.2 + 0.1 later).
    /// </summary>
    public IEnumerator RunAndShoot(SceneEvent mySceneEvent)
    {
        //quitarle el colisionador mas pequeño
        myHumanController.SetCharacterColliderSize(HumanController.CharacterColliderSize.Standing);

        myHumanController.SetTanker(true);

        //lanzar animacion de rodar y disparar
        // va a correr
        myAnimator.SetBool(AnimatorStrings.hash_b_Running, true);

        yield return new WaitForSeconds(0.3f);

        // Registration for shooting happens only after the first 0.3 s wait, while the other fixed
        // routines register before waiting.
        ShootPriority(mySceneEvent);


        //Buscamos player
        if (mySceneEvent.CameraAim)
        {
            MasterController.instance.TimeController.setLookAtTargetPlay(true);
        }
        MasterController.instance.TargetRealtimeFollow.SearchNextEnemy();

        //Miramos al player
        if (mySceneEvent.turnHeadToCamera)
        {
            myCharacterLookAtController.HEADLookAtPlayer();
        }

        //le decimos al anim4ator que dure x tiempo
        yield return new WaitForSeconds(mySceneEvent.Enemy_timeRunningSeconds - 0.3f);

        myAnimator.SetBool(AnimatorStrings.hash_b_Running, false);

        yield return new WaitForSeconds(0.1f);

        //El cuerpo mira mejor al player
        if (mySceneEvent.turnBodyToCamera)
        {
            myCharacterLookAtController.rotateCharacterToPlayer = true;
        }

        yield return new WaitForSeconds(0.1f);

        //empiezan fases de apuntar
        myAnimator.SetTrigger(AnimatorStrings.hash_t_AIM); //con valor 8

        yield return new WaitForSeconds(0.2f);

        myCharacterLookAtController.AIMLookAtPlayer();

        yield return new WaitForSeconds(0.1f);

        //animator disparar
        myAnimator.SetBool(AnimatorStrings.hash_b_Aiming, true);

        myHumanController.SetTanker(false);

        //fin coroutine
        this.coroutineHappening = false;
        yield return null;
    }


    /* !!!! Cosas de hostages */


    public IEnumerator HostageSideWalk(SceneEvent mySceneEvent)
    {
        //quitarle el colisionador mas pequeño
        myHumanController.SetCharacterColliderSize(HumanController.CharacterColliderSize.Standing);
        //Que sea tanke, para que solo escuche las del player
        myHumanController.SetTanker(true);

        //activar que es importante
        myGameObject.GetComponent<HostageController>().imImportant = true;

        // Hostage routines register for shooting like enemies, and they leave tank and importance
        // switched on when they end.
        ShootPriority(mySceneEvent);

        //animacion andar lado que sea
        if (mySceneEvent.direction == SceneEvent.Direction.Left)
        {
            myAnimator.SetTrigger(AnimatorStrings.hash_t_WalkLeft);
        }
        else
        {
            myAnimator.SetTrigger(AnimatorStrings.hash_t_WalkRight);
        }

        yield return new WaitForSeconds(0.2f);


        //Th acian mucho caso gira cuerpo y ataja
        if (mySceneEvent.turnBodyToCamera)
        {
            myCharacterLookAtController.rotateCharacterToPlayer = true;
        }
        // The torso aims at the player right away without an aim trigger, and no Aiming bool is
        // ever set for hostages.
        myCharacterLookAtController.AIMLookAtPlayer();

        //Que siga a cam
        if (mySceneEvent.CameraAim)
        {
            MasterController.instance.TimeController.setLookAtTargetPlay(true);
        }
        MasterController.instance.TargetRealtimeFollow.SearchNextEnemy();



        //fin coroutine
        this.coroutineHappening = false;
        yield return null;
    }

    /// <summary>
    /// Like HostageSideWalk but with a get-up trigger. After clearing the flag, it runs 2 s longer
    /// and then turns off torso and head look-at.
    /// </summary>
    public IEnumerator HostageGetUp(SceneEvent mySceneEvent)
    {
        //quitarle el colisionador mas pequeño
        myHumanController.SetCharacterColliderSize(HumanController.CharacterColliderSize.Standing);
        //Que sea tanke, para que solo escuche las del player
        myHumanController.SetTanker(true);

        //activar que es importante
        myGameObject.GetComponent<HostageController>().imImportant = true;

        ShootPriority(mySceneEvent);


        myAnimator.SetTrigger(AnimatorStrings.hash_t_GETUP);

        yield return new WaitForSeconds(0.2f);


        //Th acian mucho caso gira cuerpo y ataja
        if (mySceneEvent.turnBodyToCamera)
        {
            myCharacterLookAtController.rotateCharacterToPlayer = true;
        }
        myCharacterLookAtController.AIMLookAtPlayer();


        //Que siga a cam
        if (mySceneEvent.CameraAim)
        {
            MasterController.instance.TimeController.setLookAtTargetPlay(true);
        }
        MasterController.instance.TargetRealtimeFollow.SearchNextEnemy();

        //fin coroutine
        this.coroutineHappening = false;
        yield return new WaitForSeconds(2f);

        myCharacterLookAtController.DisableAIMLookAtPlayer();
        myCharacterLookAtController.DisableHEADLookAtPlayer();
        yield return null;
    }

    /// <summary>
    /// With skipQueue, it marks the controller, adds it to the GameController's skip list and
    /// raises skipQueueEnemiesCount alongside the Add. Otherwise it queues the character through
    /// IWillShoot. Every call repeats the registration, once per fixed routine and once per
    /// ShootPriority step.
    /// </summary>
    private void ShootPriority(SceneEvent mySceneEvent)
    {
        if (mySceneEvent.skipQueue)
        {
            myHumanController.iSkipQueue = true;
            MasterController.instance.GameController.skipQueueEnemies.Add(myHumanController);
            MasterController.instance.GameController.skipQueueEnemiesCount++;
        }
        else
        {
            MasterController.instance.GameController.IWillShoot(myGameObject);
        }
    }

}
