using UnityEngine;
using UnityEngine.UI;

namespace DraveZo
{
    /// <summary>
    /// A weapon button of the inventory select panel.
    /// </summary>
    public class InventoryButtonController : MonoBehaviour
    {
        #region references

        [Header("References")]
        [SerializeField] private Button _button;
        [SerializeField] Image iconImage;

        [HideInInspector]
        public Button button
        {
            get
            {
                return _button;
            }
        }

        Transform myTransform;
        #endregion

        void Awake()
        {
            myTransform = transform;
        }

        public void SetInventoryButton(Sprite icon)
        {
            iconImage.sprite = icon;
            iconImage.enabled = icon != null;
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (myTransform == null) myTransform = transform;
            myTransform.SetParent(newParent, worldPositionStays);
        }
    }
}
