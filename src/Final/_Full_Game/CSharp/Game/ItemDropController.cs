/*
 * Decides whether a defeated object drops a collectable and which one, giving each item at most
 * one drop until Reset. Start creates one disabled instance per DropItem under the shared null
 * parent, then builds cumulative probabilities over the items not yet dropped. DropItem rolls
 * against dropChancePercentage, then rolls again to pick from those cumulative bounds. It returns
 * the stored instance and marks it dropped, so the weights are rebuilt without it.
 */
using UnityEngine;

public class ItemDropController : MonoBehaviour
{
    [SerializeField]
    [RangeAttribute(0f, 100f)]
    private float dropChancePercentage;

    [SerializeField]
    private DropItem[] itensToDrop;

    private int i, j, lastIndex;
    private int itensToDropLenght;

    private float randomNumber;
    private float cumulativePercentage;
    private float cumulativeProbability;

    private void Start()
    {
        InstantiateObjects();
        RecalculatePercentages();
        ResetDropped();
    }

    public void InstantiateObjects()
    {
        itensToDropLenght = itensToDrop.Length;
        for (i = 0; i < itensToDropLenght; i++)
        {
            // The prefab reference is replaced by its instance, so each later drop of this item
            // hands out this one object.
            itensToDrop[i].myCollectablePrefab = Instantiate(itensToDrop[i].myCollectablePrefab);
            itensToDrop[i].myCollectablePrefab.transform.parent = MasterController.instance.NullParentController.GetTransform();
            itensToDrop[i].myCollectablePrefab.SetActive(false);
        }
    }

    public GameObject DropItem()
    {
        randomNumber = Random.Range(0.0f, 100.0f);
        if (randomNumber < dropChancePercentage)
        {
            randomNumber = Random.Range(0.0f, 100.0f);
            for (j = 0; j < itensToDropLenght; j++)
            {
                // Walks the cumulative bounds in order. If the chosen item was already dropped, it
                // rerolls and keeps scanning from the next item, so the call may still end with
                // null.
                if (randomNumber < itensToDrop[j].myCumulativeProbability)
                {
                    if (!itensToDrop[j].dropped)
                    {
                        itensToDrop[j].dropped = true;
                        RecalculatePercentages();

                        return itensToDrop[j].myCollectablePrefab; //sem break no for para garantir que so cai 1
                    }
                    else
                    {
                        randomNumber = Random.Range(0.0f, 100.0f);
                    }
                }
            }
        }
        return null;
    }

    public void Reset()
    {
        ResetDropped();
        RecalculatePercentages();
    }

    /// <summary>
    /// Rescales all weights so that the undropped ones sum to 100, then assigns running totals. For
    /// example, undropped weights 30 and 20 become 60 and 40, with bounds 60 and 100. The last
    /// undropped bound is forced to 100 to absorb rounding.
    /// </summary>
    public void RecalculatePercentages()
    {
        cumulativePercentage = 0f;
        cumulativeProbability = 0f;
        itensToDropLenght = itensToDrop.Length;

        for (i = 0; i < itensToDropLenght; i++)
        {
            if (!itensToDrop[i].dropped) cumulativePercentage += itensToDrop[i].myPercentageChance;
        }

        if (cumulativePercentage != 100f && cumulativePercentage > 0f)
        {
            for (i = 0; i < itensToDropLenght; i++)
            {
                itensToDrop[i].myPercentageChance = (itensToDrop[i].myPercentageChance / cumulativePercentage) * 100f;
            }
        }

        for (i = 0; i < itensToDropLenght; i++)
        {
            if (!itensToDrop[i].dropped)
            {
                cumulativeProbability += itensToDrop[i].myPercentageChance;
                itensToDrop[i].myCumulativeProbability = cumulativeProbability;
                lastIndex = i;
            }
        }

        itensToDrop[lastIndex].myCumulativeProbability = 100f;
    }

    private void ResetDropped()
    {
        itensToDropLenght = itensToDrop.Length;
        for (i = 0; i < itensToDropLenght; i++)
        {
            itensToDrop[i].dropped = false;
        }
    }
}

[System.Serializable]
public class DropItem {
    public enum DropType { Ammo, Life, Cash, FastLoader, XPBonus };

    public DropType myType;
    public GameObject myCollectablePrefab;
    [RangeAttribute(0f, 100f)]
    public float myPercentageChance;
    [HideInInspector]
    public float myCumulativeProbability;
    public bool dropped;
}
