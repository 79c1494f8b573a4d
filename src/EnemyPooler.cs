using UnityEngine;

public class EnemyPooler : ActorPooler
{
    void Awake()
    {
        Populate();
    }

    public override void SetHumanType()
    {
        humanControllerTemp.humanType = HumanController.HumanType.Enemy;
    }

    public void DestroyPopulated()
    {
        DePopulate();
    }
}
