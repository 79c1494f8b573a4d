/*
 * Shows a purchase confirmation for one store item with a quantity the player can raise or lower.
 * SetPopUp must be called first: it stores the item index, the callback and the item looked up
 * from MenuManager, resets the quantity to 1 and makes the panel visible. AddItem and SubtractItem
 * change the quantity, refresh the price message and rebind the Yes button. Yes passes the item
 * index and the current quantity to the callback and then closes the panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

namespace DraveZo
{
    public class ItemConfirmationPopUp : MonoBehaviour
    {
        /// <summary>
        /// Child object that holds the visible panel; its active state is the popup's open state.
        /// </summary>
        [SerializeField] private GameObject MyChild;
        
        [SerializeField] private Button buttonNo;
        [SerializeField] private Button buttonYes;
        [SerializeField] private Button buttonBg;
        [SerializeField] private Button buttonAdd;
        [SerializeField] private Button buttonSubtract;

        [SerializeField] private Text buttonNoText;
        [SerializeField] private Text buttonYesText;
        [SerializeField] private Text title;
        [SerializeField] private Text message;
        [SerializeField] private Text quantityText;
        /// <summary>
        /// Chosen amount, kept at 1 or more by SetPopUp and SubtractItem.
        /// </summary>
        private int quantity;

        /// <summary>
        /// Item index from SetPopUp, used again each time the Yes button is rebound.
        /// </summary>
        private int parameterValueTemp;
        private ItemsProperties selectedItem;
        private System.Action<int, int> ConfirmEventButtonYes;

        private void Awake()
        {
        }

        void Start()
        {
            // The No button only closes the panel, so the confirm callback is never called.
            buttonNo.onClick.AddListener(() =>
            {
                ClosePopUp();
            });

            buttonAdd.onClick.AddListener(() =>
            {
                AddItem();
            });

            buttonSubtract.onClick.AddListener(() =>
            {
                SubtractItem();
            });

            // Translation keys are turned to upper case through TextController.
            TextController.instance.TranslateAndWriteText(buttonNoText, "titleNo", TextController.ChangeCase.Upper);
            TextController.instance.TranslateAndWriteText(buttonYesText, "titleYes", TextController.ChangeCase.Upper);
        }

        private void OpenPopUp()
        {
            MyChild.SetActive(true);
        }

        public void AddItem()
        {
            quantity++;
            quantityText.text = quantity.ToString();
            SetMessage();
            SetButtonYes(ConfirmEventButtonYes, parameterValueTemp, quantity);
        }

        public void SubtractItem()
        {
            // The quantity cannot drop below 1: 3 becomes 2, and 1 stays 1.
            quantity = quantity > 1 ? quantity - 1 : 1;
            quantityText.text = quantity.ToString();
            SetMessage();
            SetButtonYes(ConfirmEventButtonYes, parameterValueTemp, quantity);
        }

        public void SetPopUp(string newTitle, System.Action<int, int> confirmEvent, int parameterValue)
        {
            title.text = newTitle;

            // Each opening starts again at a quantity of 1, whatever was chosen last time.
            quantity = 1;
            quantityText.text = quantity.ToString();

            ConfirmEventButtonYes = confirmEvent;

            parameterValueTemp = parameterValue;
            // SetMessage reads the name and prices from this item, so it must be set before the
            // message is built.
            selectedItem = MenuManager.instance.GetItems(parameterValue);

            SetMessage();
            SetButtonYes(confirmEvent, parameterValue, quantity);
            OpenPopUp();
        }

        private void SetMessage()
        {
            // The total is unit price × quantity, formatted "n0" (grouped, no decimals). For
            // example, 3 units at a normal price of 1500 show "3× NAME (4,500)". For any other
            // currency type the message is left unchanged.
            if (StoreController.instance.GetCurrencyType() == StoreController.CurrencyType.Normal)
            {
                message.text = quantity.ToString() + "× " + selectedItem.name.ToUpper() + " (" + (selectedItem.priceNormal * quantity).ToString("n0") + ")";
            }
            else if (StoreController.instance.GetCurrencyType() == StoreController.CurrencyType.Premium)
            {
                message.text = quantity.ToString() + "× " + selectedItem.name.ToUpper() + " (" + (selectedItem.pricePremium * quantity).ToString("n0") + ")";
            }
        }

        private void SetButtonYes(System.Action<int, int> confirmEvent, int parameterValue, int parameterValue2)
        {
            // Clearing first stops older bindings from stacking. The lambda captures the quantity
            // value at the moment of binding, which is why AddItem and SubtractItem call this
            // again. The callback runs before ClosePopUp, so it is called while the panel is still
            // open.
            buttonYes.onClick.RemoveAllListeners();
            buttonYes.onClick.AddListener(() =>
            {
                confirmEvent(parameterValue, parameterValue2);
            });
            buttonYes.onClick.AddListener(() =>
            {
                ClosePopUp();
            });
        }

        public void ButtonYesAction()
        {
            // Sends synthetic pointer-enter and click events to the Yes button, so it fires the
            // same bound listeners as a real click.
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            ExecuteEvents.Execute(buttonYes.gameObject, eventData, ExecuteEvents.pointerEnterHandler);
            ExecuteEvents.Execute(buttonYes.gameObject, eventData, ExecuteEvents.pointerClickHandler);
        }

        public void ClosePopUp()
        {
            // Unbinds Yes so that a later click cannot confirm an old item or quantity.
            buttonYes.onClick.RemoveAllListeners();
            MyChild.SetActive(false);
        }

        public bool GetPopUpActive()
        {
            return MyChild.activeSelf;
        }
    }
}
