/*
 * ScriptableObject that keeps an ordered list of ItemsProperties and offers editing steps (add,
 * remove, swap with a neighbour, renumber) and lookups by key. Adding an item gives it a random
 * 12-character key. Adding or removing an item resets the cached active-item count, so itemsCount
 * counts again on its next read, and then calls WriteHistoryFile. Lookups scan the list from the
 * start and stop at the first match.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RewardItem
{
    public string name;
    public string description;
    public Sprite icon;
    public int amount;
}

public class ItemsDatabase : ScriptableObject
{
    /// <summary>
    /// Fixed at 5 and exposed only through the read-only protectedRange property.
    /// </summary>
    private const int _protectedRange = 5;
    public int protectedRange { get { return _protectedRange; } }

    public List<ItemsProperties> items = new List<ItemsProperties>();
    private List<ItemsProperties> itemsListTemp = new List<ItemsProperties>();

    private string result;
    #region History file vars    
    private string allNamesAndKeys;

    private const string characters = "0123456789abcdefghijklmnopqrstuvwxzABCDEFGHIJKLMNOPQRSTUVWXYZ";
    private const int keyLength = 12;

    private const string splitPattern = "\r\n-------------------------\r\n";
    #endregion

    /// <summary>
    /// Zero means "not counted yet". If no item is active, the count stays 0 and the loop runs
    /// again on every read.
    /// </summary>
    private int _itemsCount;
    public int itemsCount
    {
        get
        {
            if (_itemsCount == 0)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i].isActive) _itemsCount++;
                }
            }

            return _itemsCount;
        }
    }

    #region History file functions
    public void AddItem()
    {
        items.Add(new ItemsProperties());

        // Clearing the cache makes itemsCount include the new item, since a new ItemsProperties
        // starts with isActive true.
        _itemsCount = 0;
        // The last element is the item added just above.
        items[items.Count - 1].key = GetRandomKey();

        WriteHistoryFile();
    }

    public void RemoveItem(int index)
    {
        items.RemoveAt(index);
        _itemsCount = 0;

        WriteHistoryFile();
    }

    /// <summary>
    /// Swaps the item at index with the one before it, using a snapshot copy. For example, [A,B,C]
    /// with index 2 becomes [A,C,B]. Index 0 does nothing. The items' own index fields keep their
    /// old values until ResetIndexes runs.
    /// </summary>
    public void MoveUpItem(int index)
    {
        if (index > 0)
        {
            itemsListTemp.Clear();

            for (int i = 0; i < items.Count; i++)
            {
                itemsListTemp.Add(items[i]);
            }

            items[index] = itemsListTemp[index - 1];
            items[index - 1] = itemsListTemp[index];

            itemsListTemp.Clear();
        }
    }

    /// <summary>
    /// Mirror of MoveUpItem: swaps with the next item, and the last position does nothing. The
    /// active count is unchanged by a swap, so the cache is kept.
    /// </summary>
    public void MoveDownItem(int index)
    {
        if (index < items.Count - 1)
        {
            itemsListTemp.Clear();

            for (int i = 0; i < items.Count; i++)
            {
                itemsListTemp.Add(items[i]);
            }

            items[index] = itemsListTemp[index + 1];
            items[index + 1] = itemsListTemp[index];

            itemsListTemp.Clear();
        }
    }

    /// <summary>
    /// Writes each item's list position into its index field, so it should follow any reorder.
    /// </summary>
    public void ResetIndexes()
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i].index = i;
        }
    }

    /// <summary>
    /// Builds the key in the shared result field. The int overload of Random.Range excludes its
    /// upper bound, so the final character of the set is never drawn.
    /// </summary>
    public string GetRandomKey()
    {
        result = string.Empty;
        for (int i = 0; i < keyLength; i++)
            result += characters[UnityEngine.Random.Range(0, characters.Length - 1)];

        return result;
    }

    public void WriteHistoryFile()
    {
    }


    /// <summary>
    /// Returns 0 both for a match at position 0 and for no match at all.
    /// </summary>
    public int FindItemIndexByKey(string itemKey)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].key == itemKey) return i;
        }

        return 0;
    }

    /// <summary>
    /// Gives the first list entry and fails on an empty list.
    /// </summary>
    public ItemsProperties GetEmptyItem()
    {
        return items[0];
    }

    /// <summary>
    /// Returns an empty string when no item has that key.
    /// </summary>
    public string GetItemName(string newItemKey)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].key == newItemKey) return items[i].name;
        }

        return string.Empty;
    }
    #endregion
}
