using UnityEngine;
using UnityEngine.UI;

namespace DraveZo
{
    /// <summary>
    /// An item of the inventory select panel, with the quantity equipped and the buttons to equip one more or one less.
    /// </summary>
    public class InventoryItemButtonController : MonoBehaviour
    {
        #region references

        [Header("References")]
        [SerializeField] private Button _subtractButton;
        [SerializeField] private Button _addButton;
        [SerializeField] Image iconImage;
        [SerializeField] Text equippedQuantityText;

        [HideInInspector]
        public Button subtractButton
        {
            get
            {
                return _subtractButton;
            }
        }

        [HideInInspector]
        public Button addButton
        {
            get
            {
                return _addButton;
            }
        }

        Transform myTransform;
        #endregion

        void Awake()
        {
            myTransform = transform;
        }

        public void SetInventoryItemButton(Sprite icon, string equippedQuantity)
        {
            iconImage.sprite = icon;
            iconImage.enabled = icon != null;

            SetEquippedQuantity(equippedQuantity);
        }

        public void SetEquippedQuantity(string equippedQuantity)
        {
            equippedQuantityText.text = equippedQuantity;
        }

        // One less can be equipped
        public void SetSubtractObject(bool newState)
        {
            _subtractButton.interactable = newState;
            _subtractButton.gameObject.SetActive(newState);
        }

        // One more can be equipped
        public void SetAddObject(bool newState)
        {
            _addButton.interactable = newState;
            _addButton.gameObject.SetActive(newState);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (myTransform == null) myTransform = transform;
            myTransform.SetParent(newParent, worldPositionStays);
        }
    }
}
