/*
 * Drives a pop-up that sells timed endless-token periods for premium currency. OpenPopUp writes
 * the premium balance and each option's hour label and price, blocks stage swiping and plays the
 * intro animation. A button's option index goes to EndlessTokensAction, which either spends the
 * price and starts the timer or reveals the premium store panel inside the pop-up. Closing has two
 * steps: AnimationClosePopUp only triggers the exit animation, while ClosePopUp hides the panel
 * and undoes the camera and swipe changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuLevelEndlessTokensPopUp : MonoBehaviour
{
	/// <summary>
	/// When false, ActivateButton keeps the open button hidden whatever state is requested.
	/// </summary>
	[SerializeField] private bool allowButton;
	[SerializeField] private GameObject MyChild;
	[SerializeField] private Text currencyPremiumAmount;
	[SerializeField] private Button buttonOpenPopUp;
	[SerializeField] private EndlessTokensOptions[] endlessTokensOptions;

	[Space(20)]
	[SerializeField] private CurrencyPremiumScreen myCurrencyPremiumStore;

	private int i;
	
	/// <summary>
	/// Guards OpenStore so the store animation is triggered once per opening; OpenPopUp clears it
	/// and GetStoreIsOpen exposes it.
	/// </summary>
	private bool storeIsOpen;

	private GameObject PanelStore;
	
	private Animator myAnimator;

	private void Awake()
	{
		myAnimator = GetComponent<Animator>();
		PanelStore = myCurrencyPremiumStore.gameObject;
		MyChild.SetActive(false);
	}

	public void ActivateButton(bool newState)
	{
		if (allowButton)
		{
			buttonOpenPopUp.gameObject.SetActive(newState);
		}
		else
		{
			buttonOpenPopUp.gameObject.SetActive(false);
		}
	}

	public void OpenPopUp()
	{
		// Every opening starts with the store panel hidden, so a store shown after a failed
		// purchase does not reappear next time.
		PanelStore.SetActive(false);
		storeIsOpen = false;
		
		MyChild.SetActive(true);
		myAnimator.SetTrigger(AnimatorStrings.hash_t_RESET);
		myAnimator.SetTrigger(AnimatorStrings.hash_t_ANIMATE);

		MasterController.instance.StagePointersProgress.SetAllowSwipeActive(false);

		// Built in two writes: the translated title in upper case, then that same text followed by
		// a space and the premium balance.
		TextController.instance.TranslateAndWriteText(currencyPremiumAmount, "titleYouHave", TextController.ChangeCase.Upper);
		TextController.instance.WriteText(currencyPremiumAmount,currencyPremiumAmount.text + " " +InventoryController.instance.GetPremiumCurrencyAmount(),TextController.ChangeCase.Upper);
		
		for (i = 0; i < endlessTokensOptions.Length; i++)
		{
			// Two or more hours uses the plural label key, anything lower the singular one; the
			// hour count and a trailing space are then appended, and the price becomes the button
			// text.
			if (endlessTokensOptions[i].hours >= 2)
			{
				TextController.instance.TranslateAndWriteText(endlessTokensOptions[i].description, "titleHours");
			}
			else
			{
				TextController.instance.TranslateAndWriteText(endlessTokensOptions[i].description, "titleHour");
			}
			TextController.instance.WriteText(endlessTokensOptions[i].description, endlessTokensOptions[i].description.text + " " + endlessTokensOptions[i].hours + " ");

			TextController.instance.WriteText(endlessTokensOptions[i].myButtonText,endlessTokensOptions[i].price.ToString());
		}
	}

	public void AnimationClosePopUp()
	{
		myAnimator.SetTrigger(AnimatorStrings.hash_t_RESET);
		myAnimator.SetTrigger(AnimatorStrings.hash_b_GOOUT); 
	}

	public void ClosePopUp()
	{
		MasterController.instance.MenuLevelPlay.SetCameraPopUpsActive(false);
		MyChild.SetActive(false);
		MasterController.instance.StagePointersProgress.SetAllowSwipeActive(true);
	}

	/// <summary>
	/// index is a position in endlessTokensOptions and must be within its bounds. On a successful
	/// spend the hours start and the exit animation plays; otherwise the store panel is shown and
	/// the pop-up stays open.
	/// </summary>
	public void EndlessTokensAction(int index)
	{
		if (InventoryController.instance.SpendCurrencyPremium(endlessTokensOptions[index].price))
		{
			InventoryController.instance.StartEndlessTokens(endlessTokensOptions[index].hours);
			AnimationClosePopUp();
		}
		else
		{
			OpenStore();
		}
	}

	/// <summary>
	/// Further failed purchases while the store is showing do nothing, because storeIsOpen stays
	/// true until the next OpenPopUp.
	/// </summary>
	private void OpenStore()
	{
		if (storeIsOpen == false)
		{
			storeIsOpen = true;
			PanelStore.SetActive(true);

			myAnimator.SetTrigger(AnimatorStrings.hash_t_RESET);
			myAnimator.SetTrigger(AnimatorStrings.hash_b_OPEN);
		}
	}

	public void SetCurrencyPacks()
	{
		myCurrencyPremiumStore.SetCurrencyPacks();
	}

	public bool GetStoreIsOpen()
	{
		return storeIsOpen;
	}
}

/// <summary>
/// One purchasable option set in the inspector; it defaults to 1 hour for a price of 500.
/// </summary>
[System.Serializable]
public class EndlessTokensOptions
{
	public Button myButton;
	public Text myButtonText;

	public Text description;
	public int hours = 1;
	public int price = 500;
}
