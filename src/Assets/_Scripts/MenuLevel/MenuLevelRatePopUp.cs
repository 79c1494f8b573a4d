/*
 * Shows a one-time rating pop-up on the level menu. CheckRating proceeds only if the pop-up was
 * never shown, the AI setting is 0, missions are not auto-selected, the menu tutorial flag is 1
 * and the current stage is at least 4. A coroutine then tests reachability and waits for the
 * connection checker's callback. Only with a working connection is the shown flag saved and the
 * pop-up opened a second later, so an offline attempt can be repeated on a later call.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CheckInternetConnection))]
public class MenuLevelRatePopUp : MonoBehaviour
{
	[SerializeField] private GameObject MyChild;
	[SerializeField] private Text description;

	[SerializeField] private Image icon;

	[SerializeField] private Sprite playStoreIcon;
	[SerializeField] private Sprite appStoreIcon;

	private Animator myAnimator;

	private CheckInternetConnection checkInternetConnection;
	private bool hasInternetConnection;

	private string descriptionTemp1;
	private string descriptionTemp2;
	
	private void Awake()
	{
		MyChild.SetActive(false);
		myAnimator = GetComponent<Animator>();
		checkInternetConnection = GetComponent<CheckInternetConnection>();
		
		// Adds a checker at runtime when none is found on the object.
		if (checkInternetConnection == null)
		{
			checkInternetConnection = gameObject.AddComponent<CheckInternetConnection>();
		}
	}

	public void CheckRating()
	{
		if (PlayerPrefs.GetInt("CFG_RatePopUp", 0) == 0 && 
		    PlayerLevelController.artificialIntelligence == 0 && 
		    !PlayerLevelController.instance.missionAutoSelect && 
		    PlayerPrefs.GetInt("TUT_presentedMenuLevel", 0) == 1 && InventoryController.instance.GetCurrentStage() >= 4)
		{
			StartCoroutine(CheckInternetConnection());
		}
	}

	IEnumerator CheckInternetConnection()
	{
		// Waits one frame before testing.
		yield return null;

		// If reachability fails, hasInternetConnection keeps whatever value it had, which is false
		// on the first attempt.
		if (checkInternetConnection.TestInternetReachability())
		{
			checkInternetConnection.StartCoroutine(checkInternetConnection.LoadInternetData(delegate (bool test)
			{
				hasInternetConnection = test;
			}));
			
			while (!checkInternetConnection.GetCheckIsDone())
			{
				yield return null;
			}
		}
		
		if (hasInternetConnection)
		{
			// The flag is saved before the one-second wait, so the pop-up is not offered again
			// even if it never opens.
			PlayerPrefs.SetInt("CFG_RatePopUp", 1);

			yield return new WaitForSeconds(1f);

			OpenPopUp();
		}
	}
	
	public void OpenPopUp()
	{
		descriptionTemp1 = LanguagesController.GetValue("sceneThanks_01");
		descriptionTemp2 = LanguagesController.GetValue("sceneThanks_02");
		
		TextController.instance.WriteText(description, descriptionTemp1 + " " + descriptionTemp2);
		icon.sprite = playStoreIcon;

		MyChild.SetActive(true);
		myAnimator.SetTrigger(AnimatorStrings.hash_t_RESET);
		myAnimator.SetTrigger(AnimatorStrings.hash_t_ANIMATE);

		MasterController.instance.StagePointersProgress.SetAllowSwipeActive(false);
		MasterController.instance.MenuLevelPlay.SetCameraPopUpsActive(true);
	}

	public void ClosePopUp()
	{
		MyChild.SetActive(false);
		
		MasterController.instance.MenuLevelPlay.SetCameraPopUpsActive(false);
		MasterController.instance.StagePointersProgress.SetAllowSwipeActive(true);
	}

	public void AnimationClosePopUp()
	{
		myAnimator.SetTrigger(AnimatorStrings.hash_t_RESET);
		myAnimator.SetTrigger(AnimatorStrings.hash_b_GOOUT); 
	}

	public void ButtonRateAction()
	{
		// Opens the store page through a market URL, then starts the exit animation.
		Application.OpenURL("market://details?id=com.Belvivex.GrandShooter");
		AnimationClosePopUp();
	}
}
