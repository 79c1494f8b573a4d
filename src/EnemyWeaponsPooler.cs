using UnityEngine;
using System.Collections.Generic;

//Pool of the guns the enemies hold. A gun carries a GunSlot and is handed out parented to the enemy's hand slot.
public class EnemyWeaponsPooler : MonoBehaviour
{
    [SerializeField]
    private GameObject prefab;
    [SerializeField]
    private int pooledAmount = 10;
    [SerializeField]
    private bool willGrow = true;

    private List<GameObject> pooledObjects = new List<GameObject>();
    private bool isPopulated;
    private GameObject objTemp;
    private Transform transformTemp;
    private int i;

    void Awake()
    {
        Populate();
    }

    public bool GetIsPopulated()
    {
        return isPopulated;
    }

    public void Populate()
    {
        pooledObjects.RemoveAll(item => item == null);

        while (pooledObjects.Count < pooledAmount)
        {
            CreatePooledObject();
        }

        isPopulated = true;
    }

    public void DePopulate()
    {
        isPopulated = false;

        for (i = 0; i < pooledObjects.Count; i++)
        {
            if (pooledObjects[i] != null)
            {
                Destroy(pooledObjects[i]);
            }
        }

        pooledObjects.Clear();
    }

    //Returns a free gun, parented and aligned to the given slot
    public GameObject GetPooledObject(GameObject slot)
    {
        objTemp = null;

        for (i = 0; i < pooledObjects.Count; i++)
        {
            if (pooledObjects[i] != null && !pooledObjects[i].activeSelf)
            {
                objTemp = pooledObjects[i];
                break;
            }
        }

        if (objTemp == null)
        {
            if (!willGrow)
            {
                return null;
            }
            objTemp = CreatePooledObject();
        }

        transformTemp = objTemp.transform;
        transformTemp.SetParent(slot.transform, false);
        transformTemp.localPosition = Vector3.zero;
        transformTemp.localRotation = Quaternion.identity;
        objTemp.SetActive(true);

        return objTemp;
    }

    GameObject CreatePooledObject()
    {
        objTemp = Instantiate(prefab, transform);
        objTemp.SetActive(false);
        objTemp.name = prefab.name + "_" + pooledObjects.Count;
        pooledObjects.Add(objTemp);
        return objTemp;
    }
}
