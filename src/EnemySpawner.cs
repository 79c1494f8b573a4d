using UnityEngine;
using System.Collections;

public class EnemySpawner : MonoBehaviour
{
    GameObject internalClone;
    Transform myTransform;
    Transform internalCloneTransform;
    HumanController humanControllerTemp;

    void Awake()
    {
        myTransform = transform;
    }

    public GameObject Spawn()
    {
        internalClone = MasterController.instance.EnemyPooler.GetPooledObject();
        humanControllerTemp = internalClone.GetComponent<HumanController>();
        internalCloneTransform = humanControllerTemp.GetMyTransform();

        //Every enemy on scene gets its own crosshair (aim timer and life bar)
        humanControllerTemp.crosshairUI = MasterController.instance.CrosshairUIPooler.CrosshairUIPooled;

        StartCoroutine(DelayToSetTransform(internalClone, internalCloneTransform, humanControllerTemp));

        return internalClone;
    }

    IEnumerator DelayToSetTransform(GameObject internalClone, Transform internalCloneTransform, HumanController internalHumanController)
    {
        internalClone.SetActive(true);

        yield return null;
        yield return null;

        internalHumanController.GetMyRigidbody().isKinematic = false;
        internalCloneTransform.position = myTransform.position;
        internalCloneTransform.rotation = myTransform.rotation;
        internalCloneTransform.parent = myTransform;
    }
}
