/*
 * Shows one day's bar in the daily reward screen and plays its claim animation. SetBar compares
 * the stored last-reward date and reward count with today to decide whether the bar is ticked or
 * darkened. The ticking coroutine blinks the tick, then claims the reward. After that it refreshes
 * the top bar, shows the obtained-items scene and reports back to the reward controller.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class DailyBar : MonoBehaviour {

	public GameObject dailyBar, dailyHintText, dailyTick, dailyBlackScreen;
	WaitForSeconds waitTime;
	int hints;
	public int id;

	public void SetBar(int id, int hints, Sprite dailySprite) {
		this.id = id;
		this.hints = hints;
		GetComponent<Image> ().sprite = dailySprite;
		dailyHintText.GetComponent<Text> ().text = hints + "";

		// If the last reward was claimed yesterday, bars up to and including rewardCount are
		// ticked. With rewardCount 2, bars 0, 1 and 2 are ticked and the rest are darkened.
		if (CloudVariables.lastReward.Date == DateTime.Today.Date - new TimeSpan(1,0,0,0)) {
			if (CloudVariables.rewardCount >= id) {
				dailyTick.SetActive (true);
				dailyBlackScreen.SetActive (false);
			} else {
				dailyTick.SetActive (false);
				dailyBlackScreen.SetActive (true);
			}
		} else if (CloudVariables.lastReward.Date == DateTime.Today.Date) {
			if (CloudVariables.rewardCount > id) {
				dailyTick.SetActive (true);
				dailyBlackScreen.SetActive (false);
			} else {
				dailyTick.SetActive (false);
				dailyBlackScreen.SetActive (true);
			}
		} else {
			// If the last claim was before yesterday, only the first bar is ticked. A last-reward
			// date after today darkens every bar.
			if (CloudVariables.lastReward.Date < DateTime.Today.Date && id == 0) {
				dailyTick.SetActive (true);
				dailyBlackScreen.SetActive (false);
			} else {
				dailyTick.SetActive (false);
				dailyBlackScreen.SetActive (true);
			}
		}

	}

	public void StartTickingAnimation() {
		StartCoroutine (TickingAnimation (0.2f));
	}

	void ActivateTick() {
		dailyTick.SetActive (true);
	}

	void DeactivateTick() {
		dailyTick.SetActive (false);
	}

	/// <summary>
	/// Blinks the tick three times at the given interval, which is 1.2 seconds in total at 0.2, and
	/// leaves it visible.
	/// </summary>
	IEnumerator TickingAnimation(float time) {
		waitTime = new WaitForSeconds (time);

		for (int i = 0; i < 3; i++) {
			ActivateTick ();
			yield return waitTime;
			DeactivateTick ();
			yield return waitTime;
		}

		ActivateTick ();
		// The claim passes the one-based day number, so bar 0 claims day 1.
		CloudVariables.ClaimDailyRewards ((id + 1), hints);
		SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.TOP_BAR).GetComponent<TopBarController> ().UpdateTopBarHints ();
		SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.ITEMS_OBTAINED).GetComponent<ItemsObtainedController> ().SetItemsObtainedContent (hints);
		SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.ITEMS_OBTAINED).GetComponent<ItemsObtainedController> ().StartShowingScene ();
		SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_REWARD).GetComponent<MainRewardController> ().DailyBarAnimationFinished ();

		// The count is read after the claim, so it includes the reward just taken.
		if (CloudVariables.rewardCount >= 5) {
			SceneManager.instance.servicesManager.GetComponent<GameServicesManager> ().ReportRewardsClaimedAchievement ();
		}
	}

}
