using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Animated fill bar with optional counting text. The system type picks how the fill is computed.
/// </summary>
public class MenuWeaponInfoBar : MonoBehaviour {

  #region VARIABLES

  /// <summary>
  /// increaseSystem and levelSystem share the fill path. Only levelSystem rolls overflow into the
  /// next level after the fill.
  /// </summary>
  public enum SystemType {
    increaseSystem,
    decreaseSystem,
    levelSystem
  }

  [SerializeField]
  private SystemType systemType;

  [SerializeField]
  private float maxValue;

  [SerializeField]
  private float maxValueTemp;

  [SerializeField]
  private float setValue;

  [SerializeField]
  private float setValueTemp;

  [SerializeField]
  private float minValue;

  [SerializeField]
  private float minValueTemp;

  [SerializeField]
  private float remainingValue;

  [SerializeField]
  private float targetValue;

  [SerializeField]
  private Text valueText;

  [SerializeField]
  private Text maxText;

  [SerializeField]
  private string valueTextComplement;

  [SerializeField]
  private string floatFormat;

  [SerializeField]
  private Image fillBar;

  /// <summary>
  /// The fraction of the remaining gap closed each frame. At 0.02, each frame covers 2% of what is
  /// left.
  /// </summary>
  [SerializeField]
  [RangeAttribute (0.2f, 0.001f)]
  private float smoothness = 0.02f;

  [SerializeField]
  private float maxBarScaleX = 1f;

  [SerializeField]
  private bool animatedText;

  [SerializeField]
  [ContextMenuItemAttribute ("Call Function", "CallChangeFunction")]
	private bool test;

  private float percentageValue;

  private float fillPercentage;

  private float fillPercentageTemp;

  private float fillAmountTemp;

  private float textValue;

  #endregion

  #region UNITY_METHODS

  // Use this for initialization
  private void Start() {
  }

	#endregion UNITY_METHODS

  #region METHODS

  /// <summary> Execute the recharge of the info bar </summary>
  /// <param name="newMinValue"> Min number </param>
  /// <param name="newMaxValue"> Max number </param>
  /// <param name="newSetValue"> Target number </param>
  public void SetValues(float newMinValue, float newMaxValue, float newSetValue) {

		SetValues (newMinValue, newMaxValue, newSetValue, 0);
  }

	/// <summary> Execute the recharge of the info bar with new delay </summary>
	/// <param name="newMinValue"> Min number </param>
	/// <param name="newMaxValue"> Max number </param>
	/// <param name="newSetValue"> Target number </param>
	/// <param name="newDelay"> Delay before the recharge starts </param>
	public void SetValues(float newMinValue, float newMaxValue, float newSetValue, float newDelay) {

		minValue = newMinValue;
		maxValue = newMaxValue;
		setValue = newSetValue;
		setValueTemp = setValue;
		// This is the overflow past the max. For example, set 1200 with max 1000 carries 200 into
		// the next level in levelSystem.
		maxValueTemp = setValue - maxValue;

		remainingValue = setValue;

		if (maxText != null) {
			maxText.text = maxValue.ToString () + valueTextComplement;
		}

		// The bar is emptied at once, so it shows no stale fill during the delay.
		fillBar.fillAmount = 0;

		// Only coroutines are stopped here. An Invoke that is still pending from an earlier call
		// will still fire.
		StopAllCoroutines ();

		Invoke("CallChangeFunction", newDelay);
	}

  /// <summary> Checks what type of UI_Bar it is to execute different plot algoritm </summary>
  private void CallChangeFunction() {

    switch (systemType) {
      case SystemType.increaseSystem:
      case SystemType.levelSystem:
        IncreaseFeature();
        break;
      case SystemType.decreaseSystem:
        DecreaseFeature();
        break;
    }
  }

  /// <summary> Plot the return of the bar to the original scale </summary>
  private void IncreaseFeature() {

    // This shifts the range so min becomes zero. For example, min 500, max 1500, set 1000 gives
    // 500 of 1000, which is 50%. The maxValue field itself is overwritten with the width, so
    // getMaxValue returns the width afterwards.
    setValueTemp -= minValue;
    maxValue -= minValue;

    if (setValueTemp < maxValue) {
      percentageValue = (setValueTemp * 100) / maxValue;
    }
    else {
      percentageValue = 100;
    }

    fillPercentage = (maxBarScaleX * percentageValue) / 100;

		// Unity cannot start a coroutine on an inactive object, so an inactive bar stays empty.
		if (gameObject.activeInHierarchy) {
			StartCoroutine (Recharge ());
		}

  }

  /// <summary> Methods to plot the drop of the bar </summary>
  private void DecreaseFeature() {

    // This measures down from the max. For example, min 0, max 100, set 25 gives -75 / -100 = 75%,
    // so the fill is 1 - 0.75 = 0.25.
    setValueTemp -= maxValue;
    minValue -= maxValue;

    percentageValue = (setValueTemp * 100) / minValue;

    fillPercentage = maxBarScaleX - (percentageValue / 100);

    UpdateValueText();
  }

  /// <summary> Update Value text </summary>
  private void UpdateValueText() {

    // With no text target, text animation is switched off for good on this component.
    if (valueText == null) {
      animatedText = false;
    }

    StartCoroutine(Recharge());
  }

  /// <summary> Sets the fill amount progressively </summary>
  /// <returns> an IEnumerator </returns>
  private IEnumerator Recharge() {

		fillBar.fillAmount = 0;

		fillAmountTemp = 0;
		// Each step only covers part of the remaining gap, so the loop stops at 99%. The exact
		// values are written after the loop.
		fillPercentageTemp = fillPercentage * 0.99f;
		targetValue = 0;

    while (fillBar.fillAmount < fillPercentageTemp) {

      fillAmountTemp += (fillPercentage - fillBar.fillAmount) * smoothness;
      fillBar.fillAmount = fillAmountTemp;

      if (animatedText) {
        targetValue += (setValue - targetValue) * smoothness;

        TextController.instance.WriteText(valueText, targetValue.ToString(floatFormat) + valueTextComplement);
      }

      yield return null;
    }

    targetValue = setValue;
    TextController.instance.WriteText(valueText, targetValue + valueTextComplement);
    fillBar.fillAmount = fillPercentage;

		// Player XP is refreshed after every fill, whatever the bar type.
		PlayerLevelController.instance.UpdateCurrentPlayerXp();

		switch (systemType) {
				case SystemType.levelSystem:

	        // Positive overflow restarts the bar with the next level's bounds. The remaining XP is
	        // offset by that level's start, and this repeats while overflow remains.
	        if (maxValueTemp > 0) {
		        remainingValue = maxValueTemp;

						minValueTemp = PlayerLevelController.instance.GetNewLevelGradeBeforeXP();

						MasterController.instance.MenuUIController.UpdateStatsScreenLevelText(
							PlayerLevelController.instance.GetNewPlayerLevel()
						);
		              MasterController.instance.MenuUIController.ResetProgressBarsFill();
					SetValues(minValueTemp, PlayerLevelController.instance.GetNewLevelGradeAfterXP(), remainingValue + minValueTemp);
	        }

					// levelSystem bars need valueText assigned.
					valueText.text = setValue + valueTextComplement;
				break;
		}
  }

  public float getMaxValue(){
    return maxValue;
  }

  public void SetMaxValue(float val){
    maxValue = val;
  }

  public float getMinValue(){
    return minValue;
  }

  public void SetMinValue(float val){
    minValue = val;
  }

  public float getSetValue(){
    return setValue;
  }

  public void SetSetValue(float val){
    setValue = val;
  }

	/// <summary>
	/// Both values are set so a running Recharge continues from val instead of jumping back.
	/// </summary>
	public void SetFillAmountValue(float val){
		fillAmountTemp = val;
		fillBar.fillAmount = val;
	}

  public float GetTargetValue() {
    return targetValue;
  }
  #endregion METHODS
}
