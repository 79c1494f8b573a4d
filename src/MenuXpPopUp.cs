/*
 * Runs the menu XP pop-up: a bar for XP already held, a bar for newly gained XP, level text,
 * reward slots and sounds. SetValuesCurrent fills the current bar; when that bar finishes,
 * MenuXpPopUpBar calls FillNewBar, and when the new bar reaches a full fill it calls
 * NewLevelAchieved, which plays the level-up animations and sound. SetValuesNew with
 * callFillNewBar fills the new bar against the new level's own range instead. Bars wait until
 * SetTrueAllowFillBar is called, and the window only closes after a bar or MenuXpPopUpHeaders has
 * allowed it.
 */
using System.Collections;
using DraveZo;
using UnityEngine;
using UnityEngine.UI;

public class MenuXpPopUp : MonoBehaviour {

  #region VARIABLES

  #region BOOLEAN

  /// <summary>
  /// Set and cleared by the bars and by MenuXpPopUpHeaders; gates ClosePopUp and is what
  /// GetPopUpActive reports.
  /// </summary>
  private bool allowCloseWindow;

  /// <summary>
  /// Polled every frame by each bar's Recharge coroutine; nothing in this class sets it back to
  /// false.
  /// </summary>
  private bool allowFillBar;

  #endregion BOOLEAN

  #region INT

  /// <summary>
  /// Rewards added since OpenPopUp; also the slot the next reward writes into.
  /// </summary>
  private int itemsQuantity;

  private int i;

  #endregion INT

  #region FLOAT

  private float maxValue;

  private float maxValueTemp;

  private float setValue;

  private float setValueTemp;

  private float minValue;

  private float minValueTemp;

  private float remainingValue;

  private float targetValue;

  private float minValueCurrent;

  private float maxValueCurrent;

  private float setValueCurrent;

  private float percentageValue;

  private float fillPercentage;

  private float fillPercentageTemp;

  private float fillAmountTemp;

  private float textValue;

	private float maxBarScaleX = 1f;

  #endregion FLOAT

  #region VECTOR3

  /// <summary>
  /// Layout used only when exactly two rewards are shown.
  /// </summary>
  private Vector3 item0PositionX = new Vector3(-115, 45, 0);

  private Vector3 item1PositionX = new Vector3(150, 45, 0);

  #endregion VECTOR3

  #region COMPONENTS

  [SerializeField]
  private GameObject MyChild;

  [SerializeField]
  private MenuXpPopUpBar barCurrentXp;

  [SerializeField]
  private MenuXpPopUpBar barNewXp;

  [SerializeField]
  private Text valueText;

  [SerializeField]
  private Text maxValueText;

  [SerializeField]
  private Text levelText;

  [SerializeField]
  private Text newLevelAchievedText;

  [SerializeField]
  private Text[] itemsText;

  [SerializeField]
  private Image[] itemsImage;

  [SerializeField]
  private AudioClip festiveSound;

  [SerializeField]
  private AudioClip openingPopUp;

  [SerializeField]
  private AudioClip showItem;

  [SerializeField]
  private AudioClip explosion;

  [SerializeField]
  private Animator levelAnimator;

  private Animator childAnimator;

  #endregion COMPONENTS

  #endregion VARIABLES

  #region UNITY_METHODS

  private void Awake() {
    childAnimator = MyChild.GetComponent<Animator>();
  }

  #endregion UNITY_METHODS

  #region METHODS

  public void UpdateLevel() {

    TextController.instance.WriteText(levelText, PlayerLevelController.instance.GetNewPlayerLevel().ToString());
  }

  public void DoAllowCloseWindow() {
		allowCloseWindow = true;
	}

  public void DoPreventCloseWindow() {
		allowCloseWindow = false;
	}

	public void SetValuesCurrent(float currentMinValue, float currentMaxValue, float currentSetValue) {

		minValueCurrent = currentMinValue;
		maxValueCurrent = currentMaxValue;
		setValueCurrent = currentSetValue;

		TextController.instance.WriteText(levelText, PlayerLevelController.instance.GetCurrentPlayerLevel().ToString());

    if (valueText != null) {
      TextController.instance.WriteText(valueText, minValueCurrent.ToString("n0"));
    }

		if (maxValueText != null) {
			TextController.instance.WriteText(maxValueText, maxValueCurrent.ToString("n0"));
		}

		FillCurrentBar ();
  }

	public void SetValuesNew(float newMinValue, float newMaxValue, float newSetValue, float newFillAmount, bool callFillNewBar) {

		minValue = newMinValue;
		maxValue = newMaxValue;
		setValue = newSetValue;

		TextController.instance.WriteText(levelText, PlayerLevelController.instance.GetCurrentPlayerLevel().ToString());

    // The value text is reset to the level start only when the bar starts empty, so a bar resuming
    // from a partial fill keeps its counted number.
    if (valueText != null && newFillAmount == 0) {
      TextController.instance.WriteText(valueText, minValue.ToString("n0"));
    }

		if (maxValueText != null) {
			TextController.instance.WriteText(maxValueText, maxValue.ToString("n0"));
		}

		if (callFillNewBar) {
      FillNewBarLevelAchieved (0f);
    }
	}

	private void FillCurrentBar () {

		// Converts totals to progress inside the current level, e.g. min 100, max 300, set 200
		// gives 100 of 200, 50%, and a fill of 0.5; progress at or below the level start is raised
		// to 1 so the target fill is slightly above zero.
		setValueTemp = setValueCurrent - minValueCurrent;
		maxValueTemp = maxValueCurrent - minValueCurrent;

		if (setValueTemp <= 0) {
			setValueTemp = 1;
		}

		// Progress at or past the level's end caps at 100%, a fill of 1.
		if (setValueTemp < maxValueTemp) {
			percentageValue = (setValueTemp * 100) / maxValueTemp;
		}
		else {
			percentageValue = 100;
		}

		fillPercentage = (maxBarScaleX * percentageValue) / 100;

		barCurrentXp.SetValues (fillPercentage, minValueCurrent, setValueCurrent, 0);
	}

	public void FillNewBar (float currentFillAmount) {

		// The new total is measured against the current level's range, not the new one: with range
		// 100 to 300 and a new total of 350, 250 is not below 200, so the fill is 1, which makes
		// the new bar trigger the level-up.
		setValueTemp = setValue - minValueCurrent;
		maxValueTemp = maxValueCurrent - minValueCurrent;

		if (setValueTemp < maxValueTemp) {
			percentageValue = (setValueTemp * 100) / maxValueTemp;
		}
		else {
			percentageValue = 100;
		}

		fillPercentage = (maxBarScaleX * percentageValue) / 100;

		// The new bar starts from the fill the current bar stopped at and counts its text from
		// minValue up to setValue.
		barNewXp.SetValues (fillPercentage, minValue, setValue, currentFillAmount);
	}

  public void FillNewBarLevelAchieved (float currentFillAmount) {

    // Uses the new level's own range, e.g. min 300, max 600, set 350 gives 50 of 300, about 16.7%.
    setValueTemp = setValue - minValue;
    maxValueTemp = maxValue - minValue;

    if (setValueTemp < maxValueTemp) {
      percentageValue = (setValueTemp * 100) / maxValueTemp;
    }
    else {
      percentageValue = 100;
    }

    fillPercentage = (maxBarScaleX * percentageValue) / 100;

    barNewXp.SetValues(fillPercentage, minValue, setValue, currentFillAmount);
  }

	public void SetRewardItem (int quantity, Sprite newIcon) {

		// The remainder is always below the length, so text slots wrap around: with two slots a
		// third reward overwrites slot 0, while images beyond the array are not set.
		if (itemsQuantity % itemsText.Length < itemsText.Length) {
			TextController.instance.WriteText (itemsText [itemsQuantity % itemsText.Length], "+ " + quantity.ToString ("n0"));
		}

		if (itemsQuantity < itemsImage.Length) {
			itemsImage [itemsQuantity].sprite = newIcon;
		}

		itemsQuantity ++;
	}

	public void NewLevelAchieved () {

		// Completes the level-up in the level controller before both animators get the same
		// trigger and the festive sound plays.
		PlayerLevelController.instance.CompleteNewLevelAchieved ();

		childAnimator.SetTrigger (AnimatorStrings.hash_t_ANIMATE);
    	levelAnimator.SetTrigger (AnimatorStrings.hash_t_ANIMATE);

		SoundController.instance.playAudio (festiveSound, false);
	}

  public void CallNewLevelAchievedAnimation () {

    StartCoroutine (NewLevelAchievedAnimation ());
  }

  /// <summary>
  /// Animation of the New Level Achieved.
  /// </summary>
  /// <returns>An IEnumerator.</returns>
  private IEnumerator NewLevelAchievedAnimation () {

		SoundController.instance.playAudio (explosion, false);

    InventoryController.instance.SetRewardItemByLevel();

    TextController.instance.TranslateAndWriteTextTyping (newLevelAchievedText, "titleNewLevelAchieved", 0, 0.02f, false, TextController.ChangeCase.Upper);

    // itemsQuantity is read after this half-second wait; the loop then reveals one text and image
    // slot per counted reward, 0.2 seconds apart, each with the item sound.
    yield return new WaitForSeconds (0.5f);

		// With exactly two rewards the first two image slots are moved to the stored two-item
		// positions.
		if (itemsQuantity == 2) {
			itemsImage [0].rectTransform.localPosition = item0PositionX;
			itemsImage [1].rectTransform.localPosition = item1PositionX;
		}

    for (i = 0; i < itemsQuantity; i++) {
      itemsText[i].enabled = true;
      itemsImage[i].enabled = true;
			SoundController.instance.playAudio (showItem, true);
      yield return new WaitForSeconds (0.2f);
    }
  }

  public void ResetCurrentBar () {

    barCurrentXp.ResetBar ();
  }

  public void ResetNewBar () {

    barNewXp.ResetBar ();
  }


  #region MENU_FUNCTIONS
  /// <summary> Open Pop Up </summary>
  public void OpenPopUp() {
			MasterController.instance.MenuPopUpController.SetCameraActive (true);
			MyChild.SetActive (true);
      // Resets the reward counter so each opening fills slots from the first one.
      itemsQuantity = 0;
  }

  /// <summary> Close Pop Up </summary>
  public void ClosePopUp() {
    // Close requests are ignored until closing has been allowed; once closed, the master
    // controller's pending events are run after the window is hidden.
    if (allowCloseWindow) {
			MasterController.instance.MenuPopUpController.SetCameraActive (false);
      MyChild.SetActive(false);
			MasterController.instance.ExecuteEvents ();
    }
  }

  public void SetTrueAllowFillBar() {
    allowFillBar = true;
  }

  public bool GetAllowFillBar() {
    return allowFillBar;
  }

  public void PlayOpeningPopUp() {
		SoundController.instance.playAudio (openingPopUp, false);
  }

  /// <summary> Returns true if this PopUp is active. </summary>
  public bool GetPopUpActive() {
    // Reports close permission, not visibility; GetMyChildActive reports whether the window is
    // shown.
    return allowCloseWindow;
  }

  /// <summary>
  /// Gets my child game object.
  /// </summary>
  /// <returns><c>true</c>, if my child PopUp is active, <c>false</c> otherwise.</returns>
  public bool GetMyChildActive() {
		return MyChild.activeSelf;
  }
  #endregion

  #endregion METHODS
}
