/*
 * Takes a hostage from the shared HostagePooler, activates it right away and returns it. The
 * object is positioned two frames later.
 */
using UnityEngine;
using System.Collections;

public class HostageSpawner : MonoBehaviour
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
        internalClone = MasterController.instance.HostagePooler.GetPooledObject();
        humanControllerTemp = internalClone.GetComponent<HumanController>();
        internalCloneTransform = humanControllerTemp.GetMyTransform();

        // The clone, transform and controller are passed as arguments because the fields are
        // overwritten by the next Spawn call. Two spawns within two frames would otherwise place
        // the same object twice.
        StartCoroutine(DelayToSetTransform(internalClone, internalCloneTransform, humanControllerTemp));

        return internalClone;
    }

    IEnumerator DelayToSetTransform(GameObject internalClone, Transform internalCloneTransform, HumanController internalHumanController)
    {
        internalClone.SetActive(true);
        
        // For these two frames the returned object is active but not yet at the spawner's
        // position.
        yield return null;
        yield return null;
        
        // Physics is enabled before the hostage is moved, rotated to match and parented under the
        // spawner.
        internalHumanController.GetMyRigidbody().isKinematic = false;
        internalCloneTransform.position = myTransform.position;
        internalCloneTransform.rotation = myTransform.rotation;
        internalCloneTransform.parent = myTransform;
    }
}
