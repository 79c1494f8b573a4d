/*
 * Animates one of the XP pop-up's two bars from a starting fill toward a target fill while
 * counting its number up toward a target value. SetValues stores the targets and starts Recharge,
 * which waits for the pop-up's fill permission and then grows the fill step by step. When done,
 * the current-XP bar hands over to the new-XP bar from the fill it reached, and the new-XP bar
 * either triggers the level-up when its fill is 1 or more, or updates the player's XP and lets the
 * window close.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MenuXpPopUpBar : MonoBehaviour {

  #region VARIABLES

  public enum XpBar {CurrentXp, NewXp};

  [SerializeField]
  private XpBar xpBar;

  [SerializeField]
  private Text valueText;

  [SerializeField]
  private bool smooth;

  [SerializeField]
  private Image fillBar;

  [SerializeField]
  [RangeAttribute(0.2f, 0.001f)]
  private float smoothness = 0.02f;

  private float percentageValue;

  private float fillPercentage;

  private float fillPercentageTemp;

  private float fillAmountTemp;

  private float targetValue;

  private float minValue;

  #endregion VARIABLES

  #region UNITY_METHODS

  // Use this for initialization
  private void Start() {
		ResetBar ();
  }

  #endregion UNITY_METHODS

  #region METHODS

  public void ResetBar () {
    fillBar.fillAmount = 0;
  }

  /// <summary> Execute the recharge </summary>
  /// <param name="newFillPercentage"> New fill percentage </param>
  /// <param name="newMinValue"> New min value </param>
  /// <param name="newTargetValue"> New target value </param>
  /// <param name="newFillAmount"> New initial fill amount </param>
  public void SetValues(float newFillPercentage, float newMinValue, float newTargetValue, float newFillAmount) {

    fillPercentage = newFillPercentage;
    minValue = newMinValue;
    targetValue = newTargetValue;

      if (xpBar == XpBar.CurrentXp)
      {
        // The current-XP bar's text is cleared before it starts counting.
        valueText.text = null;
      }

    fillBar.fillAmount = newFillAmount;
    fillAmountTemp = newFillAmount;

    StartCoroutine(Recharge());
  }

  /// <summary> Fill the bar progressively </summary>
  /// <returns> IEnumerator </returns>
  private IEnumerator Recharge() {
    while (!MasterController.instance.MenuXpPopUp.GetAllowFillBar()) {
      yield return null;
    }

    // The loop stops at 99% of the target because eased steps shrink with the gap and would never
    // quite reach it; a target fill of 0 skips the loop.
    fillPercentageTemp = fillPercentage * 0.99f;

    if (smooth) {
      while (fillBar.fillAmount < fillPercentageTemp) {
        // Each frame adds smoothness times the remaining gap, e.g. target 0.5 and smoothness 0.02
        // give a first step of 0.01, then smaller ones.
        fillAmountTemp += (fillPercentage - fillBar.fillAmount) * smoothness;
        fillBar.fillAmount = fillAmountTemp;

        minValue += (targetValue - minValue) * smoothness;
        valueText.text = minValue.ToString("n0");

        yield return null;
      }
    }
    else {

      while (fillBar.fillAmount < fillPercentageTemp) {
        // Fixed steps instead: 0.5 times 0.02 adds 0.01 per frame, passing 0.495 after about 50
        // frames.
        fillAmountTemp += fillPercentage * smoothness;
        fillBar.fillAmount = fillAmountTemp;

        minValue += (targetValue - minValue) * smoothness;
        valueText.text = minValue.ToString("n0");

        yield return new WaitForEndOfFrame();
      }
    }

    // The counted number eases separately from the fill, so the exact value and fill are snapped
    // in only when the number came within 1% of the target.
    if (minValue > targetValue * 0.99f) {
      TextController.instance.WriteText(valueText, targetValue.ToString("n0"));
      fillBar.fillAmount = fillPercentage;
    }

		switch (xpBar) {
			case XpBar.CurrentXp:
        // Passes the fill reached here so the new bar continues from it.
        MasterController.instance.MenuXpPopUp.FillNewBar (fillAmountTemp);
				break;
			case XpBar.NewXp:

        if (fillPercentage >= 1)
        {
          MasterController.instance.MenuXpPopUp.NewLevelAchieved();
          MasterController.instance.MenuXpPopUp.DoPreventCloseWindow();
        }else {
          PlayerLevelController.instance.UpdateCurrentPlayerXp();
          MasterController.instance.MenuXpPopUp.DoAllowCloseWindow();
        }
				break;
		}
  }
  #endregion
}
