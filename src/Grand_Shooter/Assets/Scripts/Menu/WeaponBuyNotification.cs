/*
 * Shows a pop-up offering a weapon picked by MenuManager for purchase with normal currency. It
 * fills the weapon's name, icon, price and stats for its saved upgrade level, then marks it as
 * presented in the save data. The buy button purchases the weapon and closes the pop-up, and the
 * close button only hides it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DraveZo
{
    public class WeaponBuyNotification : MonoBehaviour
    {
        #region Controllers/Attributes
        [SerializeField] private GameObject MyChild;

        [SerializeField] private Text weaponNameText;
        [SerializeField] private Text buttonBuyText;
        [SerializeField] private Text buttonBuyValueText;
        [SerializeField] private Text buttonCloseText;

        [SerializeField] private Text weaponStatsText;
        [SerializeField] private Text weaponStatsValuesText;

        [SerializeField] private Image weaponIcon;
        [SerializeField] private Image buttonBuyIcon;
        [SerializeField] private Button buttonBuy;
        [SerializeField] private Button buttonClose;
        [SerializeField] private RectTransform statsRT;

        private int weaponIndexSelected;
        private int price;
        private string weaponName;
        /// <summary>
        /// Extra height counted in statsSizeDelta for each optional stats row.
        /// </summary>
        private const int statsSizeElement = 30;
        #endregion

        #region Methods_Unity
        void Awake()
        {
        }

        // Use this for initialization
        void Start()
        {
            buttonBuy.onClick.AddListener(() => BuyWeapon());
            buttonClose.onClick.AddListener(() => ClosePopUp());
        }
        #endregion

        #region Methods
        /// <summary>
        /// weaponIndexSelected is set here and later read by BuyWeapon, so the pop-up must be
        /// opened before buying.
        /// </summary>
        public void OpenPopUp()
        {
            weaponIndexSelected = MenuManager.instance.CheckWeaponBuyNotice();
            MyChild.SetActive(true);
            buttonBuyIcon.sprite = MenuManager.instance.GetCurrencyIcon(0);
            WeaponInventory _weapon = MenuManager.instance.GetWeapon(weaponIndexSelected);
            price = _weapon.weaponPriceNormal;
            //Name
            weaponName = _weapon.Name;
            TextController.instance.WriteText(weaponNameText, weaponName);
            //Icon
            weaponIcon.sprite = _weapon.weaponIcon;
            // Stats are read from the weapon's current upgrade level as stored in the save data,
            // not from its base level.
            int index = SavedDataController.instance.saveDataOnJson.guns[weaponIndexSelected].currentUpgrade;
            //Stats
            Vector2 statsSizeDelta = new Vector2(statsRT.sizeDelta.x, 130);
            // Labels and values are built as two parallel newline-separated columns. Each row must
            // be appended to both texts so the lines stay aligned.
            weaponStatsText.text = TextController.instance.TranslateAndChangeCase("titleWeight", TextController.ChangeCase.Upper);
            weaponStatsText.text += "\n" + TextController.instance.TranslateAndChangeCase("titleWeaponReload", TextController.ChangeCase.Upper);
            weaponStatsText.text += "\n" + TextController.instance.TranslateAndChangeCase("titleWeaponDamage", TextController.ChangeCase.Upper);
            weaponStatsText.text += "\n" + TextController.instance.TranslateAndChangeCase("titleWeaponClipSize", TextController.ChangeCase.Upper);
            weaponStatsValuesText.text = _weapon.WeaponUpgrades[index].weight.ToString();
            weaponStatsValuesText.text += "\n" + _weapon.WeaponUpgrades[index].reloadTime.ToString() + "s";
            weaponStatsValuesText.text += "\n" + _weapon.WeaponUpgrades[index].normalBulletDamage.ToString();
            weaponStatsValuesText.text += "\n" + _weapon.WeaponUpgrades[index].clipSize.ToString();
            // Each optional row appears only when its flag is set or its count is above zero.
            if (_weapon.WeaponUpgrades[index].isPiercing)
            {
                weaponStatsText.text += "\n" + TextController.instance.TranslateAndChangeCase("messagePiercingBullets", TextController.ChangeCase.Upper);
                weaponStatsValuesText.text += "\n " + TextController.instance.TranslateAndChangeCase("titleYes", TextController.ChangeCase.Upper);
                statsSizeDelta.y += statsSizeElement;
            }
            if (_weapon.WeaponUpgrades[index].isAutomatic)
            {
                weaponStatsText.text += "\n" + TextController.instance.TranslateAndChangeCase("messageAutomaticWeapon", TextController.ChangeCase.Upper);
                weaponStatsValuesText.text += "\n " + TextController.instance.TranslateAndChangeCase("titleYes", TextController.ChangeCase.Upper);
                statsSizeDelta.y += statsSizeElement; ;
            }
            if (_weapon.WeaponUpgrades[index].spreadQuantity > 0)
            {
                weaponStatsText.text += "\n" + TextController.instance.TranslateAndChangeCase("messageSpreadShot", TextController.ChangeCase.Upper);
                weaponStatsValuesText.text += "\n " + _weapon.WeaponUpgrades[index].spreadQuantity.ToString();
                statsSizeDelta.y += statsSizeElement;
            }
            if (_weapon.WeaponUpgrades[index].burstQuantity > 0)
            {
                weaponStatsText.text += "\n" + TextController.instance.TranslateAndChangeCase("messageBurstShot", TextController.ChangeCase.Upper);
                weaponStatsValuesText.text += "\n " + _weapon.WeaponUpgrades[index].burstQuantity.ToString();
                statsSizeDelta.y += statsSizeElement;
            }
            // Buttons
            buttonBuyText.text = TextController.instance.TranslateAndChangeCase("titleBuy", TextController.ChangeCase.Upper);
            // "n0" formats the price with no decimals and with group separators for the current
            // culture, for example 12500 as "12,500" in US English.
            buttonBuyValueText.text = price.ToString("n0");
            buttonCloseText.text = TextController.instance.TranslateAndChangeCase("titleClose", TextController.ChangeCase.Upper);

            // The presented flag is saved right away, so it persists even if the player closes
            // without buying.
            SavedDataController.instance.saveDataOnJson.guns[weaponIndexSelected].presented = true;
            SavedDataController.instance.SaveGameData();
        }
        private void ClosePopUp() {
            MyChild.SetActive(false);
        }
        /// <summary>
        /// The pop-up closes after the purchase call, whatever that call does.
        /// </summary>
        public void BuyWeapon()
        {
            MenuManager.instance.BuyWeaponNormalCurrency(weaponIndexSelected, false);
            ClosePopUp();
        }
        public bool GetPopUpActive() {
            return MyChild.activeSelf;
        }
        #endregion
    }

}
