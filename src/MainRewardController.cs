/*
 * Builds five daily-reward bars, each with its hint amount and sprite, sized to fit the canvas,
 * and rebuilds them each time the panel opens. After the panel finishes opening, it picks one bar
 * to tick from the date of the last reward and the saved reward count. It stays marked as
 * animating until the bar reports back through DailyBarAnimationFinished.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainRewardController : Controller {

	private List<GameObject> dailyBars;
	/// <summary>
	/// Hint amounts for bars 0 to 4, in order.
	/// </summary>
	private int[] dailyHints = new int[5] { 1, 2, 4, 6, 8 }; 
	public GameObject dailyImagePrefab;
	public Sprite[] dailySprites;

	private const int REWARDS_COUNT = 5;

	void Awake () {
		PrepareScene ();
	}

	private void PrepareScene () {
		dailyBars = new List<GameObject> ();
		SceneManager.instance.SetControllerGameObject(ControllerIDs.ID.MAIN_REWARD, this);
		gameObject.SetActive (false);
	}

	private void SetRewardsContent () {
		/// Reset Content
		foreach (Transform child in transform) {
			GameObject.Destroy(child.gameObject);
		}
		dailyBars.Clear ();

		// The layout width is 70% of the canvas. Bars are a square of h = width/4 beside an image
		// 3h wide, with vertical gaps of h/2.5 and a 15% left margin that centres them.
		float canvasWidth = 0.7f * SceneManager.instance.canvas.GetComponent <RectTransform> ().rect.width;
		float imageHeight = canvasWidth / 4f;
		float imageWidth = 3f * imageHeight;
		float spaceTopBottom = imageHeight / 2.5f;
		float spaceLeftRight = 0.15f * SceneManager.instance.canvas.GetComponent <RectTransform> ().rect.width;
		// Seven bar heights plus four gaps. A 1000-wide canvas gives h 175 and gaps of 70, so the
		// layout is 1225 + 280 = 1505 high.
		float height = 7 * imageHeight + 4f * spaceTopBottom;
		if (SceneManager.instance.canvas.GetComponent <RectTransform> ().rect.height < height) {
			height = 0.92f * SceneManager.instance.canvas.GetComponent <RectTransform> ().rect.height;
			// Because 7h + 4(h/2.5) = 8.6h = 43h/5, this h makes the layout exactly 92% of the
			// canvas height; the widths and the centred margin are then derived again from h.
			imageHeight = height * 5f / 43f;
			imageWidth = imageHeight * 3f;
			canvasWidth = imageHeight * 4f;
			spaceTopBottom = imageHeight / 2.5f;
			spaceLeftRight = (SceneManager.instance.canvas.GetComponent <RectTransform> ().rect.width - canvasWidth) / 2f;
		}
		// The prefab root is an h×h square and its first child is 3h×h; every instance copies
		// these sizes.
		dailyImagePrefab.GetComponent <RectTransform> ().sizeDelta = new Vector2 (imageHeight, imageHeight);
		dailyImagePrefab.transform.GetChild (0).GetComponent <RectTransform> ().sizeDelta = new Vector2 (imageWidth, imageHeight);

		GameObject dailyImageObject;
		for (int i = 0; i < REWARDS_COUNT; i++) {
			dailyImageObject = Instantiate (dailyImagePrefab, transform);
			// Bar i sits (i+1) bar heights and i gaps below the top, leaving one bar height of
			// space above the first.
			dailyImageObject.GetComponent <RectTransform> ().anchoredPosition = new Vector2 (spaceLeftRight, -((i + 1) * imageHeight + i * spaceTopBottom));
			dailyImageObject.GetComponent <DailyBar> ().SetBar (i, dailyHints [i], dailySprites[i]);
			dailyBars.Add (dailyImageObject);
		}
	}

	public void StartShowingScene () {
		gameObject.SetActive (true);
		SetRewardsContent ();
		GetComponent<Animator> ().SetBool (SceneManager.instance.IS_SHOWING, true);
		SetIsAnimating(true);
	}

	public void StartHidingScene () {
		GetComponent<Animator> ().SetBool (SceneManager.instance.IS_HIDING, true);
		SetIsAnimating(true);
	}

	public void ShowSceneFinished () {
		GetComponent<Animator> ().SetBool (SceneManager.instance.IS_SHOWING, false);
		SetIsAnimating(false);
		// Only dates are compared. When the last reward was yesterday, the saved count picks the
		// bar: 0 ticks bar 0, 1 to 4 tick that index, and any other count, such as 5 or more,
		// ticks the last bar.
		if (CloudVariables.lastReward.Date == System.DateTime.Today.Date - new System.TimeSpan(1,0,0,0)) {
			if (CloudVariables.rewardCount == 0) {
				dailyBars [0].GetComponent <DailyBar> ().StartTickingAnimation ();
			} else if (CloudVariables.rewardCount > 0 && CloudVariables.rewardCount < REWARDS_COUNT) {
				dailyBars [CloudVariables.rewardCount].GetComponent <DailyBar> ().StartTickingAnimation ();
			} else {
				dailyBars [REWARDS_COUNT - 1].GetComponent <DailyBar> ().StartTickingAnimation ();
			}
			SetIsAnimating(true);
		} else if (CloudVariables.lastReward.Date < System.DateTime.Today.Date) {
			dailyBars [0].GetComponent <DailyBar> ().StartTickingAnimation ();
			SetIsAnimating(true);
		}
	}

	/// <summary>
	/// Clears the animating flag set when a bar started ticking.
	/// </summary>
	public void DailyBarAnimationFinished () {
		SetIsAnimating(false);
	}

	public void HideSceneFinished () {
		GetComponent<Animator> ().SetBool (SceneManager.instance.IS_HIDING, false);
		gameObject.SetActive (false);
		SetIsAnimating(false);
	}
}
