/*
 * Holds precomputed integer IDs for Animator parameter names, so callers can pass an int to the
 * Animator setters instead of a string on every call. Animator.StringToHash is deterministic, so
 * one field serves every controller that declares a parameter with that exact name. The prefixes
 * group fields by intent (f, t, b) and the section comments group them by kind of character.
 * Nothing here checks that a controller actually has the parameter.
 */
using UnityEngine;
/// <summary>
/// Static field initializers run once, before the class is first used. The fields are not readonly,
/// so any code could reassign them and every later lookup would see the new value.
/// </summary>
public static class AnimatorStrings
{
    //ANIMATION PARAMETERS
    public static int hash_f_AimType = Animator.StringToHash("AimType"); //0-NONE 1-HANDGUN 2-RIFLE 3-SHOTGUN
    /// <summary>
    /// The hash only names the parameter. The 0 and 1 meanings in the trailing comment hold only as
    /// far as the controller's transitions are built on them.
    /// </summary>
    public static int hash_f_StandOrDuck = Animator.StringToHash("StandOrDuck"); //0-STAND 1-DUCK
    //ANIMATION TRIGGERS
    public static int hash_t_ANIMATE = Animator.StringToHash("ANIMATE");
    /// <summary>
    /// A misspelled or missing name still hashes to a valid int, but that int matches no parameter,
    /// so the typo is not caught here.
    /// </summary>
    public static int hash_t_LIFE = Animator.StringToHash("LIFE");
    public static int hash_t_ADRENALINE = Animator.StringToHash("ADRENALINE");
    //COMPLEX
    public static int hash_t_RocketLauncherShown = Animator.StringToHash("RocketLauncherShown");
    public static int hash_t_MinigunShown = Animator.StringToHash("MinigunShown");
    public static int hash_t_MinesShown = Animator.StringToHash("MinesShown");
    /// <summary>
    /// Only the hash is fixed here. Whether this parameter needs SetTrigger or SetFloat depends on
    /// how the controller declares it; the t prefix does not enforce anything.
    /// </summary>
    public static int hash_t_MinigunRotationSpeed = Animator.StringToHash("MinigunRotationSpeed");
    //HUMANS
    public static int hash_t_RESET = Animator.StringToHash("RESET");
    public static int hash_t_CANCEL = Animator.StringToHash("CANCEL");
    /// <summary>
    /// The hashed text is "RESET_SLOW" with an underscore, unlike the field name. Renaming the
    /// field is harmless, but changing the string breaks the match with the controller.
    /// </summary>
    public static int hash_t_RESETSLOW = Animator.StringToHash("RESET_SLOW");
    public static int hash_t_SteadyLegs = Animator.StringToHash("SteadyLegs");
    public static int hash_t_AIM = Animator.StringToHash("AIM");
    public static int hash_t_SHOOT = Animator.StringToHash("SHOOT");
    public static int hash_t_SHOOTAGAIN = Animator.StringToHash("SHOOTAGAIN");
    /// <summary>
    /// The hashed text is "TURNANDSHOOT_L" and its sibling is "TURNANDSHOOT_R". The underscore
    /// suffix must match the controller exactly.
    /// </summary>
    public static int hash_t_TURNANDSHOOTL = Animator.StringToHash("TURNANDSHOOT_L");
    public static int hash_t_TURNANDSHOOTR = Animator.StringToHash("TURNANDSHOOT_R");
    public static int hash_t_GETUPANDSHOOT = Animator.StringToHash("GETUPANDSHOOT");
    public static int hash_t_ROLLANDSHOOTDUCK = Animator.StringToHash("ROLLANDSHOOTDUCK");
    public static int hash_t_DIEFALLING = Animator.StringToHash("DIEFALLING");
    public static int hash_t_DIEARMR = Animator.StringToHash("DIEARM_R");
    public static int hash_t_DIEARML = Animator.StringToHash("DIEARM_L");
    public static int hash_t_DIECHEST = Animator.StringToHash("DIECHEST");
    public static int hash_t_DIE = Animator.StringToHash("DIE");
    public static int hash_t_LOSE = Animator.StringToHash("LOSE");
    public static int hash_t_GAIN = Animator.StringToHash("GAIN");
    public static int hash_t_PULSELIGHT = Animator.StringToHash("PULSELIGHT");
    public static int hash_t_PULSEHARD = Animator.StringToHash("PULSEHARD");
    public static int hash_t_WalkLeft = Animator.StringToHash("WalkLeft");
    public static int hash_t_WalkRight = Animator.StringToHash("WalkRight");
    public static int hash_t_GETUP = Animator.StringToHash("GETUP");
    /// <summary>
    /// There is one trigger per weapon model. Each string, including digits and letter case, must
    /// equal the controller parameter exactly, because a different string produces a different
    /// hash.
    /// </summary>
    public static int hash_t_Equip_R4M80HeavyMachineGun = Animator.StringToHash("Equip_R4M80HeavyMachineGun");
    public static int hash_t_Equip_Beralt12GaugeShotgun = Animator.StringToHash("Equip_Beralt12GaugeShotgun");
    public static int hash_t_Equip_GE07SubmachineGun = Animator.StringToHash("Equip_GE07SubmachineGun");
    public static int hash_t_Equip_SawedOffShotgun = Animator.StringToHash("Equip_SawedOffShotgun");
    public static int hash_t_Equip_TasCompact1 = Animator.StringToHash("Equip_TasCompact1");
    public static int hash_t_Equip_MA1AssaultRifle = Animator.StringToHash("Equip_MA1AssaultRifle");
    public static int hash_t_Equip_MauberQuerubim = Animator.StringToHash("Equip_MauberQuerubim");
    public static int hash_t_Equip_Model3WWIIRifle = Animator.StringToHash("Equip_Model3WWIIRifle");
    public static int hash_t_Equip_FPStrikerAssaultRifle = Animator.StringToHash("Equip_FPStrikerAssaultRifle");
    public static int hash_t_Equip_UFPSubmachineGun = Animator.StringToHash("Equip_UFPSubmachineGun");
    public static int hash_t_Equip_F20AssaultShotgun = Animator.StringToHash("Equip_F20AssaultShotgun");
    public static int hash_t_Equip_357Revolver = Animator.StringToHash("Equip_357Revolver");
    public static int hash_t_Equip_Model8Special = Animator.StringToHash("Equip_Model8Special");
    public static int hash_t_Equip_50Thunderhawk = Animator.StringToHash("Equip_50Thunderhawk");
    public static int hash_t_Equip_403PMGRaptor = Animator.StringToHash("Equip_403PMGRaptor");
    /// <summary>
    /// "EQUIP_PISTOL" is all capitals and is a separate parameter from the mixed-case Equip_
    /// triggers above, since hashing treats case as part of the name.
    /// </summary>
    public static int hash_t_EQUIP_PISTOL = Animator.StringToHash("EQUIP_PISTOL");
    public static int hash_t_SHOW = Animator.StringToHash("SHOW");
    public static int hash_t_HIDE = Animator.StringToHash("HIDE");
    /// <summary>
    /// Stage 3 is declared before stage 2. The order is irrelevant because each field is hashed on
    /// its own.
    /// </summary>
    public static int hash_t_BOSS_GOTOSTAGE3 = Animator.StringToHash("BOSS_GOTOSTAGE3");
    public static int hash_t_BOSS_GOTOSTAGE2 = Animator.StringToHash("BOSS_GOTOSTAGE2");
    /// <summary>
    /// These weapon-class triggers are independent of the AimType float. Setting one does not
    /// change the other.
    /// </summary>
    public static int hash_t_PISTOL = Animator.StringToHash("PISTOL");
    public static int hash_t_SHOTGUN = Animator.StringToHash("SHOTGUN");
    public static int hash_t_RIFLE = Animator.StringToHash("RIFLE");
    //ANIMATION BOOLEANS
    //COMPLEX
    public static int hash_b_DestroyedMinigun = Animator.StringToHash("DestroyedMinigun");
    /// <summary>
    /// These are booleans for destroyed parts, held in the controller until they are set again,
    /// unlike triggers, which reset after they are consumed.
    /// </summary>
    public static int hash_b_DestroyedLeftRocket = Animator.StringToHash("DestroyedLeftRocket");
    public static int hash_b_DestroyedRightRocket = Animator.StringToHash("DestroyedRightRocket");
    //HUMANS
    public static int hash_b_Reseting = Animator.StringToHash("Reseting");
    public static int hash_b_Running = Animator.StringToHash("Running");
    public static int hash_b_Aiming = Animator.StringToHash("Aiming");
    public static int hash_b_Shooting = Animator.StringToHash("Shooting");
    /// <summary>
    /// The hashed text starts with a lowercase "s" ("switchButtons"), while the field name is
    /// capitalised.
    /// </summary>
    public static int hash_b_SwitchButtons = Animator.StringToHash("switchButtons");
    public static int hash_b_Pump = Animator.StringToHash("Pump");
    public static int hash_b_Chambered = Animator.StringToHash("Chambered");
    public static int hash_b_shellPositionF = Animator.StringToHash("shellPositionF");
    public static int hash_b_shellPositionB = Animator.StringToHash("shellPositionB");
    public static int hash_b_LOAD = Animator.StringToHash("LOAD");
    public static int hash_b_GOOUT = Animator.StringToHash("GOOUT");
    public static int hash_b_GOIN = Animator.StringToHash("GOIN");
    public static int hash_b_OPEN = Animator.StringToHash("OPEN");
    public static int hash_b_ClosedHandL = Animator.StringToHash("ClosedHandL");
    public static int hash_b_ClosedHandR = Animator.StringToHash("ClosedHandR");
    /// <summary>
    /// DISABLE is hashed as a boolean parameter, not a trigger, so it stays set until it is
    /// cleared.
    /// </summary>
    public static int hash_b_DISABLE = Animator.StringToHash("DISABLE");
}
