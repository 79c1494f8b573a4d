using UnityEngine;
using System.Collections.Generic;

//Pool of the shot hits on one material. The objects stay active and are reused in turn, the oldest first;
//the caller places one and sends it "Animate".
public class FXShotPoolerScript : MonoBehaviour
{
    [SerializeField]
    private GameObject pooledObject;
    [SerializeField]
    private int pooledAmount = 10;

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

        //A pooled object can be destroyed with the object it was left on
        if (pooledObjects[index] == null)
        {
            pooledObjects[index] = CreatePooledObject();
        }

        objTemp = pooledObjects[index];
        objTemp.SetActive(true);
        return objTemp;
    }

    GameObject CreatePooledObject()
    {
        objTemp = Instantiate(pooledObject, transform);
        objTemp.name = pooledObject.name + "_" + pooledObjects.Count;
        objTemp.SetActive(true);
        return objTemp;
    }
}
