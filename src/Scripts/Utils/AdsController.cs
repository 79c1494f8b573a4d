using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DraveZo;
using RewardedAds;

//Rewarded videos: shows an ad through the ad network and grants its reward once the ad is watched to the end
public class AdsController : MonoBehaviour
{
    public static AdsController instance;

    #region Variables
    [SerializeField] private string publisherId = "YOUR_PUBLISHER_ID";
    [SerializeField] private string rewardedPlacement = "rewarded_video";
    [SerializeField] private bool testMode;

    //The adrenaline shot: watched on the continue screen it revives the player
    [SerializeField] private string adrenalineItemKey = "eawEeVATxPA8";
    //The pack an ad gives for free premium currency
    [SerializeField] private string freeCurrencyPremiumPackKey = "IdbAPHlkMznh";
    #endregion

    #region LifeSpan
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        RewardedVideoNetwork.Start(publisherId, testMode);
        RewardedVideoNetwork.Fetch(rewardedPlacement);
    }

    public void DeleteGameObject()
    {
        Destroy(gameObject);
    }
    #endregion

    #region Show Ads
    public bool AdIsReady()
    {
        return RewardedVideoNetwork.IsAvailable(rewardedPlacement);
    }

    public void ShowRewardedAd(ItemsProperties item)
    {
        if (item == null || !AdIsReady())
        {
            return;
        }

        ShowAd(result =>
        {
            if (result == AdResult.Completed)
            {
                RewardItem(item);
            }
        });
    }

    public void ShowRewardedAd(PacksProperties pack)
    {
        if (pack == null || !AdIsReady())
        {
            return;
        }

        ShowAd(result =>
        {
            if (result == AdResult.Completed)
            {
                RewardPack(pack);
            }
        });
    }

    void ShowAd(Action<AdResult> onFinished)
    {
        //The game is silent while the video plays
        if (SoundController.instance)
        {
            SoundController.instance.ShowingAd(true);
        }
        RewardedVideoNetwork.Show(rewardedPlacement, result =>
        {
            if (SoundController.instance)
            {
                SoundController.instance.ShowingAd(false);
            }
            RewardedVideoNetwork.Fetch(rewardedPlacement);
            onFinished(result);
        });
    }
    #endregion

    #region Rewards
    void RewardItem(ItemsProperties item)
    {
        AnalyticsController.instance.Event_WatchedAd(SceneManager.GetActiveScene().name, item.key);

        //Continue screen: the video revives the player, as paying the diamond does
        if (item.key == adrenalineItemKey && MasterController.instance && MasterController.instance.UIController
            && MasterController.instance.UIController.GetContinueScreenActive())
        {
            MasterController.instance.UIController.HideContinueScreen();
            MasterController.instance.GameController.AdrenalineRevival();
            return;
        }

        //Store: one item for one video
        int newQuantity = InventoryController.instance.GetItemQuantityOnInventory(item) + 1;
        if (item.maxOnInventory > 0)
        {
            newQuantity = Mathf.Clamp(newQuantity, 0, item.maxOnInventory);
        }
        InventoryController.instance.SetItemQuantityOnInventory(item, newQuantity);
        SavedDataController.instance.SaveGameData();

        if (MenuManager.instance)
        {
            item.quantityTemp = 1;
            MenuManager.instance.ShowReceivedEquippablePopUp(new List<StandardEquippableProperties> { item });
        }
        else if (MasterController.instance && MasterController.instance.MenuUIController)
        {
            MasterController.instance.MenuUIController.ItemPurchaseSuccessful(InventoryController.instance.items.IndexOf(item));
        }
    }

    void RewardPack(PacksProperties pack)
    {
        AnalyticsController.instance.Event_WatchedAd(SceneManager.GetActiveScene().name, GetPackDescription(pack));

        //Credits every element of the pack (and shows what was received where the pop-up exists)
        InventoryController.instance.PacksDatabaseHighlight(pack, false);
        InventoryController.instance.PacksDatabaseRewardHighlighted();

        if (!MenuManager.instance && MasterController.instance && MasterController.instance.MenuUIController)
        {
            //Old Menu hub: the free diamonds show the "+N" toast, whose animation counts the diamonds up
            if (pack.key == freeCurrencyPremiumPackKey)
            {
                MasterController.instance.MenuUIController.AnimateCurrencyPremiumAds();
            }
            else
            {
                MasterController.instance.MenuUIController.UpdateCurrencies();
            }
        }
    }

    string GetPackDescription(PacksProperties pack)
    {
        string description = string.Empty;
        for (int i = 0; i < pack.elements.Count; i++)
        {
            if (i > 0)
            {
                description += ", ";
            }
            description += pack.elements[i].equippableKey + " x" + pack.elements[i].quantity.ToString();
        }
        return description;
    }

    //Premium currency given by the free currency video
    public int GetRewardedCurrencyPremium()
    {
        PacksProperties pack = InventoryController.instance.packsDatabase.GetPack(freeCurrencyPremiumPackKey);
        int amount = 0;
        for (int i = 0; i < pack.elements.Count; i++)
        {
            if (pack.elements[i].equippableType == PacksPropertiesElement.EquippableType.Currency)
            {
                amount += pack.elements[i].quantity;
            }
        }
        return amount;
    }

    //A player who spends premium currency never stays without a token
    public void ReceiveOneTokenIfZero()
    {
        InventoryController.instance.RecoverOneTokenIfZero();
    }
    #endregion

    #region Debug
    //Shows a video without a reward
    public void AdTest()
    {
        Debug.Log("AdTest: ad ready = " + AdIsReady().ToString());
        if (AdIsReady())
        {
            ShowAd(result => Debug.Log("AdTest: " + result.ToString()));
        }
    }

    //Opens the ad network's test suite (networks and placements)
    public void HeyZapConfig()
    {
        Debug.Log("HeyZapConfig: publisher " + publisherId + ", placement " + rewardedPlacement);
        RewardedVideoNetwork.ShowTestSuite();
    }
    #endregion
}
