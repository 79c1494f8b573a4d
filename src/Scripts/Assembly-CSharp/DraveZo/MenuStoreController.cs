/*
 * Runs a store menu with a weapons tab and an items tab. Both tabs share one pool of list buttons,
 * one set of buy buttons and the same 3D preview logic. The first open builds the pool and the
 * translated labels. Each later open moves the pooled buttons into the visible container, rebinds
 * their clicks and selects an entry. Selecting an entry shows the 3D preview whose name matches
 * the button and fills the stats, prices, tier checklist and skin controls from MenuManager.
 * Purchase, upgrade and skin handlers call MenuManager and then rerun the same refresh methods, so
 * the panel shows the new state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace DraveZo
{
    /// <summary>
    /// Every inspector reference must be assigned. Awake dereferences the rotate trigger at once,
    /// and StartElements reads the SimpleRotation components from the two 3D transforms.
    /// </summary>
    public class MenuStoreController : MonoBehaviour
    {
        /// <summary>
        /// Inspector references for the weapon panel: nine label and value rows, the level bar with
        /// its fill image, the button that opens the next-level preview, and the two buttons that
        /// pay for an upgrade.
        /// </summary>
        [System.Serializable]
        public struct WeaponStats
        {
            public GameObject weaponStatsObject;
            public GameObject upgradeBar;
            public GameObject upgradeButtonObject;
            public GameObject upgradeBarObject;
            public GameObject buyUpgradeButtonsObject;

            public Text upgradeLevelText;
            public Text upgrade_normalCurrency;
            public Text upgrade_premiumCurrency;

            public Image upgradeFill;

            public Button upgradeButton;
            public Button buyUpgradeButton_Normal;
            public Button buyUpgradeButton_Premium;

            public Stat weight;
            public Stat reload;
            public Stat power;
            public Stat clipSize;
            public Stat ammo;
            public Stat piercing;
            public Stat automatic;
            public Stat spread;
            public Stat burst;
        }

        /// <summary>
        /// Preview of the next upgrade level. Each text holds the value the next level would give,
        /// and RefreshUIValues_Weapon_Upgrades colors it against the current level.
        /// </summary>
        [System.Serializable]
        public struct WeaponStatsUpgrade
        {
            public GameObject gameObject;

            public Text weight;
            public Text reload;
            public Text power;
            public Text clipSize;
            public Text ammo;
            public Text piercing;
            public Text automatic;
            public Text spread;
            public Text burst;
            public Text close;

            public Button closeButton;
        }

        /// <summary>
        /// A label and value pair. StartElements (for weapons) or RefreshUIValues_Item (for items)
        /// fills the name, and the refresh methods write the value on every selection.
        /// </summary>
        [System.Serializable]
        public struct Stat
        {
            public Text name;
            public Text value;
        }

        /// <summary>
        /// Item panel. The description is rebuilt from the item's effects on every selection.
        /// </summary>
        [System.Serializable]
        public struct ItemStats
        {
            public GameObject gameObject;

            public Text description;

            public Stat weight;
            public Stat equipLimit;
            public Stat onInventory;
        }

        /// <summary>
        /// Requirement checklist for a weapon the player has not bought.
        /// ClickEvent_StoreButton_Weapon shows it only while a requirement is still unmet.
        /// </summary>
        [System.Serializable]
        public struct TierStats
        {
            public GameObject gameObject;
            public GameObject boughtWeaponObject;

            public Text title;

            public TierRequirement boughtWeapon;
            public TierRequirement weapons;
            public TierRequirement upgrades;
        }

        /// <summary>
        /// One checklist row. Its text color, checkbox color and checkbox sprite switch together
        /// between the positive and negative parameters.
        /// </summary>
        [System.Serializable]
        public struct TierRequirement
        {
            public Text name;
            public Image checkbox;
        }

        /// <summary>
        /// Purchase controls in three groups. The plain fields buy the selected weapon or item. The
        /// _Skin fields buy the previewed skin or apply it. The previous and next objects browse
        /// skins.
        /// </summary>
        [System.Serializable]
        public struct BuyButtons
        {
            public GameObject gameObject;
            public GameObject normalCurrencyObject;
            public GameObject premiumCurrencyObject;
            public GameObject adObject;

            public GameObject skinChangeObject;
            public GameObject previousSkinObject;
            public GameObject nextSkinObject;

            public GameObject gameObject_Skin;
            public GameObject normalCurrencyObject_Skin;
            public GameObject premiumCurrencyObject_Skin;
            public GameObject applySkinObject;

            public Text normalCurrency;
            public Text premiumCurrency;
            public Text ad;

            public Text normalCurrency_Skin;
            public Text premiumCurrency_Skin;
            public Text applySkin;

            public Button normalCurrencyButton;
            public Button premiumCurrencyButton;
            public Button adButton;

            public Button previousSkinButton;
            public Button nextSkinButton;

            public Button normalCurrencyButton_Skin;
            public Button premiumCurrencyButton_Skin;
            public Button applySkinButton;
        }

        /// <summary>
        /// Colors and icons for met and unmet tier requirements, used by
        /// ClickEvent_StoreButton_Weapon.
        /// </summary>
        [Header("Parameters")]
        [SerializeField] private Sprite tierPositiveIcon;
        [SerializeField] private Sprite tierNegativeIcon;
        [SerializeField] private Color tierPositive;
        [SerializeField] private Color tierNegative;

        [Header("References")]
        [SerializeField] private GameObject mainStoreObject;
        /// <summary>
        /// Prefab cloned into the button pool. It must carry a StoreButtonController, because
        /// PopulateStoreButtons reads that component from each clone.
        /// </summary>
        [SerializeField] private GameObject storeButtonPrefab;
        /// <summary>
        /// The visible list. Buttons in use are moved in here and unused ones are parked in
        /// externalContainer, so the pool is never destroyed between tabs.
        /// </summary>
        [SerializeField] private Transform container;
        [SerializeField] private Transform externalContainer;

        /// <summary>
        /// Parents of the 3D previews. SimpleRotation turns them, and every new selection resets
        /// them to the identity rotation.
        /// </summary>
        [SerializeField] private Transform objects3DTransform_Weapons;
        [SerializeField] private Transform objects3DTransform_Items;
        /// <summary>
        /// Filled by StartElements. SetRotationMouseIsDown and Close use them, so a pointer event
        /// that arrives before the first open has no component to reach.
        /// </summary>
        SimpleRotation weaponsRotation;
        SimpleRotation itemsRotation;
        [SerializeField] private TextMesh name3D_Weapon;
        [SerializeField] private TextMesh skinName3D_Weapon;
        [SerializeField] private TextMesh name3D_Item;
        /// <summary>
        /// Preview objects are found by matching the GameObject name with the button's prefabName.
        /// The index of the match also selects the entry in menuInstantiateWeapons, so the weapon
        /// array and that array must stay in the same order.
        /// </summary>
        [SerializeField] private GameObject[] equipment3DObjects_Weapons;
        [SerializeField] private GameObject[] equipment3DObjects_Items;
        [SerializeField] private MenuInstantiateWeapons[] menuInstantiateWeapons;

        /// <summary>
        /// Its pointer down and up entries are added in Awake and drive the manual rotation of both
        /// previews.
        /// </summary>
        [SerializeField] EventTrigger buttonRotateEventTrigger;

        [Header("Informations")]
        [SerializeField] WeaponStats weaponStats;
        [SerializeField] WeaponStatsUpgrade weaponStatsUpgrade;
        [SerializeField] BuyButtons buyButtons;
        [SerializeField] ItemStats itemStats;
        [SerializeField] TierStats tierStats;

        /// <summary>
        /// Set by StartElements, so the one-time setup runs only on the first Open_Weapons or
        /// Open_Items.
        /// </summary>
        private bool started = false;
        private bool weaponBought;
        /// <summary>
        /// Filled on each weapon selection. They decide whether the tier checklist is shown and
        /// whether the normal-currency buy button is locked.
        /// </summary>
        private bool achieved_requirementWeapons;
        private bool achieved_requirementUpgrades;
        /// <summary>
        /// Shared loop counters. Several methods loop over i, and RefreshUIValues_Weapon and
        /// RefreshUIValues_Item read i to pick the 3D object to show. Those two therefore depend on
        /// the index that the last selection loop left in i.
        /// </summary>
        private int i, j;
        private int maxObjects;
        /// <summary>
        /// Index of the skin being previewed. ClickEvent_StoreButton_Weapon resets it to the
        /// applied skin, the arrow handlers step it, and ClickEvent_Skin_Apply saves it as the
        /// current skin.
        /// </summary>
        private int skinIndexCache;
        /// <summary>
        /// Translated label shown on buttons of owned weapons. It is cached once in StartElements.
        /// </summary>
        private string owned;

        /// <summary>
        /// Translated words appended to the tier counters, such as "3/5" followed by the weapons
        /// title.
        /// </summary>
        private string weapons;
        private string upgrades;

        /// <summary>
        /// Two parallel lists: the controller at index k belongs to the object at index k. Both are
        /// filled only once, in PopulateStoreButtons.
        /// </summary>
        private List<GameObject> storeButtonObjects = new List<GameObject>();
        private List<StoreButtonController> storeButtonControllers = new List<StoreButtonController>();
        private Vector3 v3temp;

        /// <summary>
        /// Upgrade stats of the last weapon shown by RefreshUIValues_Weapon.
        /// RefreshUIValues_Weapon_Upgrades compares the next level against this baseline.
        /// </summary>
        private WeaponUpgrades weaponUpgradesTemp;
        private WeaponUpgrades weaponUpgradesNext;
        private ItemsProperties itemTemp;
        /// <summary>
        /// The preview instance of the selected weapon. It is set when the weapon's 3D object is
        /// found and is used to change skin materials.
        /// </summary>
        private MenuInstantiateWeapons menuInstantiateWeapons_temp;

        /// <summary>
        /// Wires pointer down and pointer up on the rotate button to the shared mouse state, so
        /// both rotators know when the player is dragging.
        /// </summary>
        private void Awake()
        {
            EventTrigger.Entry eventTriggerDown = new EventTrigger.Entry();
            eventTriggerDown.eventID = EventTriggerType.PointerDown;
            eventTriggerDown.callback.AddListener((a) => { SetRotationMouseIsDown(true); });
            buttonRotateEventTrigger.triggers.Add(eventTriggerDown);

            EventTrigger.Entry eventTriggerUp = new EventTrigger.Entry();
            eventTriggerUp.eventID = EventTriggerType.PointerUp;
            eventTriggerUp.callback.AddListener((a) => { SetRotationMouseIsDown(false); });
            buttonRotateEventTrigger.triggers.Add(eventTriggerUp);
        }

        /// <summary>
        /// One-time setup. It builds the button pool, writes the translated titles, caches the
        /// label strings, binds the close button of the upgrade preview and fetches the rotators.
        /// </summary>
        private void StartElements()
        {
            // Runs before any tab is placed, because PlaceButtons_Weapons and PlaceButtons_Items
            // index into the pool.
            PopulateStoreButtons();

            weaponStats.weight.name.text = MenuManager.instance.TranslateAndChangeCase("titleWeight", TextController.ChangeCase.Upper);
            weaponStats.reload.name.text = MenuManager.instance.TranslateAndChangeCase("titleWeaponReload", TextController.ChangeCase.Upper);
            weaponStats.power.name.text = MenuManager.instance.TranslateAndChangeCase("titleWeaponDamage", TextController.ChangeCase.Upper);
            weaponStats.clipSize.name.text = MenuManager.instance.TranslateAndChangeCase("titleWeaponClipSize", TextController.ChangeCase.Upper);
            weaponStats.ammo.name.text = MenuManager.instance.TranslateAndChangeCase("titleWeaponAmmo", TextController.ChangeCase.Upper);
            weaponStats.piercing.name.text = MenuManager.instance.TranslateAndChangeCase("titlePiercing", TextController.ChangeCase.Upper);
            weaponStats.automatic.name.text = MenuManager.instance.TranslateAndChangeCase("titleAutomatic", TextController.ChangeCase.Upper);
            weaponStats.spread.name.text = MenuManager.instance.TranslateAndChangeCase("titleSpread", TextController.ChangeCase.Upper);
            weaponStats.burst.name.text = MenuManager.instance.TranslateAndChangeCase("titleBurst", TextController.ChangeCase.Upper);

            weaponStatsUpgrade.close.text = MenuManager.instance.TranslateAndChangeCase("titleClose", TextController.ChangeCase.Upper);

            tierStats.title.text = MenuManager.instance.TranslateAndChangeCase("titleRequirement", TextController.ChangeCase.Upper);
            tierStats.boughtWeapon.name.text = MenuManager.instance.TranslateAndChangeCase("titleBoughtWeapon", TextController.ChangeCase.Upper);

            buyButtons.applySkin.text = MenuManager.instance.TranslateAndChangeCase("titleApplySkin", TextController.ChangeCase.Upper);
            buyButtons.ad.text = MenuManager.instance.TranslateAndChangeCase("titleWatchVideo", TextController.ChangeCase.Upper);

            // Translated once here and reused for every weapon button in PlaceButtons_Weapons.
            owned = MenuManager.instance.TranslateAndChangeCase("titleWeaponOwned", TextController.ChangeCase.Upper);

            weapons = MenuManager.instance.TranslateAndChangeCase("titleWeapons", TextController.ChangeCase.Upper);
            upgrades = MenuManager.instance.TranslateAndChangeCase("titleUpgrades", TextController.ChangeCase.Upper);

            // Added only once, because StartElements runs only once. Otherwise each open would add
            // another listener.
            weaponStatsUpgrade.closeButton.onClick.AddListener(ClickEvent_WeaponUpgradeCloseButton);
            started = true;

            weaponsRotation = objects3DTransform_Weapons.gameObject.GetComponent<SimpleRotation>();
            itemsRotation = objects3DTransform_Items.gameObject.GetComponent<SimpleRotation>();
        }

        /// <summary>
        /// Shows the weapons tab. It hides the item-only panels, shows the skin controls, then
        /// places the weapon buttons, which also selects a weapon.
        /// </summary>
        public void Open_Weapons()
        {
            if (!started)
            {
                StartElements();
            }

            if (!mainStoreObject.activeInHierarchy)
            {
                mainStoreObject.SetActive(true);
            }

            // The ad button is used only for items, so it is hidden when the weapons tab opens.
            if (itemStats.gameObject.activeInHierarchy)
            {
                itemStats.gameObject.SetActive(false);
            }

            if (buyButtons.adObject.activeInHierarchy)
            {
                buyButtons.adObject.SetActive(false);
            }

            if (!buyButtons.skinChangeObject.activeInHierarchy)
            {
                buyButtons.skinChangeObject.SetActive(true);
            }

            // Only the rotator of the open tab is enabled. Open_Items enables the other one, and
            // Close turns both off.
            weaponsRotation.enabled = true;
            PlaceButtons_Weapons();
            weaponStats.weaponStatsObject.SetActive(true);
        }

        /// <summary>
        /// Shows the items tab. It hides every weapon-only panel, including the skin and tier
        /// panels, and then places the item buttons.
        /// </summary>
        public void Open_Items()
        {
            if (!started)
            {
                StartElements();
            }

            if (!mainStoreObject.activeInHierarchy)
            {
                mainStoreObject.SetActive(true);
            }

            if (weaponStats.weaponStatsObject.activeInHierarchy)
            {
                weaponStats.weaponStatsObject.SetActive(false);
            }

            if (weaponStatsUpgrade.gameObject.activeInHierarchy)
            {
                weaponStatsUpgrade.gameObject.SetActive(false);
            }

            if (!itemStats.gameObject.activeInHierarchy)
            {
                itemStats.gameObject.SetActive(true);
            }

            if (!buyButtons.gameObject.activeInHierarchy)
            {
                buyButtons.gameObject.SetActive(true);
            }

            if (buyButtons.skinChangeObject.activeInHierarchy)
            {
                buyButtons.skinChangeObject.SetActive(false);
            }

            if (buyButtons.gameObject_Skin.activeInHierarchy)
            {
                buyButtons.gameObject_Skin.SetActive(false);
            }

            if (tierStats.gameObject.activeInHierarchy)
            {
                tierStats.gameObject.SetActive(false);
            }
            
            itemsRotation.enabled = true;
            // PlaceButtons_Items also selects the first listed item, so the panel never opens
            // empty.
            PlaceButtons_Items();
        }

        /// <summary>
        /// Forwards the drag state to both rotators. Only the enabled one turns its preview.
        /// </summary>
        public void SetRotationMouseIsDown(bool newState)
        {
            weaponsRotation.SetMouseIsDown(newState);
            itemsRotation.SetMouseIsDown(newState);
        }

        /// <summary>
        /// Hides the store and stops both rotators. Nothing happens if the store is already hidden.
        /// </summary>
        public void Close()
        {
            if (mainStoreObject.activeInHierarchy)
            {
                mainStoreObject.SetActive(false);
                weaponsRotation.enabled = false;
                itemsRotation.enabled = false;
            }
        }

        /// <summary>
        /// Builds one button per entry of the larger list, so either tab can reuse the same pool.
        /// For example, 12 weapons and 20 items give 20 buttons, all parked in externalContainer at
        /// first.
        /// </summary>
        private void PopulateStoreButtons()
        {
            maxObjects = Mathf.Max(MenuManager.instance.GetTotalWeaponsCount() , MenuManager.instance.GetTotalItemsCount());

            for (i = 0; i < maxObjects; i++)
            {
                storeButtonObjects.Add(Instantiate(storeButtonPrefab, externalContainer));
                storeButtonControllers.Add(storeButtonObjects[i].GetComponent<StoreButtonController>());
            }
        }

        /// <summary>
        /// Fills the first buttons of the pool with the weapons in sorted order, parks the rest,
        /// then selects a weapon and scrolls to the start.
        /// </summary>
        private void PlaceButtons_Weapons()
        {
            for (i = 0; i < MenuManager.instance.GetTotalWeaponsCount(); i++)
            {
                // Button k holds the weapon at sorted position k. RefreshWeaponTags depends on
                // this order.
                WeaponInventory newWeaponTemp = MenuManager.instance.GetWeaponSorted(i);
                weaponBought = MenuManager.instance.GetWeaponBought(newWeaponTemp.weaponIndex);

                StoreButtonController storebuttonControllerTemp = storeButtonControllers[i];

                // Old listeners are removed first, because the same pooled button may have been
                // bound to an item or an earlier weapon.
                storebuttonControllerTemp.button.onClick.RemoveAllListeners();
                // The delegate captures newWeaponTemp and storebuttonControllerTemp, which are
                // declared inside the loop, so each button keeps its own pair. Capturing the field
                // i would give every button the value left after the loop.
                storebuttonControllerTemp.button.onClick.AddListener(delegate { ClickEvent_StoreButton_Weapon(storebuttonControllerTemp, newWeaponTemp); });

                storebuttonControllerTemp.SetInventoryButton(newWeaponTemp.weaponIcon, newWeaponTemp.Name, weaponBought, owned , newWeaponTemp.prefabName);
                storebuttonControllerTemp.SetParent(container, false);
            }

            // Continues from where the first loop stopped. With 12 weapons and a pool of 20,
            // buttons 12 to 19 are parked.
            for (i = i; i < storeButtonControllers.Count; i++)
            {
                storeButtonControllers[i].SetParent(externalContainer, false);
            }

            // The main weapon's weaponIndex is passed as a list position. SelectButton_Weapon
            // reads GetWeaponSorted at that same position.
            SelectButton_Weapon(MenuManager.instance.GetMainWeapon().weaponIndex);
            SetContainerScrollPosition(0);
        }

        /// <summary>
        /// Item 0 is not listed. Button k holds item k for k from 1, so with 5 items buttons 1 to 4
        /// go into the list and button 0 and buttons 5 and up are parked.
        /// </summary>
        private void PlaceButtons_Items()
        {
            storeButtonControllers[0].SetParent(externalContainer, false);

            for (i = 1; i < MenuManager.instance.GetTotalItemsCount(); i++)
            {
                // The field itemTemp is overwritten on every iteration and is only used for the
                // display call below.
                itemTemp = MenuManager.instance.GetItems(i);

                // The per-iteration local is what the click delegate captures, so each button
                // keeps its own item.
                ItemsProperties itemPropertiesTemp = MenuManager.instance.GetItems(i);

                StoreButtonController storebuttonControllerTemp = storeButtonControllers[i];

                storebuttonControllerTemp.button.onClick.RemoveAllListeners();
                storebuttonControllerTemp.button.onClick.AddListener(delegate { ClickEvent_StoreButton_Item(storebuttonControllerTemp, itemPropertiesTemp); });

                storeButtonControllers[i].SetInventoryButton(itemTemp.icon, itemTemp.name, false, string.Empty, itemTemp.model.name);
                storeButtonControllers[i].SetParent(container, false);
            }

            // Parks every pooled button from the item count onward, including ones the weapons tab
            // may have placed.
            for (i = i; i < storeButtonControllers.Count; i++)
            {
                storeButtonControllers[i].SetParent(externalContainer, false);
            }

            // Selects item 1, the first listed entry, because item 0 is never shown.
            SelectButton_Item(1);
            SetContainerScrollPosition(0);
        }

        /// <summary>
        /// Sets only the x of the container's local position. Passing 0 returns the list to its
        /// start after a rebuild.
        /// </summary>
        private void SetContainerScrollPosition(float newPosition)
        {
            v3temp = container.localPosition;
            v3temp.x = newPosition;
            container.localPosition = v3temp;
        }

        /// <summary>
        /// Selects a weapon by list position, as if its button were clicked. A position at or
        /// beyond the pool size only logs an error and changes nothing.
        /// </summary>
        public void SelectButton_Weapon(int index)
        {
            if (index < storeButtonControllers.Count)
            {
                ClickEvent_StoreButton_Weapon(storeButtonControllers[index], MenuManager.instance.GetWeaponSorted(index));
            }
            else
            {
                Debug.LogError("[MenuStoreController.SelectButton_Weapon(index)]: Index not found!");
            }
        }

        public void SelectButton_Item(int index)
        {
            if (index < storeButtonControllers.Count)
            {
                ClickEvent_StoreButton_Item(storeButtonControllers[index], MenuManager.instance.GetItems(index));
            }
            else
            {
                Debug.LogError("[MenuStoreController.SelectButton_Item(index)]: Index not found!");
            }
        }

        /// <summary>
        /// Hides every weapon preview. It leaves i equal to the array length, so callers must set i
        /// again before reading it.
        /// </summary>
        private void TurnOffEvery3D_Weapons()
        {
            for (i = 0; i < equipment3DObjects_Weapons.Length; i++)
            {
                if (equipment3DObjects_Weapons[i].activeInHierarchy)
                {
                    equipment3DObjects_Weapons[i].SetActive(false);
                }
            }
        }

        private void TurnOffEvery3D_Items()
        {
            for (i = 0; i < equipment3DObjects_Items.Length; i++)
            {
                if (equipment3DObjects_Items[i].activeInHierarchy)
                {
                    equipment3DObjects_Items[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Clears any rotation left from dragging, so each new selection starts facing forward.
        /// </summary>
        private void Reset3DRotation_Weapons()
        {
            objects3DTransform_Weapons.rotation = Quaternion.identity;
        }

        private void Reset3DRotation_Items()
        {
            objects3DTransform_Items.rotation = Quaternion.identity;
        }

        /// <summary>
        /// Shows the selected weapon's current stats, level bar, buy buttons, skin controls and
        /// button tags. The buy, upgrade and skin handlers call it again after each purchase.
        /// </summary>
        public void RefreshUIValues_Weapon(WeaponInventory weaponTemp)
        {
            WeaponInventory newWeaponTemp = weaponTemp;

            // Shows the 3D object at the shared index i. ClickEvent_StoreButton_Weapon leaves i on
            // the matching object before calling here. The other callers rely on i still holding
            // that value.
            equipment3DObjects_Weapons[i].SetActive(true);
            // Stored in a field rather than a local, because the next-level preview compares
            // against it.
            weaponUpgradesTemp = MenuManager.instance.GetWeaponCurrentUpgrade(weaponTemp.weaponIndex);

            weaponStats.weight.value.text = weaponUpgradesTemp.weight.ToString();
            weaponStats.reload.value.text = weaponUpgradesTemp.reloadTime.ToString();
            weaponStats.power.value.text = weaponUpgradesTemp.normalBulletDamage.ToString();
            weaponStats.clipSize.value.text = weaponUpgradesTemp.clipSize.ToString();

            {
                // Total ammo is one loaded clip plus the reserve clips. With clipSize 12 and clips
                // 3 this shows 12 × 4 = 48.
                weaponStats.ammo.value.text = ((weaponUpgradesTemp.clipSize) * (weaponUpgradesTemp.clips + 1)).ToString();
            }

            if (weaponUpgradesTemp.isPiercing)
            {
                weaponStats.piercing.value.text = MenuManager.instance.TranslateAndChangeCase("titleYes", TextController.ChangeCase.Upper);
            }
            else
            {
                weaponStats.piercing.value.text = MenuManager.instance.TranslateAndChangeCase("titleNo", TextController.ChangeCase.Upper);
            }

            if (weaponUpgradesTemp.isAutomatic)
            {
                weaponStats.automatic.value.text = MenuManager.instance.TranslateAndChangeCase("titleYes", TextController.ChangeCase.Upper);
            }
            else
            {
                weaponStats.automatic.value.text = MenuManager.instance.TranslateAndChangeCase("titleNo", TextController.ChangeCase.Upper);
            }

            // A spread or burst of zero or less shows the translated "no" instead of a number.
            if (weaponUpgradesTemp.spreadQuantity > 0)
            {
                weaponStats.spread.value.text = weaponUpgradesTemp.spreadQuantity.ToString();
            }
            else
            {
                weaponStats.spread.value.text = MenuManager.instance.TranslateAndChangeCase("titleNo", TextController.ChangeCase.Upper);
            }

            if (weaponUpgradesTemp.burstQuantity > 0)
            {
                weaponStats.burst.value.text = weaponUpgradesTemp.burstQuantity.ToString();
            }
            else
            {
                weaponStats.burst.value.text = MenuManager.instance.TranslateAndChangeCase("titleNo", TextController.ChangeCase.Upper);
            }

            RefreshLevelText(weaponTemp);

            // The upgrade button is offered only below the last upgrade index. With 5 upgrades,
            // indices 0 to 3 show the button and index 4 shows a full bar.
            if (MenuManager.instance.GetWeaponCurrentUpgradeIndex(weaponTemp.weaponIndex) < weaponTemp.WeaponUpgrades.Count - 1)
            {
                // With 5 upgrades at index 2, the fill is 2 / 4 = 0.5. The float casts prevent
                // integer division, which would give 0.
                weaponStats.upgradeFill.fillAmount = (float)MenuManager.instance.GetWeaponCurrentUpgradeIndex(weaponTemp.weaponIndex) / ((float)weaponTemp.WeaponUpgrades.Count - 1);
                weaponStats.upgradeButton.onClick.RemoveAllListeners();
                weaponStats.upgradeButton.onClick.AddListener(delegate { ClickEvent_WeaponUpgradeButton(newWeaponTemp); });
                weaponStats.upgradeButtonObject.SetActive(true);
            }
            else
            {
                weaponStats.upgradeFill.fillAmount = 1f;
                weaponStats.upgradeButtonObject.SetActive(false);
            }

            // An unowned weapon shows buy buttons instead of the upgrade bar. Each currency button
            // appears only when that price is above zero. The "n0" format adds group separators
            // and drops decimals.
            if (!MenuManager.instance.GetWeaponBought(weaponTemp.weaponIndex))
            {
                weaponStats.upgradeBar.SetActive(false);

                if (weaponTemp.weaponPriceNormal > 0)
                {
                    buyButtons.normalCurrency.text = weaponTemp.weaponPriceNormal.ToString("n0");
                    buyButtons.normalCurrencyButton.onClick.RemoveAllListeners();
                    buyButtons.normalCurrencyButton.onClick.AddListener(delegate { ClickEvent_BuyNormalCurrency_Weapon(newWeaponTemp); });
                    buyButtons.normalCurrencyObject.SetActive(true);
                }
                else
                {
                    buyButtons.normalCurrencyObject.SetActive(false);
                }

                if (weaponTemp.weaponPricePremium > 0)
                {
                    buyButtons.premiumCurrency.text = weaponTemp.weaponPricePremium.ToString("n0");
                    buyButtons.premiumCurrencyButton.onClick.RemoveAllListeners();
                    buyButtons.premiumCurrencyButton.onClick.AddListener(delegate { ClickEvent_BuyPremiumCurrency_Weapon(newWeaponTemp); });
                    buyButtons.premiumCurrencyObject.SetActive(true);
                }
                else
                {
                    buyButtons.premiumCurrencyObject.SetActive(false);
                }

                buyButtons.gameObject.SetActive(true);
            }
            else
            {
                // An owned weapon swaps back to the upgrade bar, and the buy group is hidden.
                weaponStats.upgradeBar.SetActive(true);
                buyButtons.gameObject.SetActive(false);
            }

            name3D_Weapon.text = weaponTemp.Name;

            // Resets the skin preview to the applied skin without animation and reevaluates the
            // skin buy and apply controls for the new ownership state.
            RefreshSkinNameAndButtons(weaponTemp, MenuManager.instance.GetWeaponCurrentSkinIndex(weaponTemp.weaponIndex), false);

            RefreshLevelText(weaponTemp);
            // Updates the owned tag on every weapon button, so a purchase shows in the whole list
            // and not only in the panel.
            RefreshWeaponTags();
        }

        /// <summary>
        /// Fills the next-level preview and its prices. At the top level it hides the upgrade
        /// purchase buttons and closes the preview.
        /// </summary>
        private void RefreshUIValues_Weapon_Upgrades(WeaponInventory weaponTemp)
        {
            // The next level's stats are read at the index equal to the current level, while the
            // prices below are read at the current upgrade index plus one.
            if (MenuManager.instance.GetWeaponCurrentLevel(weaponTemp.weaponIndex) < MenuManager.instance.GetWeaponTotalUpgrades(weaponTemp.weaponIndex))
            {
                weaponUpgradesNext = MenuManager.instance.GetWeaponUpgrade(weaponTemp.weaponIndex, MenuManager.instance.GetWeaponCurrentLevel(weaponTemp.weaponIndex));

                weaponStatsUpgrade.weight.text = weaponUpgradesNext.weight.ToString();
                weaponStatsUpgrade.reload.text = weaponUpgradesNext.reloadTime.ToString();
                weaponStatsUpgrade.power.text = weaponUpgradesNext.normalBulletDamage.ToString();
                weaponStatsUpgrade.clipSize.text = weaponUpgradesNext.clipSize.ToString();

                {
                    weaponStatsUpgrade.ammo.text = ((weaponUpgradesNext.clipSize) * (weaponUpgradesNext.clips + 1)).ToString();
                }

                if (weaponUpgradesNext.isPiercing)
                {
                    weaponStatsUpgrade.piercing.text = MenuManager.instance.TranslateAndChangeCase("titleYes", TextController.ChangeCase.Upper);
                }
                else
                {
                    weaponStatsUpgrade.piercing.text = MenuManager.instance.TranslateAndChangeCase("titleNo", TextController.ChangeCase.Upper);
                }

                if (weaponUpgradesNext.isAutomatic)
                {
                    weaponStatsUpgrade.automatic.text = MenuManager.instance.TranslateAndChangeCase("titleYes", TextController.ChangeCase.Upper);
                }
                else
                {
                    weaponStatsUpgrade.automatic.text = MenuManager.instance.TranslateAndChangeCase("titleNo", TextController.ChangeCase.Upper);
                }

                if (weaponUpgradesNext.spreadQuantity > 0)
                {
                    weaponStatsUpgrade.spread.text = weaponUpgradesNext.spreadQuantity.ToString();
                }
                else
                {
                    weaponStatsUpgrade.spread.text = MenuManager.instance.TranslateAndChangeCase("titleNo", TextController.ChangeCase.Upper);
                }

                if (weaponUpgradesNext.burstQuantity > 0)
                {
                    weaponStatsUpgrade.burst.text = weaponUpgradesNext.burstQuantity.ToString();
                }
                else
                {
                    weaponStatsUpgrade.burst.text = MenuManager.instance.TranslateAndChangeCase("titleNo", TextController.ChangeCase.Upper);
                }

                // The baseline weaponUpgradesTemp comes from the last RefreshUIValues_Weapon call,
                // so that call must come first for the same weapon. For weight and reload a lower
                // value is green and a higher one is red.
                if (weaponUpgradesNext.weight < weaponUpgradesTemp.weight)
                {
                    weaponStatsUpgrade.weight.color = Color.green;
                }
                else if (weaponUpgradesNext.weight > weaponUpgradesTemp.weight)
                {
                    weaponStatsUpgrade.weight.color = Color.red;
                }
                else
                {
                    weaponStatsUpgrade.weight.color = Color.white;
                }

                if (weaponUpgradesNext.reloadTime < weaponUpgradesTemp.reloadTime)
                {
                    weaponStatsUpgrade.reload.color = Color.green;
                }
                else if (weaponUpgradesNext.reloadTime > weaponUpgradesTemp.reloadTime)
                {
                    weaponStatsUpgrade.reload.color = Color.red;
                }
                else
                {
                    weaponStatsUpgrade.reload.color = Color.white;
                }

                // For damage, clip size, total ammo, spread and burst the direction is reversed: a
                // higher next value is green, a lower one is red, and an equal one stays white.
                if (weaponUpgradesNext.normalBulletDamage > weaponUpgradesTemp.normalBulletDamage)
                {
                    weaponStatsUpgrade.power.color = Color.green;
                }
                else if (weaponUpgradesNext.normalBulletDamage < weaponUpgradesTemp.normalBulletDamage)
                {
                    weaponStatsUpgrade.power.color = Color.red;
                }
                else
                {
                    weaponStatsUpgrade.power.color = Color.white;
                }

                if (weaponUpgradesNext.clipSize > weaponUpgradesTemp.clipSize)
                {
                    weaponStatsUpgrade.clipSize.color = Color.green;
                }
                else if (weaponUpgradesNext.clipSize < weaponUpgradesTemp.clipSize)
                {
                    weaponStatsUpgrade.clipSize.color = Color.red;
                }
                else
                {
                    weaponStatsUpgrade.clipSize.color = Color.white;
                }

                // Compares total ammo, not clips alone. For example 10 × (2 + 1) = 30 now against
                // 12 × (2 + 1) = 36 next is green.
                if (weaponUpgradesNext.clipSize * (weaponUpgradesNext.clips + 1) > weaponUpgradesTemp.clipSize * (weaponUpgradesTemp.clips + 1))
                {
                    weaponStatsUpgrade.ammo.color = Color.green;
                }
                else if (weaponUpgradesNext.clipSize * (weaponUpgradesNext.clips + 1) < weaponUpgradesTemp.clipSize * (weaponUpgradesTemp.clips + 1))
                {
                    weaponStatsUpgrade.ammo.color = Color.red;
                }
                else
                {
                    weaponStatsUpgrade.ammo.color = Color.white;
                }

                // A boolean stat is green only when the next level gains it, red only when it
                // loses it, and white when it is unchanged.
                if (weaponUpgradesNext.isPiercing && !weaponUpgradesTemp.isPiercing)
                {
                    weaponStatsUpgrade.piercing.color = Color.green;
                }
                else if (!weaponUpgradesNext.isPiercing && weaponUpgradesTemp.isPiercing)
                {
                    weaponStatsUpgrade.piercing.color = Color.red;
                }
                else
                {
                    weaponStatsUpgrade.piercing.color = Color.white;
                }

                if (weaponUpgradesNext.isAutomatic && !weaponUpgradesTemp.isAutomatic)
                {
                    weaponStatsUpgrade.automatic.color = Color.green;
                }
                else if (!weaponUpgradesNext.isAutomatic && weaponUpgradesTemp.isAutomatic)
                {
                    weaponStatsUpgrade.automatic.color = Color.red;
                }
                else
                {
                    weaponStatsUpgrade.automatic.color = Color.white;
                }

                if (weaponUpgradesNext.spreadQuantity > weaponUpgradesTemp.spreadQuantity)
                {
                    weaponStatsUpgrade.spread.color = Color.green;
                }
                else if (weaponUpgradesNext.spreadQuantity < weaponUpgradesTemp.spreadQuantity)
                {
                    weaponStatsUpgrade.spread.color = Color.red;
                }
                else
                {
                    weaponStatsUpgrade.spread.color = Color.white;
                }

                if (weaponUpgradesNext.burstQuantity > weaponUpgradesTemp.burstQuantity)
                {
                    weaponStatsUpgrade.burst.color = Color.green;
                }
                else if (weaponUpgradesNext.burstQuantity < weaponUpgradesTemp.burstQuantity)
                {
                    weaponStatsUpgrade.burst.color = Color.red;
                }
                else
                {
                    weaponStatsUpgrade.burst.color = Color.white;
                }

                // Prices are formatted with "n0"; for example 1500 becomes "1,500" under an
                // English culture.
                weaponStats.upgrade_normalCurrency.text = MenuManager.instance.GetWeaponUpgrade(weaponTemp.weaponIndex, MenuManager.instance.GetWeaponCurrentUpgradeIndex(weaponTemp.weaponIndex) + 1).priceNormal.ToString("n0");
                weaponStats.upgrade_premiumCurrency.text = MenuManager.instance.GetWeaponUpgrade(weaponTemp.weaponIndex, MenuManager.instance.GetWeaponCurrentUpgradeIndex(weaponTemp.weaponIndex) + 1).pricePremium.ToString("n0");
            }
            else
            {
                // When the weapon has no further level, the purchase buttons are hidden and the
                // preview closes.
                weaponStats.buyUpgradeButtonsObject.SetActive(false);
                CloseUpgradeStats();
            }
        }

        /// <summary>
        /// Fills the item panel: the name, one description line per effect, weight, equip limit,
        /// owned count, the 3D object, and the buy buttons for each way the item can be paid for.
        /// </summary>
        public void RefreshUIValues_Item(ItemsProperties item)
        {
            name3D_Item.text = item.name;

            // The labels are translated again on every call, through TextController without a case
            // argument.
            itemStats.weight.name.text = TextController.instance.TranslateAndChangeCase("titleWeight");
            itemStats.equipLimit.name.text = TextController.instance.TranslateAndChangeCase("titleEquipLimit");
            itemStats.onInventory.name.text = TextController.instance.TranslateAndChangeCase("titleOnInventory");

            // Cleared first, then lines are appended. An item with no active effect shows an empty
            // description.
            itemStats.description.text = string.Empty;

            // Each active effect adds one translated template filled with its value, followed by a
            // newline. For example, recoverLives 2 puts 2 into the second template.
            if(item.recoverAllLives)
            {
                itemStats.description.text += TextController.instance.TranslateAndChangeCase("messageItem0") + "\n";
            }

            if(item.recoverLives > 0)
            {
                itemStats.description.text += string.Format(TextController.instance.TranslateAndChangeCase("messageItem1"), item.recoverLives) + "\n";
            }

            if (item.extraLives > 0)
            {
                itemStats.description.text += string.Format(TextController.instance.TranslateAndChangeCase("messageItem2"), item.extraLives) + "\n";
            }

            if (item.shieldQuantity > 0)
            {
                itemStats.description.text += string.Format(TextController.instance.TranslateAndChangeCase("messageItem3"), item.shieldQuantity) + "\n";
            }

            if (item.reloadImmediateQuantity > 0)
            {
                itemStats.description.text += string.Format(TextController.instance.TranslateAndChangeCase("messageItem4"), item.reloadImmediateQuantity) + "\n";
            }

            if (item.extraAmmoPercentage > 0)
            {
                itemStats.description.text += string.Format(TextController.instance.TranslateAndChangeCase("messageItem5"), item.extraAmmoPercentage) + "\n";
            }

            if (item.multiplierXP > 0)
            {
                itemStats.description.text += string.Format(TextController.instance.TranslateAndChangeCase("messageItem6"), item.multiplierXP) + "\n";
            }

            if (item.multiplierCash > 0)
            {
                itemStats.description.text += string.Format(TextController.instance.TranslateAndChangeCase("messageItem7"), item.multiplierCash) + "\n";
            }

            if (item.skipWeightLimit)
            {
                itemStats.description.text += string.Format(TextController.instance.TranslateAndChangeCase("messageItem8"), item.multiplierCash) + "\n";
            }

            itemStats.weight.value.text = item.weight.ToString("n0");
            // Unique items show a limit of 1. Other items show the translated "no".
            itemStats.equipLimit.value.text = item.uniqueInBackpack ? "1" : TextController.instance.TranslateAndChangeCase("titleNo", TextController.ChangeCase.Upper);
            // Read from MenuManager by item.index, so the refresh after a purchase shows the new
            // count.
            itemStats.onInventory.value.text = MenuManager.instance.GetItemQuantityBought(item.index).ToString("n0");

            // Same shared index rule as for weapons. The search loop in
            // ClickEvent_StoreButton_Item leaves i on the matching preview.
            equipment3DObjects_Items[i].SetActive(true);

            // Both price texts are written even when a price is 0. The objects holding them are
            // hidden below in that case.
            buyButtons.normalCurrency.text = item.priceNormal.ToString("n0");
            buyButtons.premiumCurrency.text = item.pricePremium.ToString("n0");

            // The delegates below capture this local, so the buttons keep the item that was shown.
            ItemsProperties itemTemp = item;
            if (item.priceNormal > 0)
            {
                buyButtons.normalCurrencyButton.onClick.RemoveAllListeners();
                buyButtons.normalCurrencyButton.onClick.AddListener(delegate { ClickEvent_BuyNormalCurrency_Item(itemTemp); });

                if (!buyButtons.normalCurrencyObject.activeInHierarchy)
                {
                    buyButtons.normalCurrencyObject.SetActive(true);
                }
            }
            else
            {
                if (buyButtons.normalCurrencyObject.activeInHierarchy)
                {
                    buyButtons.normalCurrencyObject.SetActive(false);
                }
            }

            if (item.pricePremium > 0)
            {
                buyButtons.premiumCurrencyButton.onClick.RemoveAllListeners();
                buyButtons.premiumCurrencyButton.onClick.AddListener(delegate { ClickEvent_BuyPremiumCurrency_Item(itemTemp); });

                if (!buyButtons.premiumCurrencyObject.activeInHierarchy)
                {
                    buyButtons.premiumCurrencyObject.SetActive(true);
                }
            }
            else
            {
                if (buyButtons.premiumCurrencyObject.activeInHierarchy)
                {
                    buyButtons.premiumCurrencyObject.SetActive(false);
                }
            }

            // The ad button appears only for items that allow buying by watching an ad.
            // ClickEvent_BuyWithAd_Item handles the click.
            if (item.buyWatchingAds)
            {
                buyButtons.adButton.onClick.RemoveAllListeners();
                buyButtons.adButton.onClick.AddListener(delegate { ClickEvent_BuyWithAd_Item(itemTemp); });

                if (!buyButtons.adObject.activeInHierarchy)
                {
                    buyButtons.adObject.SetActive(true);
                }
            }
            else
            {
                if (buyButtons.adObject.activeInHierarchy)
                {
                    buyButtons.adObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Shows the upgrade index plus one, so index 0 reads as level 1.
        /// </summary>
        private void RefreshLevelText(WeaponInventory weaponTemp)
        {
            weaponStats.upgradeLevelText.text = MenuManager.instance.TranslateAndChangeCase("titleLevel", TextController.ChangeCase.Upper) + " " + (MenuManager.instance.GetWeaponCurrentUpgradeIndex(weaponTemp.weaponIndex) + 1).ToString();
        }

        /// <summary>
        /// Apenas refresca as TAGS de Weapon!! Ele não permite alterações a partir do Items!
        /// </summary>
        private void RefreshWeaponTags()
        {
            // Assumes buttons 0 to count minus 1 hold the weapons in sorted order, as
            // PlaceButtons_Weapons places them. It uses j, so the shared i is left unchanged.
            for (j = 0; j < MenuManager.instance.GetTotalWeaponsCount(); j++)
            {
                WeaponInventory weaponTemp = MenuManager.instance.GetWeaponSorted(j);

                storeButtonControllers[j].SetTag(MenuManager.instance.GetWeaponBought(weaponTemp.weaponIndex));
            }
        }

        /// <summary>
        /// Sets up the skin controls for one skin index: the browse arrows, the skin purchase
        /// group, the apply button, the 3D skin name and the preview materials.
        /// </summary>
        private void RefreshSkinNameAndButtons(WeaponInventory weaponTemp, int newSkinIndex, bool animateSkinChange)
        {
            // Keeps the index inside the skin list. With 3 skins, 7 becomes 2 and -1 becomes 0.
            newSkinIndex = Mathf.Clamp(newSkinIndex, 0, weaponTemp.Skins.Count - 1);

            WeaponInventory weaponTemp2 = weaponTemp;
            int newSkinIndexTemp = newSkinIndex;

            // The browse group appears only when the weapon has more than one skin. The count
            // comes from GetWeapon(weaponIndex), not from weaponTemp.
            if (MenuManager.instance.GetWeapon(weaponTemp.weaponIndex).Skins.Count > 1)
            {
                buyButtons.skinChangeObject.SetActive(true);
            }
            else
            {
                buyButtons.skinChangeObject.SetActive(false);
            }

            // The previous arrow is disabled at the first skin and the next arrow at the last one.
            // A weapon with one skin takes the first branch, but its arrows are hidden above.
            if (newSkinIndex <= 0)
            {
                buyButtons.previousSkinButton.interactable = false;
                buyButtons.nextSkinButton.interactable = true;
            }
            else if (newSkinIndex >= weaponTemp.Skins.Count - 1)
            {
                buyButtons.previousSkinButton.interactable = true;
                buyButtons.nextSkinButton.interactable = false;
            }
            else
            {
                buyButtons.previousSkinButton.interactable = true;
                buyButtons.nextSkinButton.interactable = true;
            }

            // Skin 0 is never offered for sale. Any other skin the player does not own shows its
            // price group, and the weapon's premium buy button is disabled while it is previewed.
            if (newSkinIndex > 0 && !MenuManager.instance.Check_HasSkin(weaponTemp.weaponIndex, newSkinIndex))
            {
                buyButtons.gameObject_Skin.SetActive(true);

                buyButtons.premiumCurrencyButton.interactable = false;

                // The delegates capture weaponTemp2 and newSkinIndexTemp, so a click buys the skin
                // that was shown when the binding was made.
                if (weaponTemp.Skins[newSkinIndex].priceNormal > 0)
                {
                    buyButtons.normalCurrencyObject_Skin.SetActive(true);
                    buyButtons.normalCurrency_Skin.text = weaponTemp.Skins[newSkinIndex].priceNormal.ToString("n0");
                    buyButtons.normalCurrencyButton_Skin.onClick.RemoveAllListeners();
                    buyButtons.normalCurrencyButton_Skin.onClick.AddListener(delegate { ClickEvent_BuySkin_NormalCurrency(weaponTemp2, newSkinIndexTemp); });
                }
                else
                {
                    buyButtons.normalCurrencyObject_Skin.SetActive(false);
                }

                if (weaponTemp.Skins[newSkinIndex].pricePremium > 0)
                {
                    buyButtons.premiumCurrencyObject_Skin.SetActive(true);
                    buyButtons.premiumCurrency_Skin.text = weaponTemp.Skins[newSkinIndex].pricePremium.ToString("n0");
                    buyButtons.premiumCurrencyButton_Skin.onClick.RemoveAllListeners();
                    buyButtons.premiumCurrencyButton_Skin.onClick.AddListener(delegate { ClickEvent_BuySkin_PremiumCurrency(weaponTemp2, newSkinIndexTemp); });
                }
                else
                {
                    buyButtons.premiumCurrencyObject_Skin.SetActive(false);
                }

                // Skin purchase buttons are usable only once the weapon is owned. Otherwise the
                // "bought weapon" requirement row is shown.
                if (MenuManager.instance.GetWeaponBought(weaponTemp.weaponIndex))
                {
                    buyButtons.normalCurrencyButton_Skin.interactable = true;
                    buyButtons.premiumCurrencyButton_Skin.interactable = true;

                    tierStats.boughtWeaponObject.SetActive(false);
                }
                else
                {
                    buyButtons.normalCurrencyButton_Skin.interactable = false;
                    buyButtons.premiumCurrencyButton_Skin.interactable = false;

                    tierStats.boughtWeaponObject.SetActive(true);
                }
            }
            else
            {
                buyButtons.gameObject_Skin.SetActive(false);
                tierStats.boughtWeaponObject.SetActive(false);
            }

            // Back at skin 0, the weapon's premium buy button again follows affordability, undoing
            // the disable applied while an unowned skin was previewed.
            if (newSkinIndex == 0)
            {
                buyButtons.premiumCurrencyButton.interactable = weaponTemp.weaponPricePremium <= MenuManager.instance.GetPremiumCurrencyAmount() ? true : false;
            }

            // An owned weapon never shows the tier checklist.
            if (MenuManager.instance.GetWeaponBought(weaponTemp.weaponIndex))
            {
                tierStats.gameObject.SetActive(false);
            }

            // Apply is offered only for an owned skin that is not already applied. The handler
            // applies skinIndexCache, which the arrows keep equal to this index.
            if (MenuManager.instance.Check_HasSkin(weaponTemp.weaponIndex, newSkinIndex) && MenuManager.instance.GetWeaponCurrentSkinIndex(weaponTemp.weaponIndex) != newSkinIndex)
            {
                buyButtons.applySkinButton.onClick.RemoveAllListeners();
                buyButtons.applySkinButton.onClick.AddListener(delegate { ClickEvent_Skin_Apply(weaponTemp2); });

                buyButtons.applySkinObject.SetActive(true);
            }
            else
            {
                buyButtons.applySkinObject.SetActive(false);
            }

            // This method and RefreshUIValues_Weapon need at least one skin, because Skins is
            // indexed directly here.
            skinName3D_Weapon.text = weaponTemp.Skins[newSkinIndex].name;

            // Browsing animates the material change, while a full refresh switches at once.
            // menuInstantiateWeapons_temp must already be set by a weapon selection.
            if (animateSkinChange)
            {
                menuInstantiateWeapons_temp.SetMaterials_Animated(weaponTemp.Skins[newSkinIndex].weaponSkin);
            }
            else
            {
                menuInstantiateWeapons_temp.SetMaterials_Immediate(weaponTemp.Skins[newSkinIndex].weaponSkin);
            }
        }

        /// <summary>
        /// Swaps the level bar for the two upgrade purchase buttons and binds them to this weapon.
        /// RefreshUIValues_Weapon_Upgrades fills the preview first.
        /// </summary>
        private void OpenUpgradeStats(WeaponInventory weaponTemp)
        {
            WeaponInventory weaponInventory = weaponTemp;

            weaponStatsUpgrade.gameObject.SetActive(true);
            weaponStats.upgradeBarObject.SetActive(false);
            weaponStats.buyUpgradeButtonsObject.SetActive(true);

            weaponStats.buyUpgradeButton_Normal.onClick.RemoveAllListeners();
            weaponStats.buyUpgradeButton_Normal.onClick.AddListener(delegate { ClickEvent_BuyUpgrade_NormalCurrency(weaponInventory); });

            weaponStats.buyUpgradeButton_Premium.onClick.RemoveAllListeners();
            weaponStats.buyUpgradeButton_Premium.onClick.AddListener(delegate { ClickEvent_BuyUpgrade_PremiumCurrency(weaponInventory); });
        }

        /// <summary>
        /// Reverses OpenUpgradeStats. It also runs on every weapon selection and when the weapon
        /// has no level left to buy.
        /// </summary>
        public void CloseUpgradeStats()
        {
            weaponStatsUpgrade.gameObject.SetActive(false);
            weaponStats.buyUpgradeButtonsObject.SetActive(false);
            weaponStats.upgradeBarObject.SetActive(true);
        }

        /// <summary>
        /// Handles a weapon selection. It shows that weapon's preview and panels, sets the tier
        /// checklist and the buy button states, and binds the skin arrows to this weapon.
        /// </summary>
        private void ClickEvent_StoreButton_Weapon(StoreButtonController storeButtonController, WeaponInventory weaponTemp)
        {
            MenuManager.instance.Play_SFX_Button();

            int equipmentIndexCache = 0;

            WeaponInventory weaponTemp2 = weaponTemp;

            // All previews are hidden and the rotation reset before the matching one is shown.
            TurnOffEvery3D_Weapons();
            Reset3DRotation_Weapons();

            // Finds the preview by name and stores the matching preview instance. If no name
            // matches, RefreshUIValues_Weapon does not run and the panels keep the previous
            // weapon's values.
            for (i = 0; i < equipment3DObjects_Weapons.Length; i++)
            {
                if (equipment3DObjects_Weapons[i].name.Equals(storeButtonController.prefabName))
                {
                    menuInstantiateWeapons_temp = menuInstantiateWeapons[i];
                    equipmentIndexCache = i;
                    RefreshUIValues_Weapon(weaponTemp);
                    break;
                }
            }

            // Closing the preview on every selection keeps it from showing another weapon's next
            // level.
            CloseUpgradeStats();

            // Requirements are met at or above the threshold. For example, 3 weapons bought
            // against a requirement of 5 is unmet.
            achieved_requirementWeapons = MenuManager.instance.GetWeaponsBoughtAmount() >= weaponTemp.requiredWeaponsNormalCurrency;
            achieved_requirementUpgrades = MenuManager.instance.GetTotalUpgradesBought() >= weaponTemp.requiredUpgrades;
            // A weapon is locked only when it is not owned and at least one requirement is unmet.
            if (!MenuManager.instance.GetWeaponBought(weaponTemp.weaponIndex) && (!achieved_requirementWeapons || !achieved_requirementUpgrades))
            {
                if (!tierStats.gameObject.activeInHierarchy)
                {
                    tierStats.gameObject.SetActive(true);
                }

                // A locked weapon cannot be bought with normal currency. Premium currency stays
                // allowed whenever the balance covers the price.
                buyButtons.normalCurrencyButton.interactable = false;

                buyButtons.premiumCurrencyButton.interactable = weaponTemp.weaponPricePremium <= MenuManager.instance.GetPremiumCurrencyAmount() ? true : false;

                // Builds counters such as "3/5" followed by the translated weapons title.
                tierStats.weapons.name.text = MenuManager.instance.GetWeaponsBoughtAmount().ToString() + '/' + weaponTemp.requiredWeaponsNormalCurrency + " " + weapons;
                tierStats.upgrades.name.text = MenuManager.instance.GetTotalUpgradesBought().ToString() + '/' + weaponTemp.requiredUpgrades + " " + upgrades;

                // The "bought weapon" row is always drawn as unmet here, because this branch runs
                // only for weapons that are not owned.
                tierStats.boughtWeapon.name.color = tierNegative;
                tierStats.boughtWeapon.checkbox.color = tierNegative;

                if (!achieved_requirementWeapons)
                {
                    tierStats.weapons.name.color = tierNegative;
                    tierStats.weapons.checkbox.color = tierNegative;
                    tierStats.weapons.checkbox.sprite = tierNegativeIcon;
                }
                else
                {
                    tierStats.weapons.name.color = tierPositive;
                    tierStats.weapons.checkbox.color = tierPositive;
                    tierStats.weapons.checkbox.sprite = tierPositiveIcon;
                }

                if (!achieved_requirementUpgrades)
                {
                    tierStats.upgrades.name.color = tierNegative;
                    tierStats.upgrades.checkbox.color = tierNegative;
                    tierStats.upgrades.checkbox.sprite = tierNegativeIcon;
                }
                else
                {
                    tierStats.upgrades.name.color = tierPositive;
                    tierStats.upgrades.checkbox.color = tierPositive;
                    tierStats.upgrades.checkbox.sprite = tierPositiveIcon;
                }
            }
            else
            {
                if (tierStats.gameObject.activeInHierarchy)
                {
                    tierStats.gameObject.SetActive(false);
                }

                // A button is usable when the price is at most the balance. A price of 500 with a
                // balance of 499 disables it.
                buyButtons.normalCurrencyButton.interactable = weaponTemp.weaponPriceNormal <= MenuManager.instance.GetNormalCurrencyAmount() ? true : false;

                buyButtons.premiumCurrencyButton.interactable = weaponTemp.weaponPricePremium <= MenuManager.instance.GetPremiumCurrencyAmount() ? true : false;
            }

            // Browsing starts from the applied skin, and the arrow listeners are rebound so they
            // step through this weapon's skins.
            skinIndexCache = MenuManager.instance.GetWeaponCurrentSkinIndex(weaponTemp.weaponIndex);
            buyButtons.previousSkinButton.onClick.RemoveAllListeners();
            buyButtons.previousSkinButton.onClick.AddListener(delegate { ClickEvent_Skin_Previous(weaponTemp2); });

            buyButtons.nextSkinButton.onClick.RemoveAllListeners();
            buyButtons.nextSkinButton.onClick.AddListener(delegate { ClickEvent_Skin_Next(weaponTemp2); });
        }

        /// <summary>
        /// Handles an item selection. The buy buttons are enabled by affordability before the panel
        /// is refreshed, and the refresh runs only when a preview named like the button's prefab is
        /// found.
        /// </summary>
        private void ClickEvent_StoreButton_Item(StoreButtonController storeButtonController, ItemsProperties itemTemp)
        {
            MenuManager.instance.Play_SFX_Button();

            TurnOffEvery3D_Items();
            Reset3DRotation_Items();

            buyButtons.normalCurrencyButton.interactable = itemTemp.priceNormal <= MenuManager.instance.GetNormalCurrencyAmount() ? true : false;

            buyButtons.premiumCurrencyButton.interactable = itemTemp.pricePremium <= MenuManager.instance.GetPremiumCurrencyAmount() ? true : false;

            for (i = 0; i < equipment3DObjects_Items.Length; i++)
            {
                if (equipment3DObjects_Items[i].name.Equals(storeButtonController.prefabName))
                {
                    RefreshUIValues_Item(itemTemp);
                    break;
                }
            }
        }

        /// <summary>
        /// MenuManager performs the purchase first. The panel refresh then reads the new ownership,
        /// and the top bar shows the new balances.
        /// </summary>
        private void ClickEvent_BuyNormalCurrency_Weapon(WeaponInventory weaponTemp)
        {
            MenuManager.instance.Play_SFX_Button();
            MenuManager.instance.BuyWeaponNormalCurrency(weaponTemp.weaponIndex);

            RefreshUIValues_Weapon(weaponTemp);
            MenuManager.instance.RefreshTopBarValues();
        }

        private void ClickEvent_BuyPremiumCurrency_Weapon(WeaponInventory weaponTemp)
        {
            MenuManager.instance.Play_SFX_Button();
            MenuManager.instance.BuyWeaponPremiumCurrency(weaponTemp.weaponIndex);

            RefreshUIValues_Weapon(weaponTemp);
            MenuManager.instance.RefreshTopBarValues();
        }

        private void ClickEvent_BuyNormalCurrency_Item(ItemsProperties itemTemp)
        {
            MenuManager.instance.Play_SFX_Button();
            MenuManager.instance.BuyItemNormalCurrency(itemTemp.index);

            RefreshUIValues_Item(itemTemp);
            MenuManager.instance.RefreshTopBarValues();
        }

        private void ClickEvent_BuyPremiumCurrency_Item(ItemsProperties itemTemp)
        {
            MenuManager.instance.Play_SFX_Button();
            MenuManager.instance.BuyItemPremiumCurrency(itemTemp.index);

            RefreshUIValues_Item(itemTemp);
            MenuManager.instance.RefreshTopBarValues();
        }

        /// <summary>
        /// Passes the whole item to MenuManager. No panel or top bar refresh happens in this
        /// handler.
        /// </summary>
        private void ClickEvent_BuyWithAd_Item(ItemsProperties itemTemp)
        {
            MenuManager.instance.Play_SFX_Button();
            MenuManager.instance.BuyItemWatchAd(itemTemp);
        }

        /// <summary>
        /// The preview is filled before it is opened, so it never shows stale values.
        /// </summary>
        private void ClickEvent_WeaponUpgradeButton(WeaponInventory weaponTemp)
        {
            MenuManager.instance.Play_SFX_Button();

            RefreshUIValues_Weapon_Upgrades(weaponTemp);
            OpenUpgradeStats(weaponTemp);
        }

        private void ClickEvent_WeaponUpgradeCloseButton()
        {
            MenuManager.instance.Play_SFX_Button();
            CloseUpgradeStats();
        }

        /// <summary>
        /// RefreshUIValues_Weapon runs first and moves weaponUpgradesTemp to the new level. The
        /// next preview is then compared against the level just bought.
        /// </summary>
        private void ClickEvent_BuyUpgrade_NormalCurrency(WeaponInventory weaponTemp)
        {
            MenuManager.instance.Play_SFX_Button();
            MenuManager.instance.BuyWeaponUpgradeNormalCurrency(weaponTemp.weaponIndex);

            MenuManager.instance.RefreshTopBarValues();
            RefreshUIValues_Weapon(weaponTemp);
            RefreshUIValues_Weapon_Upgrades(weaponTemp);
        }

        private void ClickEvent_BuyUpgrade_PremiumCurrency(WeaponInventory weaponTemp)
        {
            MenuManager.instance.Play_SFX_Button();
            MenuManager.instance.BuyWeaponUpgradePremiumCurrency(weaponTemp.weaponIndex);

            MenuManager.instance.RefreshTopBarValues();
            RefreshUIValues_Weapon(weaponTemp);
            RefreshUIValues_Weapon_Upgrades(weaponTemp);
        }

        /// <summary>
        /// After the purchase the full refresh previews the applied skin again, while
        /// skinIndexCache still holds the skin that was bought.
        /// </summary>
        private void ClickEvent_BuySkin_NormalCurrency(WeaponInventory weaponTemp, int skinIndex)
        {
            MenuManager.instance.Play_SFX_Button();
            MenuManager.instance.BuyWeaponSkinNormalCurrency(weaponTemp.weaponIndex, skinIndex);

            RefreshUIValues_Weapon(weaponTemp);
        }

        private void ClickEvent_BuySkin_PremiumCurrency(WeaponInventory weaponTemp, int skinIndex)
        {
            MenuManager.instance.Play_SFX_Button();
            MenuManager.instance.BuyWeaponSkinPremiumCurrency(weaponTemp.weaponIndex, skinIndex);

            RefreshUIValues_Weapon(weaponTemp);
        }

        /// <summary>
        /// Saves the skin being browsed as the weapon's current skin, then refreshes so the apply
        /// button hides for it.
        /// </summary>
        private void ClickEvent_Skin_Apply(WeaponInventory weaponTemp)
        {
            MenuManager.instance.Play_SFX_Button();
            MenuManager.instance.SetWeaponCurrentSkin(weaponTemp.weaponIndex, skinIndexCache);

            RefreshUIValues_Weapon(weaponTemp);
        }

        private void ClickEvent_Skin_Previous(WeaponInventory weaponTemp)
        {
            MenuManager.instance.Play_SFX_Button();

            // The step is clamped to the list, so with 3 skins, previous from 0 stays at 0 and
            // next from 2 stays at 2.
            skinIndexCache = Mathf.Clamp(skinIndexCache - 1, 0, weaponTemp.Skins.Count - 1);

            RefreshSkinNameAndButtons(weaponTemp, skinIndexCache, true);
        }

        /// <summary>
        /// Steps forward one skin and animates the material change. Ownership and prices are
        /// checked again for the new index.
        /// </summary>
        private void ClickEvent_Skin_Next(WeaponInventory weaponTemp)
        {
            MenuManager.instance.Play_SFX_Button();

            skinIndexCache = Mathf.Clamp(skinIndexCache + 1, 0, weaponTemp.Skins.Count - 1);

            RefreshSkinNameAndButtons(weaponTemp, skinIndexCache, true);
        }
    }
}
