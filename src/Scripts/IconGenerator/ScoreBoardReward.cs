/*
 * Counts a Text label up to the active scene's cash or XP reward, picked by rewardType. Start
 * reads the target from PlayerLevelController and starts RewardUpdate, which eases the shown
 * number toward it with a typing sound on each tick and then writes the exact target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreBoardReward : MonoBehaviour
{
	public enum RewardType
    {
		Cash, XP
    }

	[SerializeField] private RewardType rewardType;
	private float targetAmount;
	private float amountTemp;
	private Text rewardText;
	private string format;





    private void Start()
    {
		rewardText = gameObject.GetComponent<Text>();
		amountTemp = 0;

		switch (rewardType)
        {
			case RewardType.Cash:
				targetAmount = PlayerLevelController.instance.GetActiveSceneRewardCash();
				StartCoroutine(RewardUpdate());
				break;
			case RewardType.XP:
				targetAmount = PlayerLevelController.instance.GetActiveSceneRewardXP();
				StartCoroutine(RewardUpdate());
				break;
        }
    }




	/// <summary>
	/// Each tick closes 20% of the remaining gap: for a target of 1000 the label reads 200, 360,
	/// 488 and so on, leaves the loop after 31 ticks once within 1, then snaps. Targets of 1 or
	/// less skip the loop entirely.
	/// </summary>
	private IEnumerator RewardUpdate()
    {
		while (amountTemp < targetAmount - 1)
        {
			amountTemp += (targetAmount - amountTemp) * 0.2f;
			format = string.Format("{0:N0}", amountTemp);
			rewardText.text = string.Empty + format;

			SoundController.instance.playTypingText();
			yield return CoroutineUtil.WaitForRealSeconds(0.025f);
		}
		amountTemp = targetAmount;
		format = string.Format("{0:N0}", amountTemp);
		rewardText.text = string.Empty + format;
	}
}
