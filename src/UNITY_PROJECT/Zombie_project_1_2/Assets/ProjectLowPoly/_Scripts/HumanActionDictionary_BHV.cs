/*
 * Defines the data form of scripted actions and the component that serves them. An ActionBit is
 * one step, and its bitType decides which of its fields HumanAction's ExecuteAction reads; a
 * RawAction is an ordered array of steps. HumanActionDictionary_BHV holds the authored list of
 * labeled actions and turns it into either a name-keyed dictionary of RawActions or a plain list
 * of names. ActionBit also provides copying, field-wise comparison and an editor label for each
 * step type.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using UnityEngine;
using System.Linq;
using System.Security;


/// <summary>
/// All fields are public and serialized so steps can be authored in the Inspector. Fields that a
/// bit's type does not use keep their defaults and are ignored at runtime.
/// </summary>
[System.Serializable]
public class ActionBit
{
    [SerializeField]
    public ActionBitType bitType;
    /// <summary>
    /// Animator parameter names are stored as int hash IDs, the form the int overloads of
    /// SetTrigger, SetBool, SetInteger and SetFloat take.
    /// </summary>
    [SerializeField]
    public int triggerName;
    [SerializeField]
    public int boolName;
    [SerializeField]
    public bool boolValue;
    [SerializeField]
    public int intName;
    [SerializeField]
    public int intValue;
    [SerializeField]
    public int floatName;
    [SerializeField]
    public float floatValue;
    [SerializeField]
    public bool setTank;
    [SerializeField]
    public HumanController.CharacterColliderSize colliderSize;
    [SerializeField]
    public bool rootFaceCamera;
    [SerializeField]
    public bool isImportat;
    /// <summary>
    /// Number of extra passes a Loop step makes back to the last LoopCheckpoint; 0 means no repeat.
    /// </summary>
    [SerializeField]
    public int loopCount;

    /// <summary>
    /// Editor note only. ExecuteAction never reads it, but IsEqual and the copy constructor include
    /// it.
    /// </summary>
    [SerializeField]
    public string comment = string.Empty;

    /// <summary>
    /// Seconds a Yield step waits.
    /// </summary>
    [SerializeField]
    public float yieldTime = 1.0f;

    /// <summary>
    /// TryAim reads this as the camera look-at on/off value and RootFaceCamera reads it as the
    /// body-turn value. It defaults to true, so those steps switch things on unless changed.
    /// </summary>
    [SerializeField]
    public bool looksAtTarget = true;


    /// <summary>
    /// Repeats the field-initializer defaults, so a bit made in code starts as a do-nothing
    /// NullAction with a 1 s wait.
    /// </summary>
    public ActionBit()
    {
        this.bitType = ActionBitType.NullAction;

        this.comment      = string.Empty;
        this.yieldTime    = 1.0f;

        //Animator
        this.triggerName = 0;
        this.boolName    = 0;
        this.boolValue   = false;  
        this.intName     = 0;
        this.intValue    = 0;
        this.floatName   = 0;
        this.floatValue = 0.0f;

        //Human controller
        this.setTank         = false;
        this.colliderSize    = HumanController.CharacterColliderSize.Standing;

        //Look at controller
        this.looksAtTarget   = true;
        this.rootFaceCamera  = false;

        //Hostage controller
        this.isImportat      = false;

        //Loop
        this.loopCount       = 0;
    }

    /// <summary>
    /// Same defaults as the parameterless constructor, but with the given step type.
    /// </summary>
    public ActionBit(ActionBitType newBitType )
    {
        this.bitType = newBitType;

        this.comment      = string.Empty;
        this.yieldTime    = 1.0f;

        //Animator
        this.triggerName = 0;
        this.boolName    = 0;
        this.boolValue   = false;  
        this.intName     = 0;
        this.intValue    = 0;
        this.floatName   = 0;
        this.floatValue = 0.0f;

        //Human controller
        this.setTank         = false;
        this.colliderSize    = HumanController.CharacterColliderSize.Standing;

        //Look at controller
        this.looksAtTarget = true;
        this.rootFaceCamera  = false;

        //Hostage controller
        this.isImportat      = false;

        //Loop
        this.loopCount = 0;
    }
    
    /// <summary>
    /// Copies field by field. Every field is a value type or an immutable string, so the copy
    /// shares no mutable state with its source.
    /// </summary>
    public ActionBit(ActionBit copyActionBit)
    {
        this.bitType = copyActionBit.bitType;

        this.comment           = copyActionBit.comment;
        this.yieldTime         = copyActionBit.yieldTime;

        //Animator
        this.triggerName = copyActionBit.triggerName;
        this.boolName    = copyActionBit.boolName;
        this.boolValue   = copyActionBit.boolValue;  
        this.intName     = copyActionBit.intName;
        this.intValue    = copyActionBit.intValue;
        this.floatName   = copyActionBit.floatName;
        this.floatValue = copyActionBit.floatValue;

        //Human controller
        this.setTank         = copyActionBit.setTank;
        this.colliderSize    = copyActionBit.colliderSize;

        //Look at controller
        this.looksAtTarget = copyActionBit.looksAtTarget;
        this.rootFaceCamera  = copyActionBit.rootFaceCamera;

        //Hostage controller
        this.isImportat      = copyActionBit.isImportat;

        //Loop
        this.loopCount = copyActionBit.loopCount;
    }

    // equal function to have dirty flag

    public static bool IsEqual (ActionBit bit1, ActionBit bit2)
    {
        // Compares every field, the editor comment included. Floats are compared exactly, so 1.0
        // and 1.0000001 count as different. A null argument throws NullReferenceException.
        bool isEqual = true;

        isEqual = isEqual && bit1.bitType == bit2.bitType;
        isEqual = isEqual && bit1.comment == bit2.comment;
        isEqual = isEqual && bit1.yieldTime == bit2.yieldTime;

        isEqual = isEqual && bit1.triggerName == bit2.triggerName;
        isEqual = isEqual && bit1.boolName == bit2.boolName;
        isEqual = isEqual && bit1.boolValue == bit2.boolValue;
        isEqual = isEqual && bit1.intName == bit2.intName;
        isEqual = isEqual && bit1.intValue == bit2.intValue;
        isEqual = isEqual && bit1.floatName == bit2.floatName;
        isEqual = isEqual && bit1.floatValue == bit2.floatValue;

        isEqual = isEqual && bit1.setTank == bit2.setTank;
        isEqual = isEqual && bit1.colliderSize == bit2.colliderSize;
        isEqual = isEqual && bit1.looksAtTarget == bit2.looksAtTarget;
        isEqual = isEqual && bit1.rootFaceCamera == bit2.rootFaceCamera;
        isEqual = isEqual && bit1.isImportat == bit2.isImportat;
        isEqual = isEqual && bit1.loopCount == bit2.loopCount;

        return isEqual;
    }

    public void DrawMiniInspector(LabeledAction parentAction, HumanActionDictionary_BHV target)
    {
        
    }

    public string GetUIName()
    {
        // A bitType outside the listed cases skips the switch and gets "Error Bit".
        switch (this.bitType)
        {
            case ActionBitType.NullAction:
            {
                return "Null Action";
            }

            case ActionBitType.Yield:
            {
                return "Yield";
            }

            case ActionBitType.SetTrigger:
            {
                return "Set Animator Trigger";
            }

            case ActionBitType.SetSetBool:
            {
                return "Set Animator Boolean";
            }

            case ActionBitType.SetInt:
            {
                return "Set Animator Integer";
            }

            case ActionBitType.SetFloat:
            {
                return "Set Animator Float";
            }

            case ActionBitType.SetTank:
            {
                return "Set Tank";
            }

            case ActionBitType.SetCollider:
            {
                return "Set Collider Size";
            }

            case ActionBitType.ShootPriority:
            {
                return "Set Shoot Priority";
            }

            case ActionBitType.TryAim:
            {
                return "Try Aim At";
            }

            case ActionBitType.RootFaceCamera:
            {
                return "Set Root Face Camera";
            }
            case ActionBitType.TurnTorsoToCamera:
            {
                return "Turn Torso To Camera";
            }

            case ActionBitType.TurnHeadToCamera:
            {
                return "Turn Head To Camera";
            }

            case ActionBitType.YieldRun:
            {
                return "Waint running time";
            }

            case ActionBitType.Turn:
            {
                return "Turn";
            }

            case ActionBitType.DieFalling:
            {
                return "Set Die Falling";
            }

            case ActionBitType.ImImportant:
            {
                return "Set Important";
            }

            case ActionBitType.SideWalk:
            {
                return "Side Walk";
            }

            case ActionBitType.LoopCheckpoint:
            {
                return "Loop Checkpoint";
            }

            case ActionBitType.Loop:
            {
                return "Loop";
            }

            case ActionBitType.RANDOMIZE:
            {
                return "Randomize";
            }
        }

        return "Error Bit";
    }
}

/// <summary>
/// An action as ExecuteAction runs it: steps in array order, with Loop steps able to jump back.
/// </summary>
[System.Serializable]
public class RawAction
{
    [SerializeField]
    public ActionBit[] actionSequence;
}

/// <summary>
/// Holds the authored list of labeled actions in the serialized actions field and exposes it as
/// sequences or names.
/// </summary>
public class HumanActionDictionary_BHV : MonoBehaviour 
{
    [SerializeField]
    SelectableActionList actions;

    public List<string> actionNames = new List<string>();

    // Methods

    public Dictionary<string, RawAction> GetActionSequences ()
    {
        // Builds a new dictionary on every call, keyed by each action's elemenName.
        Dictionary<string, RawAction> sequenceList = new Dictionary<string, RawAction>();

        for(int i = 0; i < this.actions.Count(); ++i)
        {
            RawAction rawAction = new RawAction() ;
            LabeledAction labeledAction = this.actions.GetAtIndex(i);

            // ToArray copies the list into a fresh array, but the ActionBit objects stay shared
            // with the authored list, so later edits to a bit's fields show through in the
            // returned sequences.
            rawAction.actionSequence = labeledAction.content.ToArray();
			
            // Dictionary.Add throws ArgumentException on a repeated name, so every action needs a
            // distinct elemenName. An empty name is still a valid key.
            sequenceList.Add(labeledAction.elemenName, rawAction);
        }

        return sequenceList;
    }

    public List<string> GetNames()
    {
        // Names come back in list order with duplicates kept, unlike the dictionary keys.
        List<string> names = new List<string>();

        for (int i = 0; i < this.actions.Count(); ++i)
        {
            names.Add(this.actions.GetAtIndex(i).elemenName);
        }

        return names;
    }
}
