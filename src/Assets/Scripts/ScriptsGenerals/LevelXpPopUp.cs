/*
 * Animates the player's XP gain at the end of a scene. Start shows the pop-up, and SetPopUp reads
 * the level's start and end XP plus the current and reward XP, then FillAnimation counts the shown
 * XP up to the target, capped at the level's end. If the cap is reached, RewardPlayer saves the XP
 * and grants the level's rewards, and LevelUp builds reward slots on a ring, reruns SetPopUp with
 * levelUp set so currentXP and targetXP carry over, and starts FillMaskRewards. Otherwise the XP
 * is saved and the pop-up closes on its own after a delay. ClosePopUp does nothing until
 * allowClose has been set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DraveZo{
    
	public class LevelXpPopUp : MonoBehaviour {
        
        [SerializeField] private GameObject MyChild;
        [SerializeField] private Transform rewardBGTransform;
        [SerializeField] private Font fontRewardText;
        [SerializeField] private Text levelText;
        [SerializeField] private Text currentXpText;
        [SerializeField] private Text maxXpText;
        [SerializeField] private Image currentLevelBar;
        [SerializeField] private Image levelBar;
        [SerializeField] private Image maskRewards;
        [SerializeField] private Button bgButton;

        /// <summary>
        /// These are eight slot positions around the centre, so at most eight rewards are shown,
        /// and the array length also sets the reward mask fill.
        /// </summary>
        private Vector2[] positions = new Vector2[] { new Vector2(87f,217f), new Vector2(217f,87f), new Vector2(217f,-87f),
                                                      new Vector2(87f,-217f), new Vector2(-87f,-217f), new Vector2(-217f,-87f),
                                                      new Vector2(-217f,87f), new Vector2(-87f,217f) };

        /// <summary>
        /// The icon and text lists run in parallel, so index i is slot i.
        /// </summary>
        private List<Image> icons = new List<Image>();
        private List<Text> textValues = new List<Text>();

        /// <summary>
        /// Once levelUp is set, SetPopUp keeps the carried-over currentXP and targetXP and uses no
        /// start delay.
        /// </summary>
        private bool levelUp = false;
        private bool allowClose = false;
        private int targetXP;
        private int currentXP;
        private int initialXP;
        private int maxXP;
        private int rewardsCount;

        private float maskRewardsFillAmount;

        /// <summary>
        /// The close delay is in real-time seconds, so it is not affected by Time.timeScale.
        /// </summary>
        private const int timeToClosePopUp = 5;
        /// <summary>
        /// This is the starting fraction of currentXP added per frame, and speedIncrement raises it
        /// each frame.
        /// </summary>
        private const float speed = 0.002f;
        private const float speedIncrement = 0.0002f;

        /// <summary>
        /// A reference to the running fill coroutine is kept so that a second SetPopUp can stop it
        /// before starting a new one.
        /// </summary>
        private IEnumerator fillAnimationTemp;

        // Use this for initialization
        void Start()
        {
            bgButton.onClick.AddListener(() => 
            {
                ClosePopUp();
            });

            MyChild.SetActive(true);
            // Background taps are ignored until an animation finishes and sets allowClose.
            allowClose = false;
            SetPopUp();
        }

        private void Awake()
        {

        }

        void SetPopUp()
        {
            initialXP = MenuManager.instance.GetInitialLevelXP();
            maxXP =  MenuManager.instance.GetFinalLevelXP(); 
            int index = 0;
            float animationDelay = 0;
            if (!levelUp)
            {
                currentXP = MenuManager.instance.GetCurrentPlayerXP();
                targetXP = MenuManager.instance.GetCurrentPlayerXP() + MenuManager.instance.GetActiveSceneRewardXP();
                animationDelay = 0.5f;
                levelBar.fillAmount = 0f;
                // currentLevelBar shows the XP held before the reward, while levelBar animates the
                // gain; with a start of 1000, an end of 2000 and a current of 1500 the fill is
                // 0.5.
                currentLevelBar.fillAmount = (float)(currentXP - initialXP) / (float)(maxXP - initialXP);
            }
            // The target is capped at the level's end: a target of 2300 with an end of 2000 stops
            // the animation at 2000, which sets off the level-up branch.
            index = (targetXP < maxXP) ? targetXP : maxXP;
            int level = MenuManager.instance.GetPlayerLevel();
            levelText.text = level.ToString();
            currentXpText.text = currentXP.ToString();
            maxXpText.text = maxXP.ToString();

            if (fillAnimationTemp != null)
            {
                StopCoroutine(fillAnimationTemp);
                fillAnimationTemp = null;
            }
            fillAnimationTemp = FillAnimation(animationDelay, index);
            StartCoroutine(fillAnimationTemp);
        }

        void RewardPlayer(bool isLevelUp)
        {
            // The full uncapped targetXP is stored, not the capped value that was animated.
            MenuManager.instance.SetPlayerXP(targetXP);
            PlayerLevelController.instance.UpdateCurrentPlayerXp();
            if (isLevelUp)
            {
                // rewardsCount is kept for the slot loop in LevelUp.
                rewardsCount = MenuManager.instance.GetCurrentLevelRewards().Count;
                for (int i = 0; i < rewardsCount; i++)
                {
                    MenuManager.instance.GainCurrentLevelRewardComponent(i);
                }                
            }

            SavedDataController.instance.SaveGameData();
        }
        
        
        void LevelUp()
        {
            levelUp = true;
            // The lists are cleared so that icons[i] and textValues[i] match the slots made in
            // this call.
            icons.Clear();
            textValues.Clear();
            float rewValue = 0;
            // The previous level's bar is cleared, because the new level starts from its own start
            // XP.
            currentLevelBar.fillAmount = 0f;
            for (int i = 0; i < rewardsCount; i++)
            {
                // CreateSlot returns false past the eighth reward, so any extra rewards get no
                // slot.
                if(CreateSlot(i))
                {
                    icons[i].sprite = MenuManager.instance.GetCurrentLevelRewardIcon(i);
                    // A "Weight" reward shows the maximum weight difference instead of its stored
                    // value.
                    rewValue = (MenuManager.instance.GetCurrentLevelRewardKey(i) == "Weight") ? MenuManager.instance.GetMaxWeightDifference() : MenuManager.instance.GetCurrentLevelRewardValue(i);
                    textValues[i].text = rewValue.ToString();
                }
            }

            // This restarts FillAnimation for the new level while FillMaskRewards runs at the same
            // time.
            SetPopUp();
            StartCoroutine(FillMaskRewards());
        }

        IEnumerator FillAnimation(float initialDelay, int newTargetXP)
        {
            yield return new WaitForSecondsRealtime(initialDelay);
                        
            float speedTemp = speed;
            while (currentXP < newTargetXP)
            {
                // The +1 keeps the count moving when currentXP * speed is below 1; at 1000 XP the
                // first step is (int)2 + 1 = 3.
                currentXP += (int)(currentXP * speedTemp) + 1;
                currentXpText.text = currentXP.ToString();
                
                speedTemp += speedIncrement;
                levelBar.fillAmount = (float)(currentXP - initialXP) / (float)(maxXP - initialXP);

                yield return new WaitForEndOfFrame();
            }
            // The value is snapped to the exact target, because the growing steps can overshoot.
            currentXP = newTargetXP;

            // Equality only holds when the cap above was applied, so this branch means the level's
            // end was reached.
            if (newTargetXP == maxXP)
            {
                RewardPlayer(true);
                LevelUp();
            }
            else
            {
                RewardPlayer(false);
                allowClose = true;
                // Closing is allowed at once, and the pop-up closes itself after timeToClosePopUp
                // seconds if it is not tapped first.
                yield return new WaitForSecondsRealtime(timeToClosePopUp);
                ClosePopUp();
            }

            yield return null;
        }

        IEnumerator FillMaskRewards()
        {
            maskRewards.fillAmount = 0f;
            // If the reward list is null, the previous fill target, initially 0, is kept.
            if (MenuManager.instance.GetCurrentLevelRewards() != null)
            {
                // For example, 3 rewards out of 8 positions gives a fill of 0.375.
                maskRewardsFillAmount = (float)MenuManager.instance.GetCurrentLevelRewards().Count / (float)positions.Length;
            }
            
            float speedTemp = speed;
            while (maskRewards.fillAmount < maskRewardsFillAmount)
            {
                // The step grows each frame: 0.002, then 0.0022, then 0.0024, and so on.
                maskRewards.fillAmount += speedTemp;

                speedTemp += speedIncrement;

                yield return new WaitForEndOfFrame();
            }
            maskRewards.fillAmount = maskRewardsFillAmount;
            allowClose = true;
            yield return new WaitForSecondsRealtime(timeToClosePopUp);
            ClosePopUp();
            yield return null;
        }

        bool CreateSlot(int index)
        {
            if(index < positions.Length)
            {
                GameObject buttonMainGO = new GameObject("Slot " + index);
                // Assigning transform.parent keeps the world position, so the local position,
                // rotation, scale and anchors are set explicitly afterward.
                buttonMainGO.transform.parent = rewardBGTransform;
                buttonMainGO.layer = LayerMask.NameToLayer("UI");
                RectTransform rectMain = (RectTransform)buttonMainGO.AddComponent(typeof(RectTransform));
                rectMain.localPosition = new Vector3(positions[index].x, positions[index].y, 0f);
                rectMain.localRotation = Quaternion.identity;
                rectMain.localScale = Vector3.one;
                rectMain.anchorMin = new Vector2(0.5f, 0.5f);
                rectMain.anchorMax = new Vector2(0.5f, 0.5f);
                rectMain.anchoredPosition = new Vector2(positions[index].x, positions[index].y);
                // Each slot is 120 by 120; the icon fills the top 60 percent and the value text
                // the bottom 40 percent, split at anchor 0.4.
                rectMain.sizeDelta = new Vector2(120, 120);
                rectMain.pivot = new Vector2(0.5f, 0.5f);

                GameObject iconGO = new GameObject("Icon");
                iconGO.transform.parent = buttonMainGO.transform;
                RectTransform rectIcon = (RectTransform)iconGO.AddComponent(typeof(RectTransform));
                rectIcon.localPosition = Vector3.zero;
                rectIcon.localRotation = Quaternion.identity;
                rectIcon.localScale = Vector3.one;
                rectIcon.anchorMin = new Vector2(0f, 0.4f);
                rectIcon.anchorMax = new Vector2(1f, 1f);
                rectIcon.anchoredPosition3D = Vector3.zero;
                rectIcon.sizeDelta = new Vector2(0, 0);
                rectIcon.pivot = new Vector2(0.5f, 0.5f);
                Image iconImage = (Image)iconGO.AddComponent(typeof(Image));
                iconImage.preserveAspect = true;
                iconImage.raycastTarget = false;
                icons.Add(iconImage);

                GameObject valueGO = new GameObject("Value");
                valueGO.transform.parent = buttonMainGO.transform;
                RectTransform rectValue = (RectTransform)valueGO.AddComponent(typeof(RectTransform));
                rectValue.localPosition = Vector3.zero;
                rectValue.localRotation = Quaternion.identity;
                rectValue.localScale = Vector3.one;
                rectValue.anchorMin = new Vector2(0f, 0f);
                rectValue.anchorMax = new Vector2(1f, 0.4f);
                rectValue.anchoredPosition3D = Vector3.zero;
                rectValue.sizeDelta = new Vector2(0, 0);
                rectValue.pivot = new Vector2(0.5f, 0.5f);
                Text textValue = (Text)valueGO.AddComponent(typeof(Text));
                textValue.supportRichText = false;
                textValue.font = fontRewardText;
                textValue.fontSize = 30;
                textValue.alignment = TextAnchor.MiddleCenter;
                textValue.color = Color.black;
                textValues.Add(textValue);

                return true;
            }
            return false;
            
        }

        public void ClosePopUp()
        {
            if (allowClose)
            {
                // Stops the fill and auto-close coroutines so none of them acts after the pop-up
                // closes.
                StopAllCoroutines();
                
                // The session-end and social buttons are shown before this object is deactivated.
                MasterController.instance.UIController.ShowButtonsSessionEnded();
                MasterController.instance.UIController.ShowButtonsSocial();

                this.gameObject.SetActive(false);
            }
        }

    }
}
