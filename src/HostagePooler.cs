/*
 * Fills its actor pool in Awake and overrides SetHumanType to mark the pooler's
 * humanControllerTemp as a hostage. DestroyPopulated exposes the base DePopulate.
 */
using UnityEngine;

public class HostagePooler : ActorPooler
{
    void Awake()
    {
        Populate();
    }

    public override void SetHumanType()
    {
        humanControllerTemp.humanType = HumanController.HumanType.Hostage;
    }

    public void DestroyPopulated()
    {
        DePopulate();
    }
}
