/*
 * Shows a rate-the-app pop-up with translated texts and a store icon. Opening it stores a flag in
 * PlayerPrefs. The rate button opens a store page and then closes the pop-up, while the close
 * button and background only close it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DraveZo
{
    public class RatePopUp : MonoBehaviour
    {
        #region Controllers/Attributes
        [SerializeField] private GameObject MyChild;

        [SerializeField] private Text message;
        [SerializeField] private Text buttonNotNowText;
        [SerializeField] private Text buttonRateText;

        [SerializeField] private Button buttonNotNow;
        [SerializeField] private Button buttonRate;
        [SerializeField] private Button buttonBG;

        [SerializeField] private Image storeImage;
        [SerializeField] private Sprite androidStoreIcon;
        [SerializeField] private Sprite iosStoreIcon;
        #endregion

        #region Methods_Unity
        void Awake()
        {
        }
        // Use this for initialization
        void Start() {
            // Listeners run in the order added, so Rate opens the store before ClosePopUp hides
            // the pop-up.
            buttonNotNow.onClick.AddListener(() => ClosePopUp());
            buttonBG.onClick.AddListener(() => ClosePopUp());
            buttonRate.onClick.AddListener(() => Rate());
            buttonRate.onClick.AddListener(() => ClosePopUp());
        }
        #endregion

        #region Methods
        /// <summary>
        /// Sets the PlayerPrefs flag on every opening, before any choice is made. The Android store
        /// icon is shown whatever the platform.
        /// </summary>
        public void OpenPopUp() {
            MyChild.SetActive(true);

            PlayerPrefs.SetInt("CFG_RatePopUp", 1);

            storeImage.sprite = androidStoreIcon;

            buttonNotNowText.text = TextController.instance.TranslateAndChangeCase("titleClose", TextController.ChangeCase.Upper);
            buttonRateText.text = TextController.instance.TranslateAndChangeCase("titleSceneThanksButtonRate", TextController.ChangeCase.Upper);

            TextController.instance.TranslateAndWriteText(message, "sceneThanks_02");
        }
        private void Rate() {
            Application.OpenURL("market://details?id=" + "com.example.app");
        }
        private void ClosePopUp() {
            MyChild.SetActive(false);
        }
        #endregion
    }
}
