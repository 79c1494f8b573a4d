/*
 * Draws one entry of a mission list in one of three looks: a normal mission that is either
 * playable or locked, a "coming soon" entry, or an "update game" entry. SetMissionButton sets
 * colors, stars and the new tag. The other two setters build a centred overlay label under
 * innerImage on their first call and only reactivate it after that. SetMissionButton hides both
 * overlays, so the same button can move between looks. Awake caches the transform and translates
 * the new-tag text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DraveZo
{
    public class MissionButtonController : MonoBehaviour
    {
        private const string noInfo = "---";

        /// <summary>
        /// Shared loop counter; in SetMissionButton the empty-star loop starts where the full-star
        /// loop stopped.
        /// </summary>
        int i;
        /// <summary>
        /// difficultyEnumIndex limited to a valid index into difficultyColors.
        /// </summary>
        int clamp;

        #region references

        [Header("References")]
        [SerializeField] private Button _button;
        [SerializeField] RectTransform myRectTransform;
        [SerializeField] Text missionText;
        [SerializeField] Text difficultyText;
        [SerializeField] Text indexText;
        [SerializeField] Text tagNewText;
        [SerializeField] Image innerImage;
        [SerializeField] Image borderImage;
        [SerializeField] Image difficultyBGImage;
        [SerializeField] Image starsBGImage;
        [SerializeField] Image indexBGImage;
        [SerializeField] Image tagNewBG;
        [SerializeField] Sprite buttonIdle;
        [SerializeField] Sprite buttonPressed;
        [SerializeField] Sprite starFull;
        [SerializeField] Sprite starEmpty;
        [SerializeField] Image[] starsImages;

        [Header("Button Colors")]
        [SerializeField] private Color activeButtonColor;
        [SerializeField] private Color inactiveButtonColor;
        [SerializeField] private Color goldenButtonColor;
        [SerializeField] private Color goldenBorderColor;

        [Header("Tag Colors")]
        [SerializeField] private Color[] difficultyColors;
        [SerializeField] private Color comingSoonBorderColor;
        [SerializeField] private Color updateGameBorderColor;

        /// <summary>
        /// Overlay labels, null until the matching setter first runs and kept for reuse afterwards.
        /// </summary>
        GameObject ComingSoonGO;
        GameObject UpdateGameGO;

        /// <summary>
        /// Read-only access to the serialized button, used by callers and by SetPressed.
        /// </summary>
        [HideInInspector]
        public Button button
        {
            get
            {
                return _button;
            }
        }
        /// <summary>
        /// Cached in Awake; SetParent fills it itself if it is called before Awake.
        /// </summary>
        Transform myTransform;
        #endregion

        void Awake()
        {
            myTransform = transform;
            TranslateTexts();
        }

        void TranslateTexts()
        {
            tagNewText.text = TextController.instance.TranslateAndChangeCase("titleNew", TextController.ChangeCase.Upper);
        }

        /// <summary>
        /// index always sets the index label. active chooses between a playable, recolored mission
        /// and a locked, greyed one. stars sets how many star images show the full sprite.
        /// hasNewTag shows or hides the new label in both cases.
        /// </summary>
        public void SetMissionButton(bool active, bool hasNewTag, string missionName, string difficultyString, string index, int stars, int difficultyEnumIndex)
        {
            //Name
            indexText.text = index;

            // Activate / deactivate coming soon text child
            if (ComingSoonGO != null) ComingSoonGO.SetActive(false);
            // Both overlays are hidden first, so a button reused after SetComingSoonButton or
            // SetUpdateGameButton drops that look.
            if (UpdateGameGO != null) UpdateGameGO.SetActive(false);

            // The playable path turns back on the background images that the overlay setters
            // disabled.
            if (active)
            {
                // Enable
                _button.interactable = true;
                borderImage.enabled = true;
                missionText.enabled = true;
                difficultyText.enabled = true;
                starsBGImage.enabled = true;
                difficultyBGImage.enabled = true;



                //Name
                missionText.text = missionName;
                missionText.color = Color.white;

                //Difficulty
                difficultyText.text = difficultyString;
                // Out-of-range values are pulled to the nearest end: with 3 colors, 5 becomes 2
                // and -1 becomes 0.
                clamp = Mathf.Clamp(difficultyEnumIndex, 0, difficultyColors.Length - 1);

                // A full or overflowing star count gives the golden look. With 3 star images,
                // stars 4 is cut to 3, so every star is full.
                if (stars >= starsImages.Length)
                {
                    stars = starsImages.Length;
                    innerImage.color = goldenButtonColor;
                    borderImage.color = goldenBorderColor;
                    indexBGImage.color = goldenBorderColor;
                    starsBGImage.color = goldenBorderColor;
                    difficultyBGImage.color = goldenBorderColor;
                }
                else
                {
                    // Below full stars the border and badge backgrounds take the color of the
                    // clamped difficulty.
                    innerImage.color = activeButtonColor;
                    borderImage.color = difficultyColors[clamp];
                    indexBGImage.color = difficultyColors[clamp];
                    starsBGImage.color = difficultyColors[clamp];
                    difficultyBGImage.color = difficultyColors[clamp];
                }

                //Stars completed
                for (i = 0; i < stars; i++)
                {
                    starsImages[i].enabled = true;
                    starsImages[i].sprite = starFull;
                }

                //Stars not completed
                for (; i < starsImages.Length; i++)
                {
                    starsImages[i].enabled = true;
                    starsImages[i].sprite = starEmpty;
                }

            }
            else
            {
                // Disable
                _button.interactable = false;
                // starsBGImage and difficultyBGImage are only recolored on this path, not hidden,
                // so they keep whatever enabled state they already had.
                borderImage.enabled = false;
                missionText.enabled = false;
                difficultyText.enabled = false;

                innerImage.color = inactiveButtonColor;
                borderImage.color = inactiveButtonColor;
                indexBGImage.color = inactiveButtonColor;
                starsBGImage.color = inactiveButtonColor;
                difficultyBGImage.color = inactiveButtonColor;

                // All stars are hidden on a locked mission.
                for (i = 0; i < starsImages.Length; i++)
                {
                    starsImages[i].enabled = false;
                }
            }

            // Activate / deactivate new tag
            if (hasNewTag)
            {
                // The tag is applied after either branch, so it can show even on a locked mission.
                tagNewText.enabled = true;
                tagNewBG.enabled = true;
            }
            else
            {
                tagNewText.enabled = false;
                tagNewBG.enabled = false;
            }

        }

        /// <summary>
        /// The label joins the translated text with the release date from MenuManager.
        /// ToShortDateString formats the date with the current culture. The text is assigned only
        /// when the overlay is created, so later calls reuse the first text.
        /// </summary>
        public void SetComingSoonButton()
        {
            string comingSoonText = TextController.instance.TranslateAndChangeCase("titleIsComingSoon", TextController.ChangeCase.Upper);
            comingSoonText += "\n (" + MenuManager.instance.GetReleaseDate().ToShortDateString() + ")";

            //Create gameObject
            if (ComingSoonGO == null)
            {
                ComingSoonGO = new GameObject();
                ComingSoonGO.name = "ComingSoonText";
                // Setting transform.parent keeps the world position, so local position and scale
                // are reset just below.
                ComingSoonGO.transform.parent = innerImage.transform;

                // Adding a RectTransform to a new UI object replaces its plain Transform. Anchors
                // 0 to 1 with a zero sizeDelta stretch the label over innerImage.
                RectTransform comingSoonRectTransform = (RectTransform)ComingSoonGO.AddComponent(typeof(RectTransform));
                comingSoonRectTransform.localPosition = Vector3.zero;
                comingSoonRectTransform.localScale = Vector3.one;
                comingSoonRectTransform.anchorMin = Vector2.zero;
                comingSoonRectTransform.anchorMax = Vector2.one;
                comingSoonRectTransform.pivot = new Vector2(0.5f, 0.5f);
                comingSoonRectTransform.sizeDelta = Vector2.zero;

                Text comingSoonRealText = (Text)ComingSoonGO.AddComponent(typeof(Text));
                comingSoonRealText.text = comingSoonText;
                comingSoonRealText.alignment = TextAnchor.MiddleCenter;
                comingSoonRealText.color = Color.white;
                comingSoonRealText.font = missionText.font;
                // Not a raycast target, so the overlay does not block clicks on the button beneath
                // it.
                comingSoonRealText.raycastTarget = false;
                comingSoonRealText.supportRichText = false;
                // Best fit shrinks the text to fit the parent, up to size 30.
                comingSoonRealText.resizeTextForBestFit = true;
                comingSoonRealText.resizeTextMaxSize = 30;

                Outline outlineText = (Outline)ComingSoonGO.AddComponent(typeof(Outline));
                outlineText.effectColor = Color.black;
            }
            else
            {
                ComingSoonGO.SetActive(true);
            }

            // Disable
            _button.interactable = false;
            // The button is locked, but its border stays visible in comingSoonBorderColor, and the
            // stars and background badges are hidden.
            borderImage.enabled = true;
            missionText.enabled = false;
            difficultyText.enabled = false;

            for (i = 0; i < starsImages.Length; i++)
            {
                starsImages[i].enabled = false;
            }

            innerImage.color = inactiveButtonColor;
            borderImage.color = comingSoonBorderColor;
            indexBGImage.color = comingSoonBorderColor;
            starsBGImage.enabled = false;
            difficultyBGImage.enabled = false;
            tagNewText.enabled = false;
            tagNewBG.enabled = false;
        }

        /// <summary>
        /// Builds its overlay the same way as SetComingSoonButton, with translated update text and
        /// no date. Unlike the coming-soon look, this one keeps the button clickable and uses the
        /// active fill color.
        /// </summary>
        public void SetUpdateGameButton()
        {
            string comingSoonText = TextController.instance.TranslateAndChangeCase("messageUpdateGame", TextController.ChangeCase.Upper);

            //Create gameObject
            if (UpdateGameGO == null)
            {
                UpdateGameGO = new GameObject();
                UpdateGameGO.name = "UpdateGameText";
                UpdateGameGO.transform.parent = innerImage.transform;

                RectTransform comingSoonRectTransform = (RectTransform)UpdateGameGO.AddComponent(typeof(RectTransform));
                comingSoonRectTransform.localPosition = Vector3.zero;
                comingSoonRectTransform.localScale = Vector3.one;
                comingSoonRectTransform.anchorMin = Vector2.zero;
                comingSoonRectTransform.anchorMax = Vector2.one;
                comingSoonRectTransform.pivot = new Vector2(0.5f, 0.5f);
                comingSoonRectTransform.sizeDelta = Vector2.zero;

                Text comingSoonRealText = (Text)UpdateGameGO.AddComponent(typeof(Text));
                comingSoonRealText.text = comingSoonText;
                comingSoonRealText.alignment = TextAnchor.MiddleCenter;
                comingSoonRealText.color = Color.white;
                comingSoonRealText.font = missionText.font;
                comingSoonRealText.raycastTarget = false;
                comingSoonRealText.supportRichText = false;
                comingSoonRealText.resizeTextForBestFit = true;
                comingSoonRealText.resizeTextMaxSize = 30;

                Outline outlineText = (Outline)UpdateGameGO.AddComponent(typeof(Outline));
                outlineText.effectColor = Color.black;

            }
            else
            {
                UpdateGameGO.SetActive(true);
            }

            // Disable
            _button.interactable = true;
            borderImage.enabled = true;
            missionText.enabled = false;
            difficultyText.enabled = false;

            for (i = 0; i < starsImages.Length; i++)
            {
                starsImages[i].enabled = false;
            }

            innerImage.color = activeButtonColor;
            borderImage.color = updateGameBorderColor;
            indexBGImage.color = updateGameBorderColor;
            starsBGImage.enabled = false;
            difficultyBGImage.enabled = false;
            tagNewText.enabled = false;
            tagNewBG.enabled = false;
        }

        /// <summary>
        /// true locks the button and false unlocks it; no sprites are changed.
        /// </summary>
        public void SetPressed(bool condition)
        {
            if (condition)
                button.interactable = false;
            else
                button.interactable = true;
        }

        /// <summary>
        /// Lets a caller move the button before Awake has cached the transform.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (myTransform == null) myTransform = transform;
            myTransform.SetParent(newParent, worldPositionStays);
        }

        /// <summary>
        /// Returns the serialized reference, not the live transform lookup.
        /// </summary>
        public RectTransform GetRectTransform()
        {
            return myRectTransform;
        }

    }
}
