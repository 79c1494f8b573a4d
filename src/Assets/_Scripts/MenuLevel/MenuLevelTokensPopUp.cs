using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using DraveZo;

public class MenuLevelTokensPopUp : MonoBehaviour
{
	private const string adTokenPackKey = "dKp64ERzxKVw";

	[SerializeField] private GameObject MyChild;

	[SerializeField] private Text tokensQuantityText;
	[SerializeField] private Text timeNumber;
	[SerializeField] private Text currencyPremiumAmount;
	[SerializeField] private Text buyButtonText;
	[SerializeField] private Text adButtonText;
	[SerializeField] private Text closeButtonText;

	[SerializeField] private Image tokensFill;

	[SerializeField] private Button buyButton;
	[SerializeField] private Button adButton;
	[SerializeField] private Button closeButton;

	[Header("Parameters")]
	// Refill cost where neither the MissionSelect MenuManager nor a mission GameController is in the scene (MenuLevel)
	[SerializeField] private int tokensRecoveryCost = 10;
	[SerializeField] private float closeAnimationTime = 0.35f;
	[SerializeField] private float adRewardTimeOut = 60f;

	private bool closing;

	private int tokensBeforeAd;

	private string minutes;
	private string seconds;

	private float timeLeftInSeconds;

	private Animator myAnimator;

	private IEnumerator timerRoutine;
	private IEnumerator adRewardRoutine;
	private IEnumerator closeRoutine;

	#region Unity Methods
	private void Awake()
	{
		myAnimator = GetComponent<Animator>();

		MyChild.SetActive(false);

		buyButton.onClick.AddListener(BuyTokensButtonAction);
		adButton.onClick.AddListener(AdButtonTokenAction);
		closeButton.onClick.AddListener(AnimationClosePopUp);
	}
	#endregion

	#region Open and Close
	public void OpenPopUp()
	{
		StopPopUpRoutines();
		closing = false;

		MyChild.SetActive(true);

		if (myAnimator)
		{
			myAnimator.SetTrigger(AnimatorStrings.hash_t_RESET);
			myAnimator.SetTrigger(AnimatorStrings.hash_t_ANIMATE);
		}

		if (MasterController.instance)
		{
			if (MasterController.instance.StagePointersProgress)
			{
				MasterController.instance.StagePointersProgress.SetAllowSwipeActive(false);
			}

			if (MasterController.instance.MenuLevelPlay)
			{
				MasterController.instance.MenuLevelPlay.SetCameraPopUpsActive(true);
			}
		}

		WriteTexts();
		RefreshValues();

		timerRoutine = TimerRoutine();
		StartCoroutine(timerRoutine);
	}

	public void AnimationClosePopUp()
	{
		if (!GetPopUpActive() || closing)
		{
			return;
		}

		closing = true;

		if (myAnimator)
		{
			myAnimator.SetTrigger(AnimatorStrings.hash_t_RESET);
			myAnimator.SetTrigger(AnimatorStrings.hash_b_GOOUT);
		}

		closeRoutine = CloseAfterAnimation();
		StartCoroutine(closeRoutine);
	}

	// Also called at the end of the GOOUT animation
	public void ClosePopUp()
	{
		StopPopUpRoutines();
		closing = false;

		if (!MyChild.activeSelf)
		{
			return;
		}

		MyChild.SetActive(false);

		if (MasterController.instance)
		{
			if (MasterController.instance.StagePointersProgress)
			{
				MasterController.instance.StagePointersProgress.SetAllowSwipeActive(true);
			}

			if (MasterController.instance.MenuLevelPlay)
			{
				MasterController.instance.MenuLevelPlay.SetCameraPopUpsActive(false);
			}
		}
	}

	public bool GetPopUpActive()
	{
		return MyChild.activeSelf;
	}

	IEnumerator CloseAfterAnimation()
	{
		yield return new WaitForSecondsRealtime(closeAnimationTime);

		closeRoutine = null;
		ClosePopUp();
	}

	void StopPopUpRoutines()
	{
		if (timerRoutine != null)
		{
			StopCoroutine(timerRoutine);
			timerRoutine = null;
		}

		if (adRewardRoutine != null)
		{
			StopCoroutine(adRewardRoutine);
			adRewardRoutine = null;
		}

		if (closeRoutine != null)
		{
			StopCoroutine(closeRoutine);
			closeRoutine = null;
		}
	}
	#endregion

	#region Texts
	void WriteTexts()
	{
		TextController.instance.WriteText(buyButtonText, GetTokensRecoveryCost().ToString());
		TextController.instance.TranslateAndWriteText(adButtonText, "titleWatchVideo", TextController.ChangeCase.Upper);
		TextController.instance.TranslateAndWriteText(closeButtonText, "titleClose", TextController.ChangeCase.Upper);
	}

	void RefreshValues()
	{
		TextController.instance.WriteText(tokensQuantityText, InventoryController.instance.GetTokensQuantity() + "/" + InventoryController.instance.GetMaxTokens());
		tokensFill.fillAmount = (float)InventoryController.instance.GetTokensQuantity() / (float)InventoryController.instance.GetMaxTokens();

		TextController.instance.TranslateAndWriteText(currencyPremiumAmount, "titleYouHave", TextController.ChangeCase.Upper);
		TextController.instance.WriteText(currencyPremiumAmount, currencyPremiumAmount.text + " " + InventoryController.instance.GetPremiumCurrencyAmount(), TextController.ChangeCase.Upper);

		adButton.interactable = AdsController.instance != null && AdsController.instance.AdIsReady();
	}

	IEnumerator TimerRoutine()
	{
		while (true)
		{
			if (InventoryController.instance.GetTokensQuantity() < InventoryController.instance.GetMaxTokens())
			{
				timeLeftInSeconds = Mathf.Abs(InventoryController.instance.GetTimeForNextToken());

				minutes = Mathf.Floor(((int)timeLeftInSeconds / 60)).ToString("00");
				seconds = ((int)timeLeftInSeconds % 60).ToString("00");

				timeNumber.text = minutes + ":" + seconds;
			}
			else
			{
				timeNumber.text = "00:00";
			}

			RefreshValues();

			yield return new WaitForSecondsRealtime(0.5f);
		}
	}
	#endregion

	#region Refill with premium currency
	/// <summary>
	/// The cost of refilling every token, as the scene's controller charges it.
	/// </summary>
	int GetTokensRecoveryCost()
	{
		if (MasterController.instance && MasterController.instance.GameController)
		{
			return MasterController.instance.GameController.MAXACTIVECHARACTERS;
		}

		if (MenuManager.instance)
		{
			return MenuManager.instance.GetTokensRecoveryCost();
		}

		return tokensRecoveryCost;
	}

	public void BuyTokensButtonAction()
	{
		if (closing)
		{
			return;
		}

		if (InventoryController.instance.GetPremiumCurrencyAmount() < GetTokensRecoveryCost())
		{
			NotEnoughCurrencyPremium();
			return;
		}

		SoundController.instance.PlayMenuButton();

		if (MasterController.instance && MasterController.instance.GameController)
		{
			// Mission: pay, refill and retry the mission (the retry closes this pop up)
			MasterController.instance.GameController.RecoverAllTokensByCurrencyPremium();
		}
		else if (MenuManager.instance)
		{
			MenuManager.instance.RecoverAllTokensByCurrencyPremium();
			MenuManager.instance.RefreshTopBarValues();
			AnimationClosePopUp();
		}
		else
		{
			InventoryController.instance.RecoverAllTokensByCurrencyPremium(GetTokensRecoveryCost());
			TokensRefilled();
		}
	}

	void NotEnoughCurrencyPremium()
	{
		SoundController.instance.playDryFire();

		TextController.instance.TranslateAndWriteText(buyButtonText, "titleNotEnoughMoney", TextController.ChangeCase.Upper);

		if (MenuManager.instance && MenuManager.instance.MenuIsOpen())
		{
			ClosePopUp();
			MenuManager.instance.OpenCurrencyPremiumStore();
		}
	}
	#endregion

	#region Refill with an ad
	public void AdButtonTokenAction()
	{
		if (closing || adRewardRoutine != null)
		{
			return;
		}

		if (AdsController.instance == null || !AdsController.instance.AdIsReady())
		{
			SoundController.instance.playDryFire();
			adButton.interactable = false;
			return;
		}

		tokensBeforeAd = InventoryController.instance.GetTokensQuantity();

		adRewardRoutine = WaitAdReward();
		StartCoroutine(adRewardRoutine);

		AdsController.instance.ShowRewardedAd(InventoryController.instance.packsDatabase.GetPack(adTokenPackKey));
	}

	// The ads controller credits the token pack once the ad was watched
	IEnumerator WaitAdReward()
	{
		float timeWaited = 0f;

		while (InventoryController.instance.GetTokensQuantity() <= tokensBeforeAd && timeWaited < adRewardTimeOut)
		{
			yield return new WaitForSecondsRealtime(0.1f);
			timeWaited += 0.1f;
		}

		adRewardRoutine = null;

		if (InventoryController.instance.GetTokensQuantity() > tokensBeforeAd)
		{
			if (MasterController.instance && MasterController.instance.GameController)
			{
				AnimationClosePopUp();
				MasterController.instance.GameController.RetryMission();
			}
			else if (MenuManager.instance)
			{
				MenuManager.instance.RefreshTopBarValues();
				AnimationClosePopUp();
			}
			else
			{
				TokensRefilled(true);
			}
		}
		else
		{
			RefreshValues();
		}
	}
	#endregion

	void TokensRefilled()
	{
		TokensRefilled(false);
	}

	// MenuLevel: back to the desk, which starts the selected mission
	void TokensRefilled(bool byAd)
	{
		if (MasterController.instance && MasterController.instance.MenuLevelPlay)
		{
			MasterController.instance.MenuLevelPlay.UpdateTokenQuantityBar();

			if (byAd)
			{
				MasterController.instance.MenuLevelPlay.SuccessfullyAdShown();
			}
			else
			{
				MasterController.instance.MenuLevelPlay.SuccessfullyBoughtTokens();
			}
		}

		AnimationClosePopUp();
	}
}
