using UnityEngine;
using System.Collections.Generic;

//Pool of human actors (enemies, hostages). Every actor is built from the same prefab and waits inactive
//under the pooler until a spawner asks for one.
public abstract class ActorPooler : MonoBehaviour
{
    [SerializeField]
    protected GameObject prefab;
    public int pooledAmount = 10;
    [SerializeField]
    protected bool willGrow = true;

    protected List<GameObject> pooledObjects = new List<GameObject>();
    protected HumanController humanControllerTemp;

    //Actors that were handed out at least once; they are reset before being used again
    HashSet<GameObject> usedObjects = new HashSet<GameObject>();
    GameObject objTemp;
    int i;

    public void Populate()
    {
        pooledObjects.RemoveAll(item => item == null);

        while (pooledObjects.Count < pooledAmount)
        {
            CreatePooledObject();
        }
    }

    public void DePopulate()
    {
        for (i = 0; i < pooledObjects.Count; i++)
        {
            if (pooledObjects[i] != null)
            {
                Destroy(pooledObjects[i]);
            }
        }

        pooledObjects.Clear();
        usedObjects.Clear();
        humanControllerTemp = null;
    }

    //Returns an inactive actor; the caller activates and places it
    public GameObject GetPooledObject()
    {
        for (i = 0; i < pooledObjects.Count; i++)
        {
            objTemp = pooledObjects[i];

            if (objTemp != null && !objTemp.activeSelf)
            {
                return HandOut(objTemp);
            }
        }

        if (willGrow)
        {
            return HandOut(CreatePooledObject());
        }

        return null;
    }

    //Sets the HumanController.HumanType of every actor of this pool. By default the prefab's type is kept.
    public virtual void SetHumanType()
    {
    }

    GameObject CreatePooledObject()
    {
        objTemp = Instantiate(prefab, transform);
        //The actor wakes once (its references are taken in Awake) and then sleeps until it is spawned
        objTemp.SetActive(true);
        objTemp.SetActive(false);
        objTemp.name = prefab.name + "_" + pooledObjects.Count;

        humanControllerTemp = objTemp.GetComponent<HumanController>();
        SetHumanType();

        pooledObjects.Add(objTemp);
        return objTemp;
    }

    GameObject HandOut(GameObject actor)
    {
        humanControllerTemp = actor.GetComponent<HumanController>();

        if (usedObjects.Contains(actor))
        {
            //Back from a previous life
            humanControllerTemp.ResetHuman();
        }
        else
        {
            usedObjects.Add(actor);
        }

        //The actor joins the characters in action until it dies or leaves the scene
        //(HumanController.RemoveCharacterFromAction, HostageController.DoneAnimation)
        MasterController.instance.GameController.AddActiveCharacter(actor);

        return actor;
    }
}
