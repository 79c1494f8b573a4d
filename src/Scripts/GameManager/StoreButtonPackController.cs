using UnityEngine;
using UnityEngine.UI;

namespace DraveZo
{
    public class StoreButtonPackController : MonoBehaviour
    {
        #region references

        [Header("References")]
        [SerializeField] private Button _button;
        [SerializeField] Image iconImage;
        [SerializeField] Text nameText;
        [SerializeField] Text sizeText;
        [SerializeField] Text priceText;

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

        public void SetButton(Sprite icon, string packName, string packSize, string packPrice)
        {
            iconImage.sprite = icon;
            nameText.text = packName;
            sizeText.text = packSize;
            priceText.text = packPrice;
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (myTransform == null) myTransform = transform;
            myTransform.SetParent(newParent, worldPositionStays);
        }
    }
}
