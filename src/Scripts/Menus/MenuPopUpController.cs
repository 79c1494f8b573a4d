/*
 * Owns the menu's pop-up layer. Each pop-up prefab is instantiated lazily under one parent,
 * stretched to fill it, and its component is cached for the getters. A flag per pop-up records
 * that the instance exists; nothing here resets it, so each prefab is created at most once per
 * controller. The pop-up camera and the interface blocker are switched together, and the blocker
 * is held on while the camera is active. ClosePopUps and AIPopUpsInteraction walk the pop-ups in a
 * fixed priority order, act on the first one that is open and report whether any was handled.
 */
using UnityEngine;

public class MenuPopUpController : MonoBehaviour
{
    // Background
    [SerializeField]
    GameObject CameraPopUp;

    /// <summary>
    /// Enabled together with the pop-up camera; SetInterfaceBlockerActive keeps it on whenever
    /// CameraPopUp is active.
    /// </summary>
    [SerializeField]
    GameObject InterfaceBlocker;

    /// <summary>
    /// Parent of every instantiated pop-up; InstantiateGeneral resets each one's offsets, position
    /// and scale relative to it.
    /// </summary>
    [SerializeField]
    Transform ParentPopUp;

    // PopUp Prefabs
    [SerializeField]
    GameObject MenuXpPopUpPrefab;

    [SerializeField]
    GameObject MenuDailyRewardPrefab;

    [SerializeField]
    GameObject MenuWeaponBuyNoticePrefab;

    [SerializeField]
    GameObject MenuPurchasePrefab;

    [SerializeField]
    GameObject MenuPurchaseSkinPrefab;

    [SerializeField]
    GameObject MenuSpecialSalePrefab;

    [SerializeField]
    GameObject CurrencyPremiumPopUpPrefab;

    [SerializeField]
    GameObject MenuRewardEquippablePopUpPrefab;

    [SerializeField]
    GameObject MenuReceivedEquippablePopUpPrefab;

    // PopUp Childers
    bool menuXpPopUpActive = false;

    bool menuDailyRewardActive = false;

    bool menuWeaponBuyNoticeActive = false;

    bool menuPurchaseActive = false;

    bool menuPurchaseSkinActive = false;

    /// <summary>
    /// Mirrors the last state passed to SetCameraActive and is exposed read-only through
    /// cameraActive; it does not change if CameraPopUp is toggled by other code.
    /// </summary>
    bool _cameraActive = false;

    bool menuSpecialSaleActive = false;

    bool currencyPremiumPopUpActive = false;

    bool menuRewardEquippablePopUpActive = false;

    bool menuReceivedEquippablePopUpActive = false;

    // Temporals Prefabs
    GameObject PrefabTemp;

    /// <summary>
    /// Scratch fields shared with the Instantiate methods, which read PrefabTemp right after
    /// InstantiateGeneral returns and before another instantiation overwrites it.
    /// </summary>
    RectTransform prefabRectTransform;

    // PopUp Scripts
    MenuXpPopUp menuXpPopUp;

    MenuDailyReward menuDailyReward;

    MenuWeaponBuyNotice menuWeaponBuyNotice;

    MenuPurchasePopUp menuPurchase;

    DraveZo.MenuPurchaseSkinPopUp menuPurchaseSkin;

    MenuSpecialSalePopUp menuSpecialSalePopUp;

    CurrencyPremiumPopUp currencyPremiumPopUp;

    MenuRewardEquippablePopUp menuRewardEquippablePopUp;

    MenuReceivedEquippablePopUp menuReceivedEquippablePopUp;

    public bool cameraActive { get { return _cameraActive; } }

    /// <summary>
    /// Order inside SetCameraActive leaves both the camera and the blocker off at start, because
    /// the camera is already off when the blocker is evaluated.
    /// </summary>
    private void Awake()
    {
        SetCameraActive(false);
    }

    // Instantiate Section
    void InstantiateGeneral(GameObject obj)
    {
        // Zero offsets stretch the RectTransform to its anchors, which fills ParentPopUp when the
        // prefab's anchors span it; position and scale are reset so that the prefab's saved values
        // do not carry over.
        PrefabTemp = Instantiate(obj, ParentPopUp);

        prefabRectTransform = PrefabTemp.GetComponent<RectTransform>();

        prefabRectTransform.offsetMax = Vector2.zero;

        prefabRectTransform.offsetMin = Vector2.zero;
        
        prefabRectTransform.localPosition = Vector3.zero;

        PrefabTemp.gameObject.transform.localScale = Vector3.one;
    }

    public void InstantiateMenuXpPopUp()
    {
        // Once the flag is set, repeat calls do nothing, so callers may call this before every
        // use; each Instantiate method below follows the same pattern.
        if (!menuXpPopUpActive)
        {
            InstantiateGeneral(MenuXpPopUpPrefab);

            menuXpPopUp = PrefabTemp.GetComponent<MenuXpPopUp>();

            menuXpPopUpActive = true;
        }
    }

    public void InstantiateDailyReward()
    {
        if (!menuDailyRewardActive)
        {
            InstantiateGeneral(MenuDailyRewardPrefab);

            menuDailyReward = PrefabTemp.GetComponent<MenuDailyReward>();

            menuDailyRewardActive = true;
        }
    }

    public void InstantiateWeaponBuyNotice()
    {
        if (!menuWeaponBuyNoticeActive)
        {
            InstantiateGeneral(MenuWeaponBuyNoticePrefab);

            menuWeaponBuyNotice = PrefabTemp.GetComponent<MenuWeaponBuyNotice>();

            menuWeaponBuyNoticeActive = true;
        }
    }

    public void InstantiatePurchase()
    {
        if (!menuPurchaseActive)
        {
            InstantiateGeneral(MenuPurchasePrefab);

            menuPurchase = PrefabTemp.GetComponent<MenuPurchasePopUp>();

            menuPurchaseActive = true;
        }
    }

    public void InstantiatePurchaseSkin()
    {
        if (!menuPurchaseSkinActive)
        {
            InstantiateGeneral(MenuPurchaseSkinPrefab);

            menuPurchaseSkin = PrefabTemp.GetComponent<DraveZo.MenuPurchaseSkinPopUp>();

            menuPurchaseSkinActive = true;
        }
    }

    public void InstantiateSpecialSale()
    {
        if (!menuSpecialSaleActive)
        {
            InstantiateGeneral(MenuSpecialSalePrefab);

            menuSpecialSalePopUp = PrefabTemp.GetComponent<MenuSpecialSalePopUp>();

            menuSpecialSaleActive = true;
        }
    }

    public void InstantiateCurrencyPremium()
    {
        if(!currencyPremiumPopUpActive)
        {
            InstantiateGeneral(CurrencyPremiumPopUpPrefab);

            currencyPremiumPopUp = PrefabTemp.GetComponent<CurrencyPremiumPopUp>();

            currencyPremiumPopUpActive = true;
        }
    }

    public void InstantiateMenuRewardEquippablePopUp()
    {
        if(!menuRewardEquippablePopUpActive)
        {
            InstantiateGeneral(MenuRewardEquippablePopUpPrefab);

            menuRewardEquippablePopUp = PrefabTemp.GetComponent<MenuRewardEquippablePopUp>();

            menuRewardEquippablePopUpActive = true;
        }
    }

    public void InstantiateMenuReceivedEquippablePopUp()
    {
        if(!menuReceivedEquippablePopUpActive)
        {
            InstantiateGeneral(MenuReceivedEquippablePopUpPrefab);

            menuReceivedEquippablePopUp = PrefabTemp.GetComponent<MenuReceivedEquippablePopUp>();

            menuReceivedEquippablePopUpActive = true;
        }
    }

    // Get PopUps

    public MenuXpPopUp GetMenuXpPopUp()
    {
        // Plain getters return null until the matching Instantiate method has run; only the
        // currency-premium getter and the two equippable properties create on demand.
        return menuXpPopUp;
    }

    public MenuDailyReward GetMenuDailyReward()
    {
        return menuDailyReward;
    }

    public MenuWeaponBuyNotice GetMenuWeaponBuyNotice()
    {
        return menuWeaponBuyNotice;
    }

    public MenuPurchasePopUp GetMenuPurchase()
    {
        return menuPurchase;
    }

    public DraveZo.MenuPurchaseSkinPopUp GetMenuPurchaseSkin()
    {
        return menuPurchaseSkin;
    }

    public MenuSpecialSalePopUp GetMenuSpecialSalePopUp()
    {
        return menuSpecialSalePopUp;
    }

    /// <summary>
    /// Creates the pop-up on the first request, so callers get an instance without calling
    /// InstantiateCurrencyPremium themselves.
    /// </summary>
    public CurrencyPremiumPopUp GetCurrencyPremiumPopUp()
    {
        if (!currencyPremiumPopUp)
        {
            InstantiateCurrencyPremium();
        }

        return currencyPremiumPopUp;
    }

    /// <summary>
    /// Returns the cached field without creating anything; the close and AI walks use it after
    /// checking the flag, so testing for an open pop-up never instantiates one.
    /// </summary>
    CurrencyPremiumPopUp GetCurrencyPremiumPopUpLocal()
    {
        return currencyPremiumPopUp;
    }

    /// <summary>
    /// Despite its name this is a property; on first access its getter instantiates the pop-up the
    /// same way GetCurrencyPremiumPopUp does.
    /// </summary>
    public MenuRewardEquippablePopUp GetMenuRewardEquippablePopUp
    {
        get
        {
            if (!menuRewardEquippablePopUp)
            {
                InstantiateMenuRewardEquippablePopUp();
            }

            return menuRewardEquippablePopUp;
        }
    }

    /// <summary>
    /// Property with the same create-on-first-access getter, for the received-equippable pop-up.
    /// </summary>
    public MenuReceivedEquippablePopUp GetMenuReceivedEquippablePopUp
    {
        get
        {
            if (!menuReceivedEquippablePopUp)
            {
                InstantiateMenuReceivedEquippablePopUp();
            }

            return menuReceivedEquippablePopUp;
        }
    }

    // General Information from PopUpMenu

    public void SetCameraActive(bool newState)
    {
        // The camera must be switched before SetInterfaceBlockerActive runs, because that method
        // reads CameraPopUp.activeSelf: with true the blocker comes on, and with false it follows
        // newState and goes off.
        CameraPopUp.SetActive(newState);

        SetInterfaceBlockerActive(newState);

        _cameraActive = newState;
    }

    /// <summary>
    /// Callers can turn the blocker on by itself, but a request to turn it off is overridden while
    /// the camera is on: SetInterfaceBlockerActive(false) with the camera active still leaves the
    /// blocker enabled.
    /// </summary>
    public void SetInterfaceBlockerActive(bool newState)
    {
        // Si la cámara para PopUps está activa, el bloqueo es TRUE por defecto
        if (CameraPopUp.activeSelf)
            newState = true;

        InterfaceBlocker.SetActive(newState);
    }

    /// <summary>
    /// Each check tests the created flag before calling a getter, so pop-ups that were never
    /// instantiated are skipped without being created; returning true tells the caller that a
    /// pop-up was consumed.
    /// </summary>
    public bool ClosePopUps()
    {
        if (menuXpPopUpActive && GetMenuXpPopUp().GetMyChildActive())
        {
            GetMenuXpPopUp().ClosePopUp();

            return true;
        }

        // The daily reward is dismissed through SkipAction instead of a plain close.
        if (menuDailyRewardActive && GetMenuDailyReward().GetPopUpActive())
        {
            GetMenuDailyReward().SkipAction();

            return true;
        }

        if (menuWeaponBuyNoticeActive && GetMenuWeaponBuyNotice().GetPopUpActive())
        {
            GetMenuWeaponBuyNotice().ClosePopUp();

            return true;
        }

        // An open purchase pop-up is cancelled, never bought, on this path.
        if (menuPurchaseActive && GetMenuPurchase().GetPopUpActive())
        {
            GetMenuPurchase().ButtonCancel();

            return true;
        }

        if (menuSpecialSaleActive && GetMenuSpecialSalePopUp().GetPopUpActive())
        {
            GetMenuSpecialSalePopUp().ClosePopUp();

            return true;
        }

        if (currencyPremiumPopUpActive && GetCurrencyPremiumPopUpLocal().GetPopUpActive())
        {
            GetCurrencyPremiumPopUpLocal().ClosePopUp();

            return true;
        }

        if (menuRewardEquippablePopUpActive && GetMenuRewardEquippablePopUp.GetPopUpActive())
        {
            GetMenuRewardEquippablePopUp.Close();

            return true;
        }

        // The equipment pop-up is owned by MenuUIController; hiding it also turns the character
        // model back on.
        if (MasterController.instance.MenuUIController.GetEquipmentPopUpActive())
        {
            MasterController.instance.MenuUIController.HideEquipmentPopUp();

            MasterController.instance.MenuUIController.SetModelCharActive(true);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Same first-open-wins walk as ClosePopUps, but several pop-ups get their affirmative action
    /// here: watching a video on the daily reward, buying in the purchase pop-up and confirming
    /// both equippable pop-ups. The weapon-buy notice is not handled in this walk, while the
    /// purchase confirmation is.
    /// </summary>
    public bool AIPopUpsInteraction()
    {
        if (menuXpPopUpActive && GetMenuXpPopUp().GetMyChildActive())
        {
            GetMenuXpPopUp().ClosePopUp();

            return true;
        }

        if (menuDailyRewardActive && GetMenuDailyReward().GetPopUpActive())
        {
            GetMenuDailyReward().WatchAVideo();

            return true;
        }

        if (menuPurchaseActive && GetMenuPurchase().GetPopUpActive())
        {
            GetMenuPurchase().ButtonBuy();

            return true;
        }

        if (menuSpecialSaleActive && GetMenuSpecialSalePopUp().GetPopUpActive())
        {
            GetMenuSpecialSalePopUp().ClosePopUp();

            return true;
        }

        if (currencyPremiumPopUpActive && GetCurrencyPremiumPopUpLocal().GetPopUpActive())
        {
            GetCurrencyPremiumPopUpLocal().ClosePopUp();

            return true;
        }

        if (menuRewardEquippablePopUpActive && GetMenuRewardEquippablePopUp.GetPopUpActive())
        {
            GetMenuRewardEquippablePopUp.ButtonConfirm();

            return true;
        }

        if (menuReceivedEquippablePopUpActive && GetMenuReceivedEquippablePopUp.GetPopUpActive())
        {
            GetMenuReceivedEquippablePopUp.ButtonConfirm();

            return true;
        }

        // The outer check tests the confirmation pop-up reference itself, so a missing instance is
        // skipped instead of read; GetPopUpActive is a property on that class.
        if (MasterController.instance.MenuUIController.GetMenuPurchaseConfirmationPopUp)
            if (MasterController.instance.MenuUIController.GetMenuPurchaseConfirmationPopUp.GetPopUpActive)
            {
                MasterController.instance.MenuUIController.GetMenuPurchaseConfirmationPopUp.ClosePopUp();

                return true;
            }

        if (MasterController.instance.MenuUIController.GetEquipmentPopUpActive())
        {
            MasterController.instance.MenuUIController.HideEquipmentPopUp();

            MasterController.instance.MenuUIController.SetModelCharActive(true);

            return true;
        }

        return false;
    }
}
