using UnityEngine;
using UnityEngine.UI;

namespace DraveZo
{
    public class StoreButtonController : MonoBehaviour
    {
        #region references

        [Header("References")]
        [SerializeField] private Button _button;
        [SerializeField] Image iconImage;
        [SerializeField] Text nameText;
        [SerializeField] GameObject TagObject;
        [SerializeField] Text tagText;

        [HideInInspector]
        public Button button
        {
            get
            {
                return _button;
            }
        }

        // Name of the 3D model shown when this button is selected
        private string _prefabName;
        public string prefabName
        {
            get
            {
                return _prefabName;
            }
        }

        Transform myTransform;
        #endregion

        void Awake()
        {
            myTransform = transform;
        }

        public void SetInventoryButton(Sprite icon, string buttonName, bool bought, string ownedLabel, string newPrefabName)
        {
            iconImage.sprite = icon;
            iconImage.enabled = icon != null;

            nameText.text = buttonName;
            tagText.text = ownedLabel;

            _prefabName = newPrefabName;

            SetTag(bought);
        }

        // The "owned" tag of a bought weapon
        public void SetTag(bool bought)
        {
            TagObject.SetActive(bought);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (myTransform == null) myTransform = transform;
            myTransform.SetParent(newParent, worldPositionStays);
        }
    }
}
