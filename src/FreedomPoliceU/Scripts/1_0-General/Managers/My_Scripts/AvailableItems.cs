/*
 * Applies the effects of the items a player carries into a mission when game events fire, then
 * spends them. Awake chooses the item source once: the mission's own item keys when
 * usingSelectedInBuild is set, otherwise the inventory's equipped items. ItemEquipped resolves
 * every slot index against that choice. UseItemsAtEvents and HighlightItems walk the slots and
 * apply matching items to the game controller or to the mission rewards. They then spend each item
 * through SpendCustomItems for mission items or SpendItem for inventory items, and SpendItem keeps
 * itemsQuantityTemp in step with the equipped list that the loops count on.
 */
using System.Collections.Generic;
using DraveZo;
using UnityEngine;

public class AvailableItems : MonoBehaviour
{

    [SerializeField]
    public List<string> customItemsKeys = new List<string>();
    public bool usingSelectedInEditor;
    public bool usingSelectedInBuild;
    /// <summary>
    /// Copied from usingSelectedInBuild in Awake; when true, slot indexes refer to customItemsKeys,
    /// otherwise to the inventory's equipped list.
    /// </summary>
    bool usingSelectedTemp;
    int i;
    /// <summary>
    /// Number of slots the event loops visit. SpendItem lowers it for each removed equipped item
    /// and raises it when it equips a weaker replacement.
    /// </summary>
    int itemsQuantityTemp;
    int customItemsKeysCount;
    string slotStringTemp;
    int itemPropertiesIntTemp;
    int itemsCount;
    int _reloadImmediateQuantity;
    int _shieldsQuantity;
    int _extraAmmoQuantity;
    int _extraLivesQuantity;
    ItemsProperties itemTemp;
    /// <summary>
    /// Shared flag: HighlightItems sets it while applying effects, and SpendCustomItems resets and
    /// reuses it for its own decision.
    /// </summary>
    bool itemWasUsed;
    bool useForbidden;
    /// <summary>
    /// Set by UseItemsAtEvents when at least one item acted on the event; while false, the event's
    /// default handling runs.
    /// </summary>
    bool blockDefautBehaviour;

    void Awake()
    {
        usingSelectedTemp = usingSelectedInBuild;
        customItemsKeys = PlayerLevelController.instance.GetCurrentMissionItems();
        customItemsKeysCount = customItemsKeys.Count;
        itemsQuantityTemp = usingSelectedTemp ? customItemsKeysCount : InventoryController.instance.equippedItems.Count;
    }

    /// <summary>
    /// Tells whether a slot should be spent as a mission item. Indexes below the mission key count
    /// qualify at once. Past that, the index is shifted into the equipped list, and the slot
    /// qualifies when that item's key, or the key it is a damaged copy of, matches a mission item.
    /// Example: with 3 mission keys, index 4 checks equipped item 1. Outside mission mode it
    /// returns false.
    /// </summary>
    bool GetUsingSelectedTemp(int newIndex)
    {
        if (usingSelectedTemp)
        {
            if (customItemsKeysCount > newIndex) { return true; }
            ItemsProperties equippedItem = InventoryController.instance.GetEquippedItem(newIndex - customItemsKeysCount);
            for (int i = 0; i < customItemsKeysCount; i++)
            {
                ItemsProperties customItem = InventoryController.instance.GetItem(customItemsKeys[i]);
                if (equippedItem != null && customItem != null)
                {
                    if (equippedItem.key == customItem.key || equippedItem.damagedItemOfKey == customItem.key)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Looks the slot up by mission key in mission mode and by equipped position otherwise; callers
    /// test the result for null before using it.
    /// </summary>
    ItemsProperties ItemEquipped(int newIndex)
    {
        return usingSelectedTemp ? InventoryController.instance.GetItem(customItemsKeys[newIndex]) : InventoryController.instance.GetEquippedItem(newIndex);
    }
    /// <summary>
    /// Consumes one use of an item. A consumable is spent only while the inventory still holds it,
    /// losing one unit and leaving the equipped list; a non-consumable just leaves the equipped
    /// list. Either removal lowers itemsQuantityTemp.
    /// </summary>
    public void SpendItem(ItemsProperties newItem, int newSlotIndex)
    {
        if (newItem.consumable)
        {
            if (InventoryController.instance.GetItemQuantityOnInventory(newItem) > 0)
            {
                // SE A QUANTIDADE FOR MAIOR QUE ZERO, O ITEM VAI AUTOMATICAMENTE SER REMOVIDO DO INVENTÁRIO
                InventoryController.instance.LoseItemQuantityOnInventory(newItem);
                InventoryController.instance.RemoveEquippedItem(newItem.key);
                itemsQuantityTemp--;

                // AllAtOnce items are simply gone. OneAtATime items with more than one charge are
                // swapped for a damaged copy holding one charge fewer.
                switch (newItem.spendType)
                {
                    case ItemsProperties.SpendType.AllAtOnce:
                        break;
                    case ItemsProperties.SpendType.OneAtATime:
                        // Shield charges are searched first, so an item with more than one shield
                        // is matched by its shield count and the reload search is skipped.
                        if (newItem.shieldQuantity > 1)
                        {
                            itemsCount = InventoryController.instance.ItemsDatabase.items.Count;
                            // Looks for an existing damaged entry with one shield fewer and the
                            // same root key, the root being damagedItemOfKey for an already
                            // damaged item or key for an intact one. Example: an intact 3-shield
                            // item matches a damaged 2-shield entry whose damagedItemOfKey is its
                            // key. A match is gained, equipped and counted, and the method ends
                            // there.
                            for (i = 0; i < itemsCount; i++)
                            {
                                if (InventoryController.instance.ItemsDatabase.items[i].damagedItem && InventoryController.instance.ItemsDatabase.items[i].shieldQuantity == newItem.shieldQuantity - 1
                                    && InventoryController.instance.ItemsDatabase.items[i].damagedItemOfKey == (newItem.damagedItem ? newItem.damagedItemOfKey : newItem.key))
                                {
                                    InventoryController.instance.GainItemQuantityOnInventory(InventoryController.instance.ItemsDatabase.items[i]);
                                    InventoryController.instance.AddEquippedItem(InventoryController.instance.ItemsDatabase.items[i].key);
                                    itemsQuantityTemp++;
                                    return;
                                }
                            }
                        }
                        else if (newItem.reloadImmediateQuantity > 1)
                        {
                            // Same search by reload-immediate charges, reached only when the item
                            // has at most one shield.
                            itemsCount = InventoryController.instance.ItemsDatabase.items.Count;
                            for (i = 0; i < itemsCount; i++)
                            {
                                if (InventoryController.instance.ItemsDatabase.items[i].damagedItem && InventoryController.instance.ItemsDatabase.items[i].reloadImmediateQuantity == newItem.reloadImmediateQuantity - 1
                                    && InventoryController.instance.ItemsDatabase.items[i].damagedItemOfKey == (newItem.damagedItem ? newItem.damagedItemOfKey : newItem.key))
                                {
                                    InventoryController.instance.GainItemQuantityOnInventory(InventoryController.instance.ItemsDatabase.items[i]);
                                    InventoryController.instance.AddEquippedItem(InventoryController.instance.ItemsDatabase.items[i].key);
                                    itemsQuantityTemp++;
                                    return;
                                }
                            }
                        }

                        // No matching damaged entry was found, so a new database entry is built
                        // from the item, with prices, bonuses and revive values zeroed and the
                        // charge counts lowered by one.
                        if (newItem.shieldQuantity > 1 || newItem.reloadImmediateQuantity > 1)
                        {
                            InventoryController.instance.ItemsDatabase.AddItem();
                            // AddItem appends, so the new entry sits at the last index, which is
                            // also stored as its own index.
                            int _indexTemp = InventoryController.instance.ItemsDatabase.items.Count - 1;

                            itemTemp = InventoryController.instance.ItemsDatabase.items[_indexTemp];
                            itemTemp.name = newItem.name;
                            itemTemp.index = _indexTemp;
                            itemTemp.icon = newItem.icon;
                            itemTemp.model = newItem.model;
                            itemTemp.tagName = newItem.tagName;
                            itemTemp.tagDescription = newItem.tagDescription;
                            itemTemp.weight = newItem.weight;
                            itemTemp.priceNormal = 0;
                            itemTemp.pricePremium = 0;
                            itemTemp.priceUpgrade = 0;
                            itemTemp.buyWatchingAds = false;
                            itemTemp.consumable = newItem.consumable;
                            itemTemp.uniqueInBackpack = newItem.uniqueInBackpack;
                            itemTemp.skipWeightLimit = newItem.skipWeightLimit;
                            itemTemp.recoverAllLives = false;
                            itemTemp.extraLives = 0;
                            // Each lowered count is appended to the name. Example: 3 shields gives
                            // a copy with 2 and the suffix " (s 2)"; an item with 3 shields and 1
                            // reload gets both " (s 2)" and " (r 0)".
                            if (newItem.shieldQuantity > 0)
                            {
                                itemTemp.shieldQuantity = newItem.shieldQuantity - 1;
                                itemTemp.name += string.Format(" (s {0})", itemTemp.shieldQuantity.ToString());
                            }
                            itemTemp.reloadWeapon = newItem.reloadWeapon;
                            if (newItem.reloadImmediateQuantity > 0)
                            {
                                itemTemp.reloadImmediateQuantity = newItem.reloadImmediateQuantity - 1;
                                itemTemp.name += string.Format(" (r {0})", itemTemp.reloadImmediateQuantity.ToString());
                            }
                            itemTemp.extraAmmoPercentage = 0;
                            itemTemp.multiplierXP = 0;
                            itemTemp.multiplierCash = 0;
                            itemTemp.HighlightItem = newItem.HighlightItem;
                            itemTemp.UseItem = newItem.UseItem;
                            itemTemp.spendType = newItem.spendType;

                            itemTemp.damagedItem = true;
                            // The copy points at the root intact item, so a chain of damaged
                            // copies shares one damagedItemOfKey and one damagedItemOfIndex.
                            if (newItem.damagedItem)
                            {
                                itemTemp.damagedItemOfKey = newItem.damagedItemOfKey;
                                itemTemp.damagedItemOfIndex = newItem.damagedItemOfIndex;
                            }
                            else
                            {
                                itemTemp.damagedItemOfKey = newItem.key;
                                itemTemp.damagedItemOfIndex = newItem.index;
                            }

                            // The new save entry lands at the old count, which is why the count is
                            // read before Add; it records the copy as damaged, together with its
                            // root index.
                            int savedItemsCount = SavedDataController.instance.saveDataOnJson.items.Count;
                            SavedDataController.instance.saveDataOnJson.items.Add(new SaveDataItems());
                            SavedDataController.instance.saveDataOnJson.items[savedItemsCount].name = itemTemp.name;
                            SavedDataController.instance.saveDataOnJson.items[savedItemsCount].index = itemTemp.index;
                            SavedDataController.instance.saveDataOnJson.items[savedItemsCount].damaged = true;
                            SavedDataController.instance.saveDataOnJson.items[savedItemsCount].damagedItemOfIndex = itemTemp.damagedItemOfIndex;

                            InventoryController.instance.GainItemQuantityOnInventory(itemTemp);
                            InventoryController.instance.AddItems(itemTemp);
                        }

                        break;
                }
            }
            else
            {
                DebugOnEditor.Log(newItem.name + " isn't available.");
            }
        }
        else
        {
            InventoryController.instance.RemoveEquippedItem(newItem.key);
            itemsQuantityTemp--;
        }
    }
    /// <summary>
    /// Runs each equipped item whose UseItem matches the event. Within one call, a OneAtATime
    /// item's root key is recorded once it is used, so any later slot with the same root, such as
    /// the damaged replacement SpendItem has just equipped, is skipped for this event.
    /// </summary>
    public void UseItemsAtEvents(ItemsProperties.Events customEvent)
    {
        List<string> usedDamagedItems = new List<string>();

        blockDefautBehaviour = false;
        for (int i = 0; i < itemsQuantityTemp; i++)
        {
            if (ItemEquipped(i) != null)
            {
                if (ItemEquipped(i).UseItem == customEvent)
                {
                    useForbidden = false;
                    for (int j = 0; j < usedDamagedItems.Count; j++)
                    {
                        if (ItemEquipped(i).damagedItem)
                        {
                            if (ItemEquipped(i).damagedItemOfKey == usedDamagedItems[j])
                            {
                                useForbidden = true;
                                break;
                            }
                        }
                        else
                        {
                            if (ItemEquipped(i).key == usedDamagedItems[j])
                            {
                                useForbidden = true;
                                break;
                            }
                        }
                    }

                    if (!useForbidden)
                    {
                        // INDIVIDUAIS
                        if (ItemEquipped(i).recoverAllLives)
                        {
                            // A full revival takes precedence over a partial one; both pause
                            // first, and the full case revives with the inventory's lives count.
                            MasterController.instance.GameController.AdrenalinePause();
                            MasterController.instance.GameController.AdrenalineRevival(InventoryController.instance.GetLives());
                        }
                        else if (ItemEquipped(i).recoverLives > 0)
                        {
                            MasterController.instance.GameController.AdrenalinePause();
                            MasterController.instance.GameController.AdrenalineRevival(ItemEquipped(i).recoverLives);
                        }

                        // CUMULATIVOS
                        if (ItemEquipped(i).extraLives > 0)
                        {
                            MasterController.instance.GameController.GainExtraLife(ItemEquipped(i).extraLives);
                        }

                        if (ItemEquipped(i).reloadWeapon)
                        {
                            MasterController.instance.GameController.Reload();
                        }

                        if (ItemEquipped(i).reloadImmediateQuantity > 0)
                        {
                            MasterController.instance.GameController.SpendReloadImmediate();
                        }

                        if(ItemEquipped(i).multiplierXP > 1)
                        {
                            // Reward multipliers rewrite the mission's stored reward and truncate
                            // to an int. Example: 150 XP at 1.5 gives 225, and 101 at 1.5 gives
                            // 151. Two such items in one event compound.
                            itemPropertiesIntTemp = PlayerLevelController.instance.GetCurrentMissionStatsByIndex().rewardXP;
                            itemPropertiesIntTemp = (int)(itemPropertiesIntTemp * ItemEquipped(i).multiplierXP);
                            PlayerLevelController.instance.GetCurrentMissionStatsByIndex().rewardXP = itemPropertiesIntTemp;
                        }

                        if(ItemEquipped(i).multiplierCash > 1)
                        {
                            itemPropertiesIntTemp = PlayerLevelController.instance.GetCurrentMissionStatsByIndex().rewardCash;
                            itemPropertiesIntTemp = (int)(itemPropertiesIntTemp * ItemEquipped(i).multiplierCash);
                            PlayerLevelController.instance.GetCurrentMissionStatsByIndex().rewardCash = itemPropertiesIntTemp;
                        }
                        
                        if (ItemEquipped(i).spendType == ItemsProperties.SpendType.OneAtATime)
                        {
                            if (ItemEquipped(i).damagedItem)
                            {
                                usedDamagedItems.Add(ItemEquipped(i).damagedItemOfKey);
                            }
                            else
                            {
                                usedDamagedItems.Add(ItemEquipped(i).key);
                            }
                        }

                        // Mission items are marked used through SpendCustomItems instead of
                        // touching the inventory.
                        if (GetUsingSelectedTemp(i))
                        {
                            SpendCustomItems(i);
                        }
                        else
                        {
                            // Whether SpendItem will remove the entry must be read first, since
                            // SpendItem changes the inventory quantity. When it removes one, i
                            // steps back so this index is checked again against the smaller
                            // itemsQuantityTemp.
                            bool removedTemp = !ItemEquipped(i).consumable || InventoryController.instance.GetItemQuantityOnInventory(ItemEquipped(i)) > 0;
                            SpendItem(ItemEquipped(i), i);
                            if (removedTemp) i--;
                        }

                        blockDefautBehaviour = true;
                    }
                }
            }
        }

        // Only PlayerDied has a default action: if no item responded, the continue screen pause is
        // shown.
        if (!blockDefautBehaviour)
        {
            switch (customEvent)
            {
                case ItemsProperties.Events.MissionComplete:
                    break;
                case ItemsProperties.Events.PlayerDied:
                    MasterController.instance.GameController.ContinueScreenPause();
                    break;
                case ItemsProperties.Events.Revival:
                    break;
                case ItemsProperties.Events.GameOver:
                    break;
                case ItemsProperties.Events.MissionStarts:
                    break;
                case ItemsProperties.Events.OnReload:
                    break;
                case ItemsProperties.Events.OnReloadWithButton:
                    break;
                case ItemsProperties.Events.OnDamageTaken:
                    break;
                case ItemsProperties.Events.OnCatchItem:
                    break;
            }
        }
    }

    /// <summary>
    /// Applies the passive effects of items whose HighlightItem matches the event: extra lives,
    /// shields, extra special ammo and reload immediates. Items flagged useOnHighlight are then
    /// spent. Mission items go through SpendCustomItems, and inventory items are spent only if one
    /// of these effects applied.
    /// </summary>
    public void HighlightItems(ItemsProperties.Events customEvent)
    {
        for (int i = 0; i < itemsQuantityTemp; i++)
        {
            itemWasUsed = false;
            if (ItemEquipped(i) != null)
            {
                if (ItemEquipped(i).HighlightItem == customEvent)
                {
                    if (ItemEquipped(i).extraLives > 0)
                    {
                        // _extraLivesQuantity accumulates across items and calls, while the shield
                        // and reload fields keep only the latest item's count.
                        _extraLivesQuantity += ItemEquipped(i).extraLives;
                        MasterController.instance.GameController.GainExtraLife(ItemEquipped(i).extraLives);
                        itemWasUsed = true;
                    }

                    if (ItemEquipped(i).shieldQuantity > 0)
                    {
                        _shieldsQuantity = ItemEquipped(i).shieldQuantity;
                        MasterController.instance.GameController.GainShields(_shieldsQuantity);
                        itemWasUsed = true;
                    }

                    // Extra ammo needs a special weapon, which GetWeaponsInGame reports as 2 only
                    // after AvailableWeapons.GetSpecialWeaponIndex has set it.
                    if (MasterController.instance.AvailableWeapons.GetWeaponsInGame() == 2)
                    {
                        if (ItemEquipped(i).extraAmmoPercentage > 0)
                        {
                            // Integer percentage of the special weapon's first ammo, multiplied
                            // before dividing. Example: 60 ammo at 25% adds 15, and 30 at 10% adds
                            // 3.
                            itemPropertiesIntTemp = GunsController.instance.GetFirstAmmo(MasterController.instance.AvailableWeapons.GetSpecialWeaponIndex()) * ItemEquipped(i).extraAmmoPercentage / 100;
                            MasterController.instance.SpecialMagazineController.ammoExtra += itemPropertiesIntTemp;
                            MasterController.instance.SpecialMagazineController.UpdateAmmo();
                            MasterController.instance.UIController.RefreshSpecialAmmoAvailableText();
                            itemWasUsed = true;
                        }
                    }

                    if (ItemEquipped(i).reloadImmediateQuantity > 0)
                    {
                        _reloadImmediateQuantity = ItemEquipped(i).reloadImmediateQuantity;
                        MasterController.instance.GameController.GainReloadImmediates(_reloadImmediateQuantity);
                        itemWasUsed = true;
                    }

                    if (ItemEquipped(i).useOnHighlight)
                    {
                        if (GetUsingSelectedTemp(i))
                        {
                            SpendCustomItems(i);
                        }
                        else if (itemWasUsed)
                        {
                            SpendItem(ItemEquipped(i), i);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Marks a mission item slot as used. Only OneAtATime items can be marked: shield items when
    /// the player has no shields, revive items in every case, and reload-immediate items when none
    /// are left. A used slot's key is cleared in place, which keeps the list length and the
    /// positions of the other slots.
    /// </summary>
    void SpendCustomItems(int newIndex)
    {
        itemWasUsed = false;
        if (ItemEquipped(newIndex) != null)
        {
            if (ItemEquipped(newIndex).spendType == ItemsProperties.SpendType.OneAtATime)
            {
                if (ItemEquipped(newIndex).shieldQuantity > 0)
                {
                    if (MasterController.instance.GameController.GetShields() == 0)
                        itemWasUsed = true;
                }

                if (ItemEquipped(newIndex).recoverAllLives || ItemEquipped(newIndex).recoverLives > 0)
                {
                    itemWasUsed = true;
                }

                if (ItemEquipped(newIndex).reloadImmediateQuantity > 0)
                {
                    if (MasterController.instance.GameController.GetReloadImmediates() == 0)
                        itemWasUsed = true;
                }
            }

            if (itemWasUsed)
            {
                customItemsKeys[newIndex] = string.Empty;
            }
        }
    }
}
