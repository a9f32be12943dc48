/*
 * Rebuilds the scrollable list of answer bars each time the panel opens, one bar per question in
 * GameController. Bars for solved questions come first, numbered in order and showing their
 * answers; the remaining slots show placeholder text. Hiding the panel asks GameController to try
 * showing the letters panel again.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameWordsListController : Controller {

	public GameObject wordsListContent, wordBarPrefab;

    void Awake () {
		PrepareScene ();
	}

	private void PrepareScene () {
		SceneManager.instance.SetControllerGameObject(ControllerIDs.ID.GAME_WORDS_LIST, this);
		gameObject.SetActive (false);
	}

	public void SetWordsListContent () {
		/// Reset WordsListContent
		foreach (Transform child in wordsListContent.transform) {
			GameObject.Destroy(child.gameObject);
		}

        /// Set WordsListContent
        int allQuestionsLenght = SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME).GetComponent<GameController>().questions.Count;

        // All sizes are fractions of the canvas width. A 1000-wide canvas gives 750×100 bars at x
        // 125 (centred), with gaps of 50.
        float wordsListWidth = SceneManager.instance.canvas.GetComponent<RectTransform>().rect.width;
		float barWidth = wordsListWidth * 0.75f;
		float barHeight = wordsListWidth / 10f;
		float barX = wordsListWidth / 8f;
		float spaceBetweenBars = barHeight / 2f;
		// Holds every bar plus one gap above each bar and one after the last: three questions give
		// 300 + 200 = 500.
		float wordsListHeight = allQuestionsLenght * barHeight + (allQuestionsLenght + 1) * spaceBetweenBars;

		wordsListContent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (wordsListWidth, wordsListHeight);
		// The size is set on the prefab before instantiating, so every new bar copies it.
		wordBarPrefab.GetComponent<RectTransform> ().sizeDelta = new Vector2 (barWidth, barHeight);

        GameObject answerBar;
		int solvedQuestionsCount = 0;

        for (int i = 0; i < allQuestionsLenght; i++) {
			// A question counts as solved when its index is missing from
			// unsolvedQuestionSortedIds.
			if (!SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME).GetComponent<GameController>().unsolvedQuestionSortedIds.Contains(i)) {
				answerBar = Instantiate (wordBarPrefab, wordsListContent.transform);
				// Solved bar k sits at y = -((k+1) gaps + k bars): with the sizes above, k 0 sits
				// at -50 and k 1 at -200.
				answerBar.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (barX, -((solvedQuestionsCount + 1) * spaceBetweenBars + solvedQuestionsCount * barHeight));
				answerBar.GetComponent<WordBar> ().SetBar (solvedQuestionsCount, SceneManager.instance.GetControllerGameObject (ControllerIDs.ID.GAME).GetComponent <GameController> ().questions [i].answer);
				solvedQuestionsCount += 1;
			}
		}

		// Fills the slots left after the solved bars, so the total always equals the question
		// count.
		for (int i = solvedQuestionsCount; i < allQuestionsLenght; i++) {
			answerBar = Instantiate (wordBarPrefab, wordsListContent.transform);
			answerBar.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (barX, -((i + 1) * spaceBetweenBars + i * barHeight));
			answerBar.GetComponent<WordBar> ().SetBar (i, "? ? ? ? ?");
		}
	}

	public void StartShowingScene () {
		gameObject.SetActive (true);
		SetWordsListContent ();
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
	}

	public void HideSceneFinished () {
		GetComponent<Animator> ().SetBool (SceneManager.instance.IS_HIDING, false);
		gameObject.SetActive (false);
		SetIsAnimating(false);
		SceneManager.instance.GetControllerGameObject (ControllerIDs.ID.GAME).GetComponent <GameController> ().TryShowingGameLettersPanel ();
	}
}
