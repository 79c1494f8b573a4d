/*
 * Builds the premium-currency store once at start, with one button per pack that MenuManager
 * reports. Each button is made from a prefab, filled with a sprite, name, formatted size and
 * price, and wired to buy its pack by index. The pack at bestDealIndex is then moved into its own
 * container. OpenStore and Close only switch the main store object on or off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DraveZo
{
    public class MenuStorePacksController : MonoBehaviour
    {
        [Header("Parameters")]
        [SerializeField] private int bestDealIndex;

        [Header("References")]
        [SerializeField] GameObject packButtonPrefab;
        [SerializeField] GameObject mainStoreObject;
        [SerializeField] Transform bestDealContainer;
        [SerializeField] Transform packagesContainer;
        [SerializeField] Transform externalContainer;
        [SerializeField] Text bestDeal;
        [SerializeField] Sprite[] packSprites;

        int i;
        /// <summary>
        /// Pack count read from MenuManager in Start; it sizes both arrays below.
        /// </summary>
        int packsLength;
        /// <summary>
        /// Next sprite to hand out; it stays on the last sprite once the array runs out.
        /// </summary>
        int spriteIteration = 0;

        GameObject[] packButtonsPool;
        StoreButtonPackController[] packButtonControllers;

        void Start()
        {
            packsLength = MenuManager.instance.GetCurrencyPremiumPacks();
            PopulatePackButtons();
            // The header text is set after the buttons are built.
            bestDeal.text = MenuManager.instance.TranslateAndChangeCase("titleBestDeal", TextController.ChangeCase.Upper);
        }

        void PopulatePackButtons()
        {
            packButtonsPool = new GameObject[packsLength];
            packButtonControllers = new StoreButtonPackController[packsLength];

            // The loop counter is the class field i, so after the loop it equals packsLength.
            for (i = 0; i < packsLength; i++)
            {
                // The button is created under externalContainer first, and its controller then
                // moves it to packagesContainer, keeping its local layout.
                packButtonsPool[i] = Instantiate(packButtonPrefab, externalContainer);
                packButtonControllers[i] = packButtonsPool[i].GetComponent<StoreButtonPackController>();

                // Load final container
                packButtonControllers[i].SetParent(packagesContainer, false);

                // Add button event
                packButtonControllers[i].button.onClick.RemoveAllListeners();

                packButtonControllers[i].SetButton(packSprites[spriteIteration], MenuManager.instance.GetCurrencyPremiumPackName(i), MenuManager.instance.GetCurrencyPremiumPackSize(i).ToString("n0"), MenuManager.instance.GetCurrencyPremiumPackPrice(i));
                // Packs past the end of packSprites reuse the last sprite: with 3 sprites and 5
                // packs the indexes run 0, 1, 2, 2, 2.
                spriteIteration = Mathf.Clamp(spriteIteration + 1, 0, packSprites.Length - 1);


                // A per-iteration copy is needed because the lambda would otherwise read the field
                // i when clicked, which by then holds packsLength.
                int i_temp = i;
                packButtonControllers[i].button.onClick.AddListener(() => { ClickEvent_BuyPack(i_temp); });
            }

            // bestDealIndex indexes the controller array, so it must be in 0 to packsLength-1.
            packButtonControllers[bestDealIndex].SetParent(bestDealContainer, false);
        }

        void ClickEvent_BuyPack(int packIndex)
        {
            MenuManager.instance.Play_SFX_Button();
            MenuManager.instance.BuyCurrencyPremiumPack(packIndex);
        }

        public void OpenStore()
        {
            if (!mainStoreObject.activeInHierarchy)
            {
                mainStoreObject.SetActive(true);
            }
        }

        public void Close()
        {
            if (mainStoreObject.activeInHierarchy)
            {
                mainStoreObject.SetActive(false);
            }
        }
    }
}
