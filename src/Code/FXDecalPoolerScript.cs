using UnityEngine;
using System.Collections.Generic;

//Pool of the bullet-hole decals. A decal is left on the object it was built on, so the pool is emptied
//(every decal destroyed) and filled again when the mission's scene assets are reset.
public class FXDecalPoolerScript : MonoBehaviour
{
    [SerializeField]
    private GameObject pooledObject;
    [SerializeField]
    private int pooledAmount = 30;

    private List<GameObject> pooledObjects = new List<GameObject>();
    private Transform myTransform;
    private GameObject objTemp;
    private int index = -1;
    private int i;

    void Awake()
    {
        myTransform = transform;
    }

    void Start()
    {
        Populate();
    }

    public void Populate()
    {
        pooledObjects.RemoveAll(item => item == null);

        while (pooledObjects.Count < pooledAmount)
        {
            pooledObjects.Add(CreatePooledObject());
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
        index = -1;
    }

    //Returns the oldest decal, taken back from the object it was on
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

        objTemp = pooledObjects[index];
        objTemp.transform.SetParent(myTransform, true);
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
