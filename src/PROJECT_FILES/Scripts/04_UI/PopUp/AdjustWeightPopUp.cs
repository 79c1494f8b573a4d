/*
 * Runs a pop-up that compares the equipped weight with the maximum and offers three choices: apply
 * one of two main/special weapon pairs suggested by MenuManager, or use the protein item. Start
 * localizes the fixed labels and wires the back button once. OpenPopUp must run every time the
 * pop-up is shown, because it rereads the weights, moves the maximum marker and rebinds every
 * option button. Each option handler applies its choice through MenuManager, refreshes the
 * equipment screen and then hides the pop-up through ClosePopUp.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DraveZo
{
    public class AdjustWeightPopUp : MonoBehaviour
    {
        /// <summary>
        /// Item key passed to GetItem, GetItemQuantityBought and AddEquippedItem for the protein
        /// option; it is used only as a lookup key.
        /// </summary>
        const string guirlProteinKey = "fOOYH59zA0bI";
        /// <summary>
        /// Scratch vector reused for the two label positions, so OpenPopUp resets it before each
        /// use.
        /// </summary>
        private Vector3 vector3Temp = Vector3.zero;

        [SerializeField]
        private GameObject MyChild; 
        [SerializeField]
        private Image barMax;
        [SerializeField]
        private Text maxText;
        [SerializeField]
        private Text maxValueText;
        [SerializeField]
        private Text totalValueText;
        [SerializeField]
        private Text titleText;
        [SerializeField]
        private Text buttonBackText;
        [SerializeField]
        private Button buttonBack;
        [SerializeField]
        private RectTransform barBgRT;
        [SerializeField]
        private RectTransform maxValueTextRT;
        [SerializeField]
        private RectTransform maxTextRT;

        /// <summary>
        /// Widgets and suggested weapon pair for the keep-main option; weaponsIndex.x is the main
        /// weapon index and weaponsIndex.y the special one, read as ints, where y of zero or less
        /// means no special weapon.
        /// </summary>
        [System.Serializable]
        public struct KeepMainWeapon
        {
            public Image mainWeaponIcon;
            public Image specialWeaponIcon;
            public Text mainWeaponWeightText;
            public Text specialWeaponWeightText;

            public Text buttonApplyText;
            public Button buttonApply;

            public Vector2 weaponsIndex;

            public GameObject Separator;
        }

        [SerializeField]
        private KeepMainWeapon keepMainWeapon;

        /// <summary>
        /// Same layout and index rules as KeepMainWeapon, filled from the keep-special suggestion.
        /// </summary>
        [System.Serializable]
        public struct KeepSpecialWeapon
        {
            public Image mainWeaponIcon;
            public Image specialWeaponIcon;
            public Text mainWeaponWeightText;
            public Text specialWeaponWeightText;

            public Text buttonApplyText;
            public Button buttonApply;

            public Vector2 weaponsIndex;

            public GameObject Separator;
        }

        [SerializeField]
        private KeepSpecialWeapon keepSpecialWeapon;

        [System.Serializable]
        public struct UseGuirlProtein
        {
            public Image guirlProteinIcon;
            public Text guirlProteinText;

            public Text buttonApplyText;
            public Button buttonApply;
        }

        [SerializeField]
        private UseGuirlProtein useGuirlProtein;

        [SerializeField]
        private GameObject KeepMainWeaponObj;
        [SerializeField]
        private GameObject KeepSpecialWeaponObj;

        private void Start()
        {
            titleText.text = TextController.instance.TranslateAndChangeCase("titleAdjustWeight", TextController.ChangeCase.Upper);
            maxText.text = TextController.instance.TranslateAndChangeCase("titleMaximum", TextController.ChangeCase.Upper);

            // Added only once in Start, so the back button never stacks handlers.
            buttonBack.onClick.AddListener(() => ClosePopUp());
        }

        public void OpenPopUp()
        {
            maxValueText.text = MenuManager.instance.GetMaxWeight().ToString();
            // The quotient is read back through fillAmount below, and Unity clamps fillAmount to
            // 0..1, so the marker never leaves the bar.
            barMax.fillAmount = MenuManager.instance.GetMaxWeight() / MenuManager.instance.GetWeightOfEquipped();
            vector3Temp = Vector3.zero;
            // Marker position follows the fill: a fill of 0.625 on a bar 400 wide puts the value
            // label at x 250 and the Maximum label at 240.
            vector3Temp.x = barBgRT.rect.size.x * barMax.fillAmount;
            maxValueTextRT.anchoredPosition3D = vector3Temp;
            vector3Temp.x -= 10;
            maxTextRT.anchoredPosition3D = vector3Temp;

            totalValueText.text = MenuManager.instance.GetWeightOfEquipped().ToString();

            MyChild.SetActive(true);


            // Keep the main weapon
            keepMainWeapon.weaponsIndex = MenuManager.instance.AjustWeightKeepMainWeapon();
            // Listeners are cleared before binding so that repeated opens leave only one handler
            // per button.
            keepMainWeapon.buttonApply.onClick.RemoveAllListeners();
            keepMainWeapon.buttonApply.onClick.AddListener(() => KeepMainWeaponProcedure());
            keepMainWeapon.buttonApplyText.text = TextController.instance.TranslateAndChangeCase("titleSelect", TextController.ChangeCase.Upper);

            keepMainWeapon.mainWeaponIcon.sprite = MenuManager.instance.GetWeaponIcon((int)keepMainWeapon.weaponsIndex.x);
            // A special index of zero or less hides the icon instead of looking up a sprite.
            if ((int)keepMainWeapon.weaponsIndex.y > 0)
            {
                keepMainWeapon.specialWeaponIcon.enabled = true;
                keepMainWeapon.specialWeaponIcon.sprite = MenuManager.instance.GetWeaponIcon((int)keepMainWeapon.weaponsIndex.y);
            }
            else
                keepMainWeapon.specialWeaponIcon.enabled = false;

            // Keep the special weapon
            keepSpecialWeapon.weaponsIndex = MenuManager.instance.AjustWeightKeepSpecialWeapon();
            keepSpecialWeapon.buttonApply.onClick.RemoveAllListeners();
            keepSpecialWeapon.buttonApply.onClick.AddListener(() => KeepSpecialWeaponProcedure());
            keepSpecialWeapon.buttonApplyText.text = TextController.instance.TranslateAndChangeCase("titleSelect", TextController.ChangeCase.Upper);

            keepSpecialWeapon.mainWeaponIcon.sprite = MenuManager.instance.GetWeaponIcon((int)keepSpecialWeapon.weaponsIndex.x);
            if ((int)keepSpecialWeapon.weaponsIndex.y > 0)
            {
                keepSpecialWeapon.specialWeaponIcon.enabled = true;
                keepSpecialWeapon.specialWeaponIcon.sprite = MenuManager.instance.GetWeaponIcon((int)keepSpecialWeapon.weaponsIndex.y);
            }
            else
                keepSpecialWeapon.specialWeaponIcon.enabled = false;

            // When both suggestions give the same pair, the second option would repeat the first,
            // so its row, separator and button are hidden.
            if (keepMainWeapon.weaponsIndex == keepSpecialWeapon.weaponsIndex)
            {
                KeepSpecialWeaponObj.SetActive(false);
                keepSpecialWeapon.Separator.SetActive(false);
                keepSpecialWeapon.buttonApply.gameObject.SetActive(false);
            }
            else
            {
                KeepSpecialWeaponObj.SetActive(true);
                keepSpecialWeapon.Separator.SetActive(true);
                keepSpecialWeapon.buttonApply.gameObject.SetActive(true);
            }

            // The protein option is rebound on every open like the weapon options.
            useGuirlProtein.guirlProteinIcon.sprite = MenuManager.instance.GetItem(guirlProteinKey).icon;
            useGuirlProtein.guirlProteinText.text = TextController.instance.TranslateAndChangeCase("messageItem8", TextController.ChangeCase.Upper);

            useGuirlProtein.buttonApply.onClick.RemoveAllListeners();
            useGuirlProtein.buttonApply.onClick.AddListener(() => GuirlProteinProcedure());
            useGuirlProtein.buttonApplyText.text = TextController.instance.TranslateAndChangeCase("titleSelect", TextController.ChangeCase.Upper);
        }

        public void KeepMainWeaponProcedure()
        {
            MenuManager.instance.SetMainWeapon((int)keepMainWeapon.weaponsIndex.x);
            // Mirrors the icon rule in OpenPopUp: no positive special index means the special slot
            // is emptied.
            if ((int)keepMainWeapon.weaponsIndex.y > 0)
                MenuManager.instance.SetSpecialWeapon((int)keepMainWeapon.weaponsIndex.y);
            else
                MenuManager.instance.UnequipSpecialWeapon();

            // The equipment screen is refreshed before closing so it shows the new loadout.
            MenuManager.instance.RefreshEquipmentScreen();
            ClosePopUp();
        }

        public void KeepSpecialWeaponProcedure()
        {
            // Applies the pair stored in keepSpecialWeapon during the last OpenPopUp, with the
            // same special-slot rule as KeepMainWeaponProcedure.
            MenuManager.instance.SetMainWeapon((int)keepSpecialWeapon.weaponsIndex.x);
            if ((int)keepSpecialWeapon.weaponsIndex.y > 0)
                MenuManager.instance.SetSpecialWeapon((int)keepSpecialWeapon.weaponsIndex.y);
            else
                MenuManager.instance.UnequipSpecialWeapon();

            MenuManager.instance.RefreshEquipmentScreen();
            ClosePopUp();
        }

        public void GuirlProteinProcedure()
        {
            // Equips the item only when at least one is owned; otherwise opens the item store with
            // that item's button selected so it can be bought.
            if (MenuManager.instance.GetItemQuantityBought(guirlProteinKey) > 0)
            {
                MenuManager.instance.AddEquippedItem(guirlProteinKey);
                MenuManager.instance.RefreshEquipmentScreen();
            }
            else
            {
                MenuManager.instance.OpenStoreItems();
                MenuManager.instance.SelectButton_Item(MenuManager.instance.GetItem(guirlProteinKey).index);
            }

            // Closes in both branches, so the store path leaves the pop-up hidden behind the
            // store.
            ClosePopUp();
        }

        public void AdjustWeight()
        {
            // Lets MenuManager do its own weight adjustment, then hides the pop-up.
            MenuManager.instance.AdjustWeight();
            ClosePopUp();
        }

        public void ClosePopUp()
        {
            // Only hides the child; button listeners stay bound until the next OpenPopUp replaces
            // them.
            MyChild.SetActive(false);
        }

        public bool GetPopUpActive()
        {
            // activeSelf reports the child's own flag, so this is true even while a parent is
            // inactive.
            return MyChild.activeSelf;
        }
    }
}
