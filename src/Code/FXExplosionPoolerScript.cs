using UnityEngine;
using System.Collections.Generic;

//Pool of the explosions (boss, rockets, mines, explosive props). The objects wait inactive and are reused in turn,
//the oldest first; the caller places one and switches it off and on to play it.
public class FXExplosionPoolerScript : MonoBehaviour
{
    [SerializeField]
    private GameObject pooledObject;
    [SerializeField]
    private int pooledAmount = 5;

    private List<GameObject> pooledObjects = new List<GameObject>();
    private GameObject objTemp;
    private int index = -1;

    void Start()
    {
        Populate();
    }

    void Populate()
    {
        while (pooledObjects.Count < pooledAmount)
        {
            pooledObjects.Add(CreatePooledObject());
        }
    }

    public GameObject GetPooledObject()
    {
        if (pooledObjects.Count == 0)
        {
            Populate();
        }

        index = (index + 1) % pooledObjects.Count;

        if (pooledObjects[index] == null)
        {
            pooledObjects[index] = CreatePooledObject();
        }

        return pooledObjects[index];
    }

    GameObject CreatePooledObject()
    {
        objTemp = Instantiate(pooledObject, transform);
        objTemp.name = pooledObject.name + "_" + pooledObjects.Count;
        objTemp.SetActive(false);
        return objTemp;
    }
}
