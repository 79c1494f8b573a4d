//The steps of a HumanAction sequence (ActionBit.bitType). Serialized by index: new values go at the end.
public enum ActionBitType
{
    NullAction,
    Yield,
    SetTrigger,
    SetSetBool,
    SetInt,
    SetFloat,
    SetTank,
    SetCollider,
    ShootPriority,
    TryAim,
    RootFaceCamera,
    TurnTorsoToCamera,
    TurnHeadToCamera,
    YieldRun,
    Turn,
    DieFalling,
    ImImportant,
    SideWalk,
    LoopCheckpoint,
    Loop,
    RANDOMIZE
}
