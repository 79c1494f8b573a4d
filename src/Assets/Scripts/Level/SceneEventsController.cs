/*
 * SceneEventsController keeps a serialized list of SceneEvent records, each holding the settings
 * for one level step: spawning, delays, action name, ragdoll handling, enemy shooting timing,
 * camera aim and boss attacks. Other code reads events by position through GetEvent. Context-menu
 * methods run from the Unity inspector and bulk-edit every event in the list, taking their values
 * from the controller's override fields. SceneEvent works out whether it is a hostage or an enemy
 * from its actionName each time GetHumanType is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneEventsController : MonoBehaviour
{
    public List<SceneEvent> sceneEvents = new List<SceneEvent>();
    /// <summary>
    /// Value that OverrideEnemiesLife copies into every event's lifeTotal. It is applied to hostage
    /// events too, because that method does not filter by type.
    /// </summary>
    public int overrideLifeValue = 2;
    /// <summary>
    /// Acts as a floor in AdjustAimTime and as an exact value in SetAimTime. Neither method clamps
    /// it to the 0 to 5 range declared on Enemy_TimeForShooting.
    /// </summary>
    public float overrideAimTime = 0f;
    public float overrideDelayBetweenShotsValue = 0f;
    private SceneEvent eventTemp;


    /// <summary>
    /// Empties the event list, so any later GetEvent call with any index throws until the list is
    /// filled again.
    /// </summary>
    public void UnloadEveryReference()
    {
        sceneEvents.Clear();
        eventTemp = null;
    }

    /// <summary>
    /// Returns the stored entry, or null when that entry is null. An index outside 0 to Count-1
    /// makes the List indexer throw before the null check runs.
    /// </summary>
    public SceneEvent GetEvent(int index)
    {
        if (sceneEvents[index] != null)
            return sceneEvents[index];
        else
            return null;
    }

    [ContextMenu("ON - Disable LimbCollisionAfterDead for every event")]
    private void TurnOnLimbCollisionAll()
    {
        // Each ON/OFF pair below sets one bool on every event in the list. Calling the opposite
        // item of a pair is the only way these methods undo a change.
        foreach(SceneEvent p in sceneEvents)
        {
            p.turnOffLimbCollisionAfterRagdollPhysicsStop = true;
        }
    }
    [ContextMenu("OFF - Disable LimbCollisionAfterDead for every event")]
    private void TurnOffLimbCollisionAll()
    {
        foreach (SceneEvent p in sceneEvents)
        {
            p.turnOffLimbCollisionAfterRagdollPhysicsStop = false;
        }
    }

    [ContextMenu("ON - DissapearAfterDead for every event")]
    private void TurnOnDissapearAfterDeadAll()
    {
        foreach (SceneEvent p in sceneEvents)
        {
            p.disappearActorAfterRagdollPhysicsStop = true;
        }
    }
    [ContextMenu("OFF - DissapearAfterDead for every event")]
    private void TurnOffDissapearAfterDeadAll()
    {
        foreach (SceneEvent p in sceneEvents)
        {
            p.disappearActorAfterRagdollPhysicsStop = false;
        }
    }

    [ContextMenu("ON - RagdollAfterDelay for every event")]
    private void TurnOnRagdollAfterDelayAll()
    {
        foreach (SceneEvent p in sceneEvents)
        {
            p.turnOffRagdollAfterDelay = true;
        }
    }
    [ContextMenu("OFF - RagdollAfterDelay for every event")]
    private void TurnOffRagdollAfterDelayAll()
    {
        foreach (SceneEvent p in sceneEvents)
        {
            p.turnOffRagdollAfterDelay = false;
        }
    }

    [ContextMenu("ON - PreservParentAfterRagdoll for every event")]
    private void TurnOnPreservParentAfterRagdollAll()
    {
        foreach (SceneEvent p in sceneEvents)
        {
            p.preservParentAfterRagdoll = true;
        }
    }
    [ContextMenu("OFF - PreservParentAfterRagdoll for every event")]
    private void TurnOffPreservParentAfterRagdollAll()
    {
        foreach (SceneEvent p in sceneEvents)
        {
            p.preservParentAfterRagdoll = false;
        }
    }

    [ContextMenu("ON - Turn ON all events")]
    private void TurnOnAllEvents()
    {
        foreach (SceneEvent p in sceneEvents)
        {
            p.active = true;
        }
    }
    [ContextMenu("OFF - Turn OFF all events")]
    private void TurnOffAllEvents()
    {
        foreach (SceneEvent p in sceneEvents)
        {
            p.active = false;
        }
    }

    [ContextMenu("Override Enemies Life")]
    private void OverrideEnemiesLife()
    {
        foreach (SceneEvent p in sceneEvents)
        {
            p.lifeTotal = overrideLifeValue;
        }
    }

    [ContextMenu("Override Enemies Delay Between Shots")]
    private void OverrideEnemiesDelayBetweenShots()
    {
        foreach (SceneEvent p in sceneEvents)
        {
            p.Enemy_ShootingDelay = overrideDelayBetweenShotsValue;
        }
    }

    [ContextMenu("Update actions to new Action System")]
    private void PortActions()
    {
        foreach (SceneEvent p in sceneEvents)
        {
            // Only events whose name is still the empty default get a name, so existing names are
            // kept and running this twice changes nothing more. For example, an event with
            // actionType Enemy_Run and an empty name becomes "Enemy_Run".
            if(p.actionName == string.Empty)
                p.actionName = p.actionType.ToString();
        }
    }

    [ContextMenu("Adjust Aim Time to minimum or more")]
    private void AdjustAimTime()
    {
        foreach (SceneEvent p in sceneEvents)
        {
            // Raises short aim times and leaves longer ones alone. With overrideAimTime 1.5, an
            // event at 0.8 becomes 1.5 and one at 3.0 stays at 3.0.
            if (p.Enemy_TimeForShooting < overrideAimTime)
                p.Enemy_TimeForShooting = overrideAimTime;
        }
    }

    [ContextMenu("Set Aim Time")]
    private void SetAimTime()
    {
        foreach (SceneEvent p in sceneEvents)
        {
            p.Enemy_TimeForShooting = overrideAimTime;
        }
    }
}

#region Level Pooling

/// <summary>
/// Per-step settings edited in the inspector and stored inside SceneEventsController's list.
/// </summary>
[System.Serializable]
public class SceneEvent
{
    public bool foldout;
    public string Name = "New";
    public bool active = true;

    public bool skipQueue = false;

    public bool pauseAnimation = true;
    public bool eventNeedsSpawner = true;
    public GameObject spawner;

    public float myElementExtraSize;

    public float preDelaySeconds = 0.0f;
    public float posDelaySeconds = 0.5f;

    public Delays delays;
    public enum ActionType
    {
        Enemy_Roll,
        Enemy_GetUp,
        Enemy_Turn,
        Enemy_Run,
        Enemy_Balcony,
        Hostage_SideWalk,
        Hostage_GetUp,
        TUT_Enemy_Roll,
        TUT_Hostage_SideWalk,
        RANDOMIZE,
        BOSS_Rocket,
        BOSS_Minigun,
        BOSS_Barrel,
        New_Action
    };
    public ActionType actionType;

    /// <summary>
    /// Read by RefreshHumanType to pick hostage or enemy. Filled from actionType by the
    /// controller's PortActions when it is left empty.
    /// </summary>
    public string actionName = string.Empty;
    public bool turnBodyToCamera = true;
    public bool turnHeadToCamera = true;       

    #region Ragdoll

    public bool preservParentAfterRagdoll = true;

    [Range(0.0f, 10.0f)]
    public float turnOffRagdollDelay = 6.0f;

    public bool disappearActorAfterRagdollPhysicsStop = false;
    public bool turnOffLimbCollisionAfterRagdollPhysicsStop = false;
    public bool turnOffRagdollAfterDelay = true;

    #endregion

    #region Enemy/Hostage Spawn

    [Range(1,10)]
    public int Spawn_Quantity = 1;
    [Range(0.0f, 3.0f)]
    public float Spawn_Interval = 0.5f;

    #endregion

    #region Enemy Attack

    /// <summary>
    /// Range attributes on these fields only limit the inspector sliders. Values written by code,
    /// such as SetAimTime, are not clamped.
    /// </summary>
    [Range(0.0f, 5.0f)]
    public float Enemy_TimeForShooting = 5.0f;
    [Range(0.1f, 5.0f)]
    public float Enemy_ShootingDelay = 2.0f;
    [Range(0.0f, 5.0f)]
    public float Enemy_DecrementTimeForShooting = 0.5f;
    [Range(0.0f, 5.0f)]
    public float Enemy_timeRunningSeconds = 1.0f;
    public enum Direction
    {
        None,
        Left,
        Right
    };

    public Direction direction;
    #endregion

    #region Random

    [Range(2, 4)]
    public int Random_Quantity = 2;
    public enum SkinType
    {
        Type1,
        Type2
    };
    public SkinType skinType;

    public BOSSBodyPart.BodyPartType rocketSpawn;

    public int lifeTotal = 2;
    [Range(1, 3)]
    public int maxShotsTakenAfterDead = 3;

    public bool specificSkin = false;

    #endregion

    #region Camera Controle

    public bool CameraAim = true;
    [Range(0.25f, 5.0f)]
    public float CameraAimTime = 5.0f;
    /// <summary>
    /// Private and not marked for serialization, so it is not saved with the event. GetHumanType
    /// recomputes it before every read.
    /// </summary>
    HumanController.HumanType humanType;

    #endregion

    #region Boss

    [Range(1, 50)]
    public int BOSS_Spawn_Quantity = 1;
    [Range(0.0f, 40.0f)]
    public float BossAttackSpeed = 10f;
    [Range(0.0f, 1.0f)]
    public float BossAttackTurnSpeed = 0.8f;
    [Range(0.0f, 90.0f)]
    public float BossAttackVariationAngleX = 40f;
    [Range(0.0f, 90.0f)]
    public float BossAttackVariationAngleY = 40f;

    #endregion





    [System.Serializable]
    public struct Delays
    {
        public float pre;
        public float pos;
    }

    #region Functions
    public void RefreshHumanType()
    {
        // The match is case-sensitive and checks only two spellings. "Hostage_GetUp" and
        // "TUT_Hostage_SideWalk" give Hostage, while "HOSTAGE_Walk" or any other name gives Enemy.
        if (actionName.Contains("Hostage") || actionName.Contains("hostage"))
            humanType = HumanController.HumanType.Hostage;
        else
            humanType = HumanController.HumanType.Enemy;
    }
    public HumanController.HumanType GetHumanType() { RefreshHumanType(); return humanType; }
    #endregion

}

#endregion
